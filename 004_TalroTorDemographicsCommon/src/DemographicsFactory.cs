/*
 * Static entry point that shares one instance factory, built from the application's default
 * configuration source the first time the class is used.
 */
namespace TalroTor.Demographics.Common
{
	public static class DemographicsFactory
	{
		private static DemographicsInstanceFactory factory = new DemographicsInstanceFactory(Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ConfigurationSourceFactory.Create());

		public static IDemographics CreateDemographics(string demographicsName)
		{
			return factory.Create(demographicsName);
		}

		/// <summary>
		/// Passes no name, so the name mapper on IDemographics supplies the configured default.
		/// </summary>
		public static IDemographics CreateDemographics()
		{
			return factory.CreateDefault();
		}
	}
}
