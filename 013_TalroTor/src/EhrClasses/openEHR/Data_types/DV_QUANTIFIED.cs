using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>
	/// An ordered value with a magnitude: its magnitude status (=, &lt;, &gt;, &lt;=, &gt;=, ~) and
	/// accuracy, as a plain amount or a percentage.
	/// </summary>
	public abstract class DV_QUANTIFIED : DV_ORDERED
	{
		private string _magnitudeStatus;
		private float _accuracy = -1f;
		private bool _accuracyIsPercent;

		protected DV_QUANTIFIED(CONSTRAINT a_constraint) : base(a_constraint)
		{
		}

		public string MagnitudeStatus
		{
			get { return _magnitudeStatus; }
			set { _magnitudeStatus = value; }
		}

		public float Accuracy
		{
			get { return _accuracy; }
			set { _accuracy = value; }
		}

		public bool AccuracyIsPercent
		{
			get { return _accuracyIsPercent; }
			set { _accuracyIsPercent = value; }
		}

		/// <summary>Splits a leading magnitude status off a text form and keeps it.</summary>
		protected string TakeMagnitudeStatus(string a_value)
		{
			string s = a_value.Trim();
			foreach (string status in new[] { "<=", ">=", "<", ">", "~", "=" })
			{
				if (s.StartsWith(status))
				{
					_magnitudeStatus = status;
					return s.Substring(status.Length).Trim();
				}
			}
			return s;
		}
	}
}
