/*
 * Builds a FileSystemRepository from a FileSystemRepositoryDataType. It loads the metadata builder
 * type by the configured name and creates it with its parameterless constructor. It then gets the
 * named cache manager from the same configuration source and hands both to the repository with the
 * configuration.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder;

namespace Lanrafen.KnowledgeRepositoryClient.Configuration
{
    public class FileSystemRepositoryDataTypeAssembler : IAssembler<IKnowledgeRepository, FileSystemRepositoryDataType>
    {
        public IKnowledgeRepository Assemble(IBuilderContext context, FileSystemRepositoryDataType objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            Type type = Type.GetType(objectConfiguration.FileMetaDataBuilder);
            // The as cast gives null when the created object does not implement
            // IFileMetaDataBuilder.
            IFileMetaDataBuilder fileMetaDataBuilder = Activator.CreateInstance(type) as IFileMetaDataBuilder;
            CacheManager cacheManager = CacheFactory.GetCache(objectConfiguration.CacheManager, configurationSource);
            return new FileSystemRepository(cacheManager, fileMetaDataBuilder, objectConfiguration);
        }
    }
}
