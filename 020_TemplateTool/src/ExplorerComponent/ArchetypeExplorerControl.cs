using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalroTor.EhrBank.VirtualEhrApi;
using TalroTor.EhrGateApi.Client.Publish;
using TalroTor.EhrGateApi.Client.Publish.Archetype;
using TalroTor.EhrGateApi;
using TemplateTool.FormDesigner;
using TemplateTool.Query;
using TalroTor.EhrBank.QueryObjectModel;
using TalroTor.EhrBank.QueryObjectModel.Definition;
using TalroTor.ComposEhr.WinControls;
using TalroTor.EhrBank;
using TalroTor.OpenEhrV1.Support.Identification;
using DocSearch = EhrBankQueryObjectModel.DocSearch;
using EhrQueryContractV2;
using ArchetypeUtils;
using OceanVersion = TalroTor.EhrBank.VirtualEhrApi.TalroTorController.Version;
using TalroTor.OpenEhrV1.Rm;
using TalroTor.OpenEhrV1.Rm.Common.Support;
using TalroTor.Common.DumpingErrorEvents;
using System.Diagnostics.CodeAnalysis;
using TalroTor.Common.Extensions;
using TemplateTool.Common.Utils;
using TalroTor.EhrBank.WsClient;
using EiffelKernel;
using TemplateTool.Util;
using TemplateTool.ExportLib;
using TemplateTool.Export;
using TalroTor.EhrBank.Object;
using Knowledge;

namespace TemplateTool.ExplorerComponent
{
    /// <summary>
    /// Scope filter for which archetypes or templates the explorer shows; All is the default (zero)
    /// value.
    /// </summary>
    public enum ViewScopeType
    {
        All,
        openEHR,
        Local
    }

    /// <summary>
    /// Whether the explorer lists items flat or as a tree.
    /// </summary>
    public enum DisplayType
    {
        List,
        TreeView
    }

    /// <summary>
    /// Selects which kind of knowledge item the explorer shows.
    /// </summary>
    public enum ExplorerViewType
    {
        Archetypes,
        Templates
    }

    /// <summary>
    /// Whether items are labelled by name or by identifier.
    /// </summary>
    public enum ExplorerViewOption
    {
        Name,
        ID
    }

}
