/*
 * Configuration element that names one demographics provider and the type that implements it.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace TalroTor.Demographics.Common
{
	public class DemographicsData : NameTypeConfigurationElement
	{
		public DemographicsData()
			: base("Don't care", typeof(IDemographics))
		{ }

		/// <summary>
		/// Used when an entry is built in code with a known name and type.
		/// </summary>
		public DemographicsData(string name, Type type)
			: base(name, type)
		{ }
	}
}
