// Stand-in for Enterprise Library's Common.Configuration.ObjectBuilder (ConfigurationReflectionCache),
// which no package registry serves: the attributes the factories look up, read once per type.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder
{
    public class ConfigurationReflectionCache
    {
        private readonly Dictionary<KeyValuePair<Type, Type>, Attribute> attributes = new Dictionary<KeyValuePair<Type, Type>, Attribute>();

        /// <summary>
        /// The attribute of that kind on the type, or null.
        /// </summary>
        internal TAttribute GetCustomAttribute<TAttribute>(Type type) where TAttribute : Attribute
        {
            KeyValuePair<Type, Type> key = new KeyValuePair<Type, Type>(type, typeof(TAttribute));
            Attribute attribute;
            lock (attributes)
            {
                if (!attributes.TryGetValue(key, out attribute))
                {
                    attribute = Attribute.GetCustomAttribute(type, typeof(TAttribute));
                    attributes.Add(key, attribute);
                }
            }
            return (TAttribute)attribute;
        }
    }
}
