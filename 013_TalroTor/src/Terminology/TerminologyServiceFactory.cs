using System;
using System.IO;
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.OpenEhrV1.Support.Terminology;

namespace TalroTor.Terminology
{
    /// <summary>
    /// Creates the terminology service the configuration names: the terminology file of the
    /// terminologyServiceConfiguration section, a path relative to the program's folder.
    /// </summary>
    public static class TerminologyServiceFactory
    {
        public static ITerminologyService Create(IConfigurationSource configurationSource)
        {
            Check.Require(configurationSource != null, "configurationSource must not be null");
            TerminologyServiceSettings settings =
                (TerminologyServiceSettings)configurationSource.GetSection(TerminologyServiceSettings.SectionName);
            Check.Require(settings != null, "configuration must hold a " + TerminologyServiceSettings.SectionName + " section");
            return new XmlTerminologyService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings.TerminologyFile));
        }
    }
}
