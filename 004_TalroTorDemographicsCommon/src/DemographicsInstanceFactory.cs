/*
 * Builds IDemographics objects from a given configuration source, using the factory and
 * name-mapper attributes declared on IDemographics.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace TalroTor.Demographics.Common
{
	public class DemographicsInstanceFactory : NameTypeFactoryBase<IDemographics>
	{
		public DemographicsInstanceFactory(Microsoft.Practices.EnterpriseLibrary.Common.Configuration.IConfigurationSource configurationSource)
			: base(configurationSource)
		{ }
	}
}
