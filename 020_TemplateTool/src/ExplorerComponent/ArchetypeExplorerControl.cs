/*
 * Declares four option sets for an explorer view: which items are in scope, whether they are shown
 * as a list or a tree, whether archetypes or templates are listed, and whether items are labelled
 * by name or by ID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalroTor.EhrBank.VirtualEhrApi;
using TalroTor.EhrGateApi;
using TemplateTool.FormDesigner;
using TemplateTool.Query;
using TalroTor.ComposEhr.WinControls;
using TalroTor.EhrBank;
using TalroTor.OpenEhrV1.Support.Identification;
using System.Diagnostics.CodeAnalysis;
using TalroTor.Common.Extensions;
using TalroTor.EhrBank.WsClient;
using TemplateTool.Export;

namespace TemplateTool.ExplorerComponent
{
    public enum ViewScopeType
    {
        /// <summary>
        /// No values are given, so the members number from zero: All is 0, which is also the
        /// default of an unset field.
        /// </summary>
        All,
        openEHR,
        Local
    }

    public enum DisplayType
    {
        List,
        TreeView
    }

    public enum ExplorerViewType
    {
        Archetypes,
        Templates
    }

    public enum ExplorerViewOption
    {
        Name,
        ID
    }

}
