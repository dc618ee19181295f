/*
 * Contract for a generic picker that keeps two bindable lists, one of included items and one of
 * excluded items, and raises an event for items about to move either way.
 */
using System;
using System.ComponentModel;

namespace TemplateTool.Export
{
    public interface IMultiFromList<T>
    {
        /// <summary>
        /// The caller supplies the action that performs the move along with the item it applies to.
        /// </summary>
        void IncludeItem(Action<T> includeAction, T includeItem);
        void ExcludeItem(Action<T> excludeAction, T excludeItem);

        BindingList<T> IncludedDataSource { get; set; }
        BindingList<T> ExcludedDataSource { get; set; }
        event MultiEventHandler ItemToBeIncluded;
        event MultiEventHandler ItemToBeExcluded;
    }
}
