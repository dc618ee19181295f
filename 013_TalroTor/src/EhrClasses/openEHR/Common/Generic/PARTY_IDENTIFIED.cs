/*
 * Names a party and collects its identifiers; the name can be given at construction or set later,
 * while identifiers can only be added.
 */
using System.Collections.Generic;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>A party known by name and identifiers.</summary>
	public class PARTY_IDENTIFIED : PARTY_PROXY
	{
		private string _name;
		private readonly List<DV_IDENTIFIER> _identifiers = new List<DV_IDENTIFIER>();

		public PARTY_IDENTIFIED()
		{
		}

		public PARTY_IDENTIFIED(string a_name)
		{
			_name = a_name;
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public void AddIdentifier(DV_IDENTIFIER a_identifier)
		{
			// Duplicates and nulls are kept as given.
			_identifiers.Add(a_identifier);
		}
	}
}
