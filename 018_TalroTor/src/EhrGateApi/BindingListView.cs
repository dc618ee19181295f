using System;
using System.ComponentModel;

namespace TalroTor.EhrGateApi
{
    /// <summary>
    /// A binding list that can be searched: <see cref="FindCore"/> gives the index of the first
    /// item whose property holds the key, texts compared without regard to case.
    /// </summary>
    [Serializable]
    public class BindingListView<T> : BindingList<T>
    {
        protected override bool SupportsSearchingCore
        {
            get { return true; }
        }

        protected override int FindCore(PropertyDescriptor prop, object key)
        {
            for (int index = 0; index < Count; index++)
            {
                object value = prop.GetValue(this[index]);
                string text = value as string;
                if ((text != null && key is string) ? string.Equals(text, (string)key, StringComparison.OrdinalIgnoreCase) : Equals(value, key))
                    return index;
            }
            return -1;
        }
    }
}
