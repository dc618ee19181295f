/*
 * Event data carrying one selected item as a plain object; the constructor rejects a null item.
 */
namespace TemplateTool.Export
{
    using System;

    using DesignByContract;

    public class MultiEventArgs : EventArgs
    {
        public MultiEventArgs(object selectedItem)
        {
            Check.Require(selectedItem != null, "selectedItem must not be null.");

            SelectedItem = selectedItem;
        }

        public object SelectedItem { get; protected set; }
    }
}
