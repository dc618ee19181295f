/*
 * Stores a terminology code as a terminology id plus a code string, built either from the joined
 * text form or from the two parts, and compares codes by that text form.
 */
using EhrClasses.openEHR.Common.Generic;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>A code of a terminology; its text form is terminology::code, e.g. ISO_639-1::en.</summary>
	public class CODE_PHRASE
	{
		private string _codeString;
		private TERMINOLOGY_ID _terminologyID;

		public CODE_PHRASE()
		{
		}

		/// <summary>Makes the code from its text form terminology::code.</summary>
		public CODE_PHRASE(string a_codePhrase)
		{
			// Splits at the first "::", so "ISO_639-1::en" gives terminology ISO_639-1 and code
			// en; text starting with "::" or lacking it fails the check.
			int pos = a_codePhrase.IndexOf("::");
			DesignByContract.Check.Require(pos > 0, "'" + a_codePhrase + "' is not of the form terminology::code.");
			_terminologyID = new TERMINOLOGY_ID(a_codePhrase.Substring(0, pos));
			_codeString = a_codePhrase.Substring(pos + 2);
		}

		public CODE_PHRASE(string a_codeString, string a_terminologyId)
		{
			_codeString = a_codeString;
			_terminologyID = new TERMINOLOGY_ID(a_terminologyId);
		}

		public string CodeString
		{
			get { return _codeString; }
			set { _codeString = value; }
		}

		public TERMINOLOGY_ID TerminologyID
		{
			get { return _terminologyID; }
			set { _terminologyID = value; }
		}

		public override string ToString()
		{
			// A null terminology prints as nothing, giving "::code".
			return (_terminologyID == null ? "" : _terminologyID.Value) + "::" + _codeString;
		}

		public override bool Equals(object obj)
		{
			CODE_PHRASE other = obj as CODE_PHRASE;
			// Codes with the same printed terminology and code are equal whatever the objects;
			// GetHashCode hashes the same text so the two stay consistent.
			return other != null && other.ToString() == ToString();
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}
	}
}
