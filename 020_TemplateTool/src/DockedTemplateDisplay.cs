/*
 * Wraps one template display control in a dockable document window, passes open and save calls
 * through to it and re-raises its dirty and error events. After each successful open or save, the
 * tab caption is rebuilt from the file name. Closing can be cancelled by a save prompt. After the
 * window closes, the property views are cleared through the windows manager, which must already be
 * assigned, since tree clicks use it too.
 */
namespace TemplateTool
{
    #region using directives

    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using TalroTor.Common;
    using TalroTor.Common.Extensions;
    using TalroTor.EhrGateApi;

    using DesignByContract;

    using WeifenLuo.WinFormsUI.Docking;

    #endregion

    public class DockedTemplateDisplay : DockContent, ITemplateToolWindow
    {
        private System.ComponentModel.IContainer components = null;
        private templateDisplay templateDisplayMain;

        public DockedTemplateDisplay()
        {
            InitializeComponent();
            // This runs after InitializeComponent, so it overrides the designer's HideOnClose =
            // true, and closing closes the window instead of hiding it.
            this.HideOnClose = false;
            templateDisplayMain.IsDirtyChanged += new WindowEdited(templateDisplayMain_IsDirtyChanged);
            templateDisplayMain.DisplayErrors += new ErrorsToDisplay(templateDisplayMain_DisplayErrors);
            // a click into the tree makes the template the active window (under Mono it may move no focus)
            templateDisplayMain.tvTemplate.MouseDown += delegate { windowsManager.ActivateWindow(this); };
        }

        #region properties

        public event WindowEdited IsDirtyChanged;

        protected  override void OnActivated(EventArgs e)
	    {
  		    base.OnActivated(e);

            // The annotation commands are shown only when the tree is not already using node
            // annotations, which is why the flag is negated before it is passed on.
            Program.templateDesigner.MakeAnnotaionCommandsVisible(!this.templateDisplayMain.tvTemplate.UsingNodeAnnotations);
	    }

        private void templateDisplayMain_IsDirtyChanged(object sender, IsDirtyEventArgs e)
        {
            // Re-raises the inner control's event with this window as sender, so listeners get the
            // docked window rather than the templateDisplay; with no handler attached, nothing
            // happens.
            if (IsDirtyChanged != null)
                IsDirtyChanged(this, e);
        }

        public event ErrorsToDisplay DisplayErrors;

        private void templateDisplayMain_DisplayErrors(object sender, DisplayErrorsEventArgs e)
        {
            if (DisplayErrors != null)
                DisplayErrors(this, e);
        }

        public templateDisplay TemplateDisplay
        {
            get { return templateDisplayMain; }
        }

        #endregion
        #region ITemplateDisplay Members

        /// <summary>
        /// Each open and save wrapper reads FileName only after the inner call succeeds, because a
        /// save-as or an open can change it; a path ending in dir\a.xml gives the tab text [a.xml].
        /// On failure the caption is left unchanged and false is returned.
        /// </summary>
        public bool SaveFileAs()
        {
            if (templateDisplayMain.SaveFileAs() == true)
            {
                TabText = string.Format(@"[{0}]", System.IO.Path.GetFileName(this.FileName));
                return true;
            }
            return false;
        }
        public bool SaveFile(bool requestPermission)
        {
            if (templateDisplayMain.SaveFile(requestPermission) == true)
            {
                TabText = string.Format(@"[{0}]", System.IO.Path.GetFileName(this.FileName));
                return true;
            }
            return false;
        }
        public bool SaveFile()
        {
            if (templateDisplayMain.SaveFile() == true)
            {
                TabText = string.Format(@"[{0}]", System.IO.Path.GetFileName(this.FileName));
                return true;
            }
            return false;
        }
        public string FileName
        {
            get { return templateDisplayMain.FileName; }
        }
        public bool OpenFile()
        {
            if (templateDisplayMain.OpenFile() == true)
            {
                TabText = string.Format(@"[{0}]", System.IO.Path.GetFileName(this.FileName));
                return true;
            }
            return false;
        }
        public bool OpenFile(string fileName)
        {
            if (templateDisplayMain.OpenFile(fileName) == true)
            {
                TabText = string.Format(@"[{0}]", System.IO.Path.GetFileName(this.FileName));
                return true;
            }
            return false;
        }

        public dockedFormType WindowType
        {
            get { return dockedFormType.TemplateDisplay; }
        }

        private WindowsManager windowsManager;
        public WindowsManager WindowsManager
        {
            set { windowsManager = value; } 
            get { return windowsManager; }
        }
        public bool IsDirty
        {
            get { return templateDisplayMain.IsDirty; }
        }
        public bool IsNew
        {
            get { return templateDisplayMain.IsNew; }
        }

        public bool SingleInstanceOnly
        {
            // Returning false lets several template windows be open at the same time.
            get { return false; }
        }

        public void ShowDefault(DockPanel dockPanelTemplateTool)
        {
            this.Show(dockPanelTemplateTool, DockState.Document);
        }
        #endregion

        private void DockedTemplateDisplay_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A save that asks for permission is tried only when the control asks for a warning on
            // close; if that save returns false, the close is cancelled and the window stays open.
            if (templateDisplayMain.WarnOnCloseToSave == true && this.SaveFile(true) == false)
                e.Cancel = true;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // Refreshes the property views for the selected node when the window gets focus; if
            // nothing is selected, or the selection is not a TreeEhrNode, the views are left as
            // they are.
            TreeEhrNode node = this.TemplateDisplay.tvTemplate.SelectedNode as TreeEhrNode;
            if (node != null)
                this.TemplateDisplay.onUpdateProperties(node);
        }

        private void DockedTemplateDisplay_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Passing null clears the annotation and RM attribute views this template filled,
            // before the property window is reset; windowsManager must be set by this point.
            this.TemplateDisplay.UpdateAnnotations(null);
            this.TemplateDisplay.UpdateRmAttributes(null);

            this.windowsManager.ResetPropertyWindow();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DockedTemplateDisplay));
            this.templateDisplayMain = new templateDisplay();
            this.SuspendLayout();
            // 
            // templateDisplayMain
            // 
            this.templateDisplayMain.AllowDrop = true;
            resources.ApplyResources(this.templateDisplayMain, "templateDisplayMain");
            this.templateDisplayMain.IsDirty = false;
            this.templateDisplayMain.IsNew = true;
            this.templateDisplayMain.Name = "templateDisplayMain";
            this.templateDisplayMain.Repository = null;
            this.templateDisplayMain.ShowCardinalityConstraint = false;
            this.templateDisplayMain.Template = null;
            // 
            // DockedTemplateDisplay
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.templateDisplayMain);
            this.HideOnClose = true;
            this.Name = "DockedTemplateDisplay";
            this.FormClosed += new FormClosedEventHandler(this.DockedTemplateDisplay_FormClosed);
            this.FormClosing += new FormClosingEventHandler(this.DockedTemplateDisplay_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
