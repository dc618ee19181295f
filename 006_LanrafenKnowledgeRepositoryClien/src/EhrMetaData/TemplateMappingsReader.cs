/*
 * Turns a template mappings file into a dictionary from each map's alias to that map, checking the
 * file against its schema while it is deserialized. The explicit interface Read calls the Read
 * overload that takes metadata, which this class inherits, and keeps only each map's
 * template_path.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using TalroTor.Common;

namespace Lanrafen.KnowledgeRepositoryClient.EhrMetaData
{
    /// <summary>
    /// Reads a template mappings file, checked against its schema, as its maps by alias; or, as a
    /// reader of alias to template path, as the template paths by alias.
    /// </summary>
    public class TemplateMappingsReader : MemoryCachedFileItemReader<Dictionary<string, templateMappingsMap>>, IItemReader<Dictionary<string, string>>
    {
        protected override string Key
        {
            get { return "TemplateMappings"; }
        }

        protected override Dictionary<string, templateMappingsMap> Read(string fileNamePath)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // No ValidationEventHandler is set, so a file that breaks the schema makes the reader
            // throw during Deserialize instead of giving a partial result.
            settings.Schemas.Add(templateMappings.TemplateMappingSchema);
            settings.ValidationType = ValidationType.Schema;

            templateMappings mappings;
            using (XmlReader reader = XmlReader.Create(fileNamePath, settings))
            {
                mappings = (templateMappings)templateMappings.XmlSerializer.Deserialize(reader);
            }

            Dictionary<string, templateMappingsMap> maps = new Dictionary<string, templateMappingsMap>();
            // A file with no map elements leaves the array null, and the result is then an empty
            // dictionary.
            if (mappings.map != null)
            {
                foreach (templateMappingsMap map in mappings.map)
                    maps.Add(map.alias, map);
            }
            return maps;
        }

        /// <summary>
        /// This is an explicit implementation, reachable only through the interface.
        /// </summary>
        Dictionary<string, string> IItemReader<Dictionary<string, string>>.Read(RepositoryItemMetaData metadata)
        {
            Dictionary<string, string> paths = new Dictionary<string, string>();
            // Aliases were made unique when the file was read, so this Add cannot meet a
            // duplicate.
            foreach (KeyValuePair<string, templateMappingsMap> map in Read(metadata))
                paths.Add(map.Key, map.Value.template_path);
            return paths;
        }
    }
}
