using System;

namespace TemplateTool
{
    // *****************************************************************************************
    // This interface should be implemented by all
    // active document windows
    // *****************************************************************************************
    // The following enum is defined to identify the 
    // type of the dock content.
    // WindowType property in the interface will be used for this
    // *****************************************************************************************
    public enum dockedFormType
    {
        TemplateDisplay,
        ArchetypeRepository,
        Viewer,
        Properties,
        Map,
        MapInput,
        FormDesign,
        EhrGate,

        QueryDesign,
        QueryDisplay,
        QueryProperties,
        QueryResults,
        HTMLViewer,

        PagedFormDesign,

        RMAttributes,
        Annotations,
    }

    /// <summary>
    /// Shared contract for the docked design windows: type, dirty state and file handling.
    /// </summary>
    public interface ITemplateToolWindow
    {
        event ErrorsToDisplay DisplayErrors;

        // Current window type
        dockedFormType WindowType { get; }

        WindowsManager WindowsManager { get; set; }

        event WindowEdited IsDirtyChanged;

        bool IsDirty { get; }

        // Indicates if the current window represents an unsaved file
        bool IsNew { get; }

        /// <summary>
        /// True when only one window of this type may be open at a time.
        /// </summary>
        bool SingleInstanceOnly { get; }

        // FileName associated with this view
        string FileName { get; }

        bool SaveFile();

        /// <summary>
        /// The flag presumably controls whether the user is asked before saving.
        /// </summary>
        bool SaveFile(bool requestPermission);

        bool SaveFileAs();

        bool OpenFile();

        bool OpenFile(string fileName);

        /// <summary>
        /// Shows the window in the given dock panel at its default position.
        /// </summary>
        void ShowDefault(WeifenLuo.WinFormsUI.Docking.DockPanel dockPanelTemplateTool);
    }

    public enum FileType
    {
        Archetype,
        Template
    }
}
