namespace TemplateTool.Internationalisation
{
	/// <summary>
	/// Duration units between the ISO 8601 letters of a duration pattern (Y, M, W, D before T;
	/// H, M, S after it) and their names in InternationalisationText, which the unit lists show.
	/// </summary>
	public static class InternationalisationUnits
	{
		/// <summary>
		/// The ISO 8601 letter of a unit name; M for both months and minutes, as the pattern
		/// tells them apart by the T before the time units.
		/// </summary>
		public static string GetStandardDurationCharacter(string unit)
		{
			if (unit == InternationalisationText.Years) return "Y";
			if (unit == InternationalisationText.Months) return "M";
			if (unit == InternationalisationText.Weeks) return "W";
			if (unit == InternationalisationText.Days) return "D";
			if (unit == InternationalisationText.Hours) return "H";
			if (unit == InternationalisationText.Minutes) return "M";
			if (unit == InternationalisationText.Seconds) return "S";
			return string.Empty;
		}

		/// <summary>
		/// The unit name of a letter before T.
		/// </summary>
		public static string GetInternationalPeriodDurationUnit(string letter)
		{
			switch (letter.ToUpperInvariant())
			{
				case "Y": return InternationalisationText.Years;
				case "M": return InternationalisationText.Months;
				case "W": return InternationalisationText.Weeks;
				case "D": return InternationalisationText.Days;
				default: return string.Empty;
			}
		}

		/// <summary>
		/// The unit name of a letter after T.
		/// </summary>
		public static string GetInternationalTimeDurationUnit(string letter)
		{
			switch (letter.ToUpperInvariant())
			{
				case "H": return InternationalisationText.Hours;
				case "M": return InternationalisationText.Minutes;
				case "S": return InternationalisationText.Seconds;
				default: return string.Empty;
			}
		}
	}
}
