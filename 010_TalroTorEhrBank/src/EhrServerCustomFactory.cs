/*
 * Supplies the configuration for a named IOpenEhrServer. GetConfiguration looks the name up in the
 * ehrServerProviders collection of the ehrServerConfiguration section and returns its
 * EhrServerData, from which the assembler base builds the server.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace TalroTor.EhrBank
{
    class EhrServerCustomFactory : AssemblerBasedCustomFactory<IOpenEhrServer, EhrServerData>
    {
        protected override EhrServerData GetConfiguration(string name, IConfigurationSource configurationSource)
        {
            // Get the EhrStore configuration data object.
            EhrServerSettings settings = (EhrServerSettings)configurationSource.GetSection(EhrServerSettings.SectionName);
            return settings.EhrServerProviders.Get(name);
        }
    }

    public class EhrServerData : NameTypeConfigurationElement
    {
        /// <summary>
        /// Defaults the element name to "Don't care" and the expected type to IOpenEhrServer.
        /// </summary>
        public EhrServerData() : base("Don't care", typeof(IOpenEhrServer)) { }
        public EhrServerData(string name, Type type) : base(name, type) { }
    }
}
