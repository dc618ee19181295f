/*
 * Base configuration element that names an extract service provider by name and type. Its
 * assembler attribute creates the configured type directly unless a subclass names another
 * assembler.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace TalroTor.EhrExtract
{
    [AssemblerAttribute(typeof(TypeInstantiationAssembler<IExtractService, ExtractServiceData>))]
    public class ExtractServiceData : NameTypeConfigurationElement
    {
        /// <summary>
        /// The configuration system needs this parameterless constructor to create elements while
        /// reading the section.
        /// </summary>
        public ExtractServiceData()
            : base("Don't care", typeof(IExtractService))
        {
        }
        public ExtractServiceData(string name, Type type)
            : base(name, type)
        {
        }
    }
}
