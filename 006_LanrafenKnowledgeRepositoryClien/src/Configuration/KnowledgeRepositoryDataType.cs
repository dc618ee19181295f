using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Lanrafen.KnowledgeRepositoryClient.Configuration
{
    /// <summary>
    /// Defines a Knowledge Repository data type in the configuration system.
    /// </summary>
    public class KnowledgeRepositoryDataType : NameTypeConfigurationElement
    {
        /// <summary>
        /// Creates an instance of <see cref="KnowledgeRepositoryDataType"/>
        /// </summary>
        public KnowledgeRepositoryDataType()
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="KnowledgeRepositoryDataType"/>
        /// </summary>
        /// <param name="name">
        /// The name of the data type instance.
        /// </param>
        /// <param name="type">
        /// The type of the object represented by the data type.
        /// </param>
        public KnowledgeRepositoryDataType(string name, Type type)
            : base(name, type)
        {
        }
    }
}
