/*
 * Contract for a demographics provider that stores people by surname, first name, date of birth,
 * sex and address. It has calls to add, change, delete and search subjects. Search results come
 * back as DataTables. Instances are built through the factory named in its attributes.
 */
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Collections.Generic;

namespace TalroTor.Demographics.Common
{
	/// <summary>
	/// These attributes let the factory resolve a missing name and load the provider's
	/// configuration.
	/// </summary>
	[ConfigurationNameMapper(typeof(DefaultNameRetriever))]
	[CustomFactory(typeof(DemographicsCustomFactory))]
	public interface IDemographics
	{
		/// <summary>
		/// Returns a string, where the WithId overloads take the identifier from the caller and
		/// return nothing.
		/// </summary>
		string RegisterSubject(string surname, string firstName, string dob, string sex, string suburb);
		void RegisterSubjectWithId(string identifier, string surname, string firstName, string dob, string sex, string suburb);
		void RegisterSubjectWithId(string identifier, string surname, string firstName, string dob, string sex, string street1, string street2, string suburb, string state, string postcode, string country);
		void UpdateSubject(string subjectId, string surname, string firstName, string dob, string sex, string suburb);
		void UpdateSubject(string subjectId, string surname, string firstName, string dob, string sex, string street1, string street2, string suburb, string state, string postcode, string country);
		/// <summary>
		/// This overload takes only the old and new identifiers.
		/// </summary>
		void UpdateSubject(string subjectId, string newSubjectId);
		void DeleteSubject(string subjectId);
		DataTable GetAllSubjects(int limit);
		/// <summary>
		/// The limit caps how many matching rows the search returns.
		/// </summary>
		DataTable FindCandidates(string surname, string firstName, string dob, int limit);
		DataTable GetSubjectIdentity(string identifier);
		DataTable GetSubjectList(List<string> identifiers);
	}
}
