/*
 * Typed list of EhrBinding built on CollectionBase. Add returns the new item's index, and lookup
 * by name is a linear scan.
 */
using System;
using System.Collections.Generic;

namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    public class EhrBindingCollection : System.Collections.CollectionBase
    {
        public int Add(EhrBinding ehrBinding)
        {
            return List.Add(ehrBinding);
        }

        public int Add(string name, string ehrPath, Type ehrType)
        {
            EhrBinding ehrBinding = new EhrBinding(name, ehrPath, ehrType);
            return this.Add(ehrBinding);
        }

        /// <summary>
        /// Uses an ordinal, case-sensitive comparison and stops at the first match. Add does not
        /// check for duplicate names, so several bindings can share one name.
        /// </summary>
        public bool Contains(string name)
        {
            foreach (EhrBinding binding in this)
            {
                if (binding.Name == name)
                    return true;
            }
            return false;
        }

        public EhrBinding this[int index]
        {
            // Because of the as cast, the getter returns null for an item that is not an
            // EhrBinding.
            get { return List[index] as EhrBinding; }
            set { List[index] = value; }
        }
    }
}
