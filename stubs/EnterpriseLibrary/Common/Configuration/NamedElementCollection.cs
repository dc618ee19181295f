// Stand-in for Enterprise Library's Common.Configuration (NamedElementCollection<T>), which no
// package registry serves: an add/remove/clear collection of named elements, looked up by name.
using System.Collections.Generic;
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public class NamedElementCollection<T> : ConfigurationElementCollection, IEnumerable<T>
        where T : NamedConfigurationElement, new()
    {
        /// <summary>
        /// The element of that name, or null.
        /// </summary>
        public T Get(string name)
        {
            return BaseGet(name) as T;
        }

        public T Get(int index)
        {
            return (T)BaseGet(index);
        }

        public bool Contains(string name)
        {
            return BaseGet(name) != null;
        }

        public void Add(T element)
        {
            BaseAdd(element);
        }

        public void Clear()
        {
            BaseClear();
        }

        public new IEnumerator<T> GetEnumerator()
        {
            foreach (T element in (System.Collections.IEnumerable)this)
            {
                yield return element;
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new T();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((T)element).Name;
        }
    }
}
