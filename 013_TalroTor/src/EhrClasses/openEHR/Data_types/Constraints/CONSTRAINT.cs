namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>
	/// Constraint on a data value: the kind of value allowed and, in the subclasses, the limits,
	/// lists and defaults a value is checked against.
	/// </summary>
	public abstract class CONSTRAINT
	{
		/// <summary>
		/// The kinds of constrained value. Several names stand for one kind: the reference model
		/// names (DV_TEXT ...), the archetype constraint names (CONSTRAINT_INTEGER ...) and the
		/// property names of the query designer (Text, Coded ...). A text, free or drawn from a
		/// terminology, is TEXT; a coded text, from a term set or not, is CODED_TEXT.
		/// </summary>
		public enum ConstraintType
		{
			NULL,
			ANY,
			TEXT,
			CODED_TEXT,
			BOOLEAN,
			COUNT,
			QUANTITY,
			PROPORTION,
			ORDINAL,
			DATE_TIME,
			DATE,
			TIME,
			DURATION,
			INTERVAL,
			MULTIMEDIA,
			URI,
			IDENTIFIER,
			PARSABLE,
			MULTIPLE,
			SLOT,
			BOOLEAN_EXPRESSION,
			REAL,
			LOGICAL,
			STRING,
			TEMPORAL,
			QuanityUnit,
			QuantityNumeric,

			DV_ABSTRACT = ANY,
			DV_TEXT = TEXT,
			DV_CODED_TEXT = CODED_TEXT,
			DV_BOOLEAN = BOOLEAN,
			DV_COUNT = COUNT,
			DV_QUANTITY = QUANTITY,
			DV_PROPORTION = PROPORTION,
			DV_ORDINAL = ORDINAL,
			DV_DATE_TIME = DATE_TIME,
			DV_DURATION = DURATION,
			DV_INTERVAL = INTERVAL,
			DV_MULTIMEDIA = MULTIMEDIA,
			DV_URI = URI,
			DV_IDENTIFIER = IDENTIFIER,
			DV_PARSABLE = PARSABLE,

			TERMSET = CODED_TEXT,
			TERMINOLOGY_CODE = TEXT,
			INTEGER = COUNT,
			CONSTRAINT_INTEGER = COUNT,
			CONSTRAINT_REAL = QUANTITY,
			CONSTRAINT_ORDINAL = ORDINAL,
			CONSTRAINT_DURATION = DURATION,
			CONSTRAINT_INTERVAL = INTERVAL,
			CONSTRAINT_CODE = PARSABLE,
			CONSTRAINT_CODE_DV_TEXT = CODED_TEXT,
			CONSTRAINT_TERMINOLOGY = TEXT,

			Text = TEXT,
			Coded = CODED_TEXT,
			Multiple = MULTIPLE,
			Proportion = PROPORTION,
		}

		private readonly ConstraintType _type;

		protected CONSTRAINT(ConstraintType a_type)
		{
			_type = a_type;
		}

		public virtual ConstraintType DataConstraintType
		{
			get { return _type; }
		}

		/// <summary>The reference model name of the constrained kind, e.g. DATE_TIME, DATE or TIME.</summary>
		public string ConstraintTypeAsString()
		{
			switch (DataConstraintType)
			{
				case ConstraintType.ANY: return "ANY";
				case ConstraintType.TEXT: return "TEXT";
				case ConstraintType.CODED_TEXT: return "CODED_TEXT";
				case ConstraintType.COUNT: return "COUNT";
				case ConstraintType.QUANTITY: return "QUANTITY";
				case ConstraintType.PROPORTION: return "PROPORTION";
				case ConstraintType.ORDINAL: return "ORDINAL";
				case ConstraintType.DATE_TIME: return "DATE_TIME";
				case ConstraintType.DURATION: return "DURATION";
				case ConstraintType.INTERVAL: return "INTERVAL";
				case ConstraintType.MULTIMEDIA: return "MULTIMEDIA";
				case ConstraintType.URI: return "URI";
				case ConstraintType.IDENTIFIER: return "IDENTIFIER";
				case ConstraintType.PARSABLE: return "PARSABLE";
				case ConstraintType.MULTIPLE: return "MULTIPLE";
				case ConstraintType.BOOLEAN: return "BOOLEAN";
				default: return System.Enum.GetName(typeof(ConstraintType), DataConstraintType);
			}
		}

		/// <summary>A copy that can be changed without changing this constraint.</summary>
		internal virtual CONSTRAINT Copy()
		{
			return (CONSTRAINT)MemberwiseClone();
		}
	}
}
