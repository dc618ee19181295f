using System;
using System.Xml.XPath;
using TalroTor.Common;
using System.Windows;

namespace TemplateTool.Export
{
    /// <summary>
    /// Delegate for indicating multiselect event info
    /// </summary>
    /// <param name="sender">Multiselector class object</param>
    /// <param name="e">Event contains the item</param>
    public delegate void MultiEventHandler(object sender, MultiEventArgs e);
}
