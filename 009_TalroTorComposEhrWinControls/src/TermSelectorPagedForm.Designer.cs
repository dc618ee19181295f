using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace TalroTor.ComposEhr.WinControls
{
	partial class TermSelectorPagedForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private FlowLayoutPanel TermListFlowPanel;
		private ImageList OTSImageList;
		private ToolStripButton parentBtn;
		private ToolStripButton childBtn;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton leftBtn;
		private ToolStripButton rightBtn;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton cancelBtn;
		private ToolStripButton okBtn;
		private ToolStripTextBox searchStringTextBox;
		private ToolStrip toolStrip1;
		private ToolStripProgressBar toolStripProgressBar;
		private ToolStripContainer toolStripContainer1;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TermSelectorPagedForm));
			this.OTSImageList = new System.Windows.Forms.ImageList(this.components);
			this.TermListFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.parentBtn = new System.Windows.Forms.ToolStripButton();
			this.childBtn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.leftBtn = new System.Windows.Forms.ToolStripButton();
			this.rightBtn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.cancelBtn = new System.Windows.Forms.ToolStripButton();
			this.okBtn = new System.Windows.Forms.ToolStripButton();
			this.searchStringTextBox = new System.Windows.Forms.ToolStripTextBox();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.toolStrip1.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// OTSImageList
			// 
			this.OTSImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("OTSImageList.ImageStream")));
			this.OTSImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.OTSImageList.Images.SetKeyName(0, "");
			this.OTSImageList.Images.SetKeyName(1, "");
			this.OTSImageList.Images.SetKeyName(2, "");
			this.OTSImageList.Images.SetKeyName(3, "");
			this.OTSImageList.Images.SetKeyName(4, "LeftArrow2HS.png");
			this.OTSImageList.Images.SetKeyName(5, "RightArrow2HS.png");
			// 
			// TermListFlowPanel
			// 
			this.TermListFlowPanel.AutoScroll = true;
			this.TermListFlowPanel.BackColor = System.Drawing.SystemColors.Window;
			this.TermListFlowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TermListFlowPanel.Location = new System.Drawing.Point(0, 0);
			this.TermListFlowPanel.Margin = new System.Windows.Forms.Padding(0);
			this.TermListFlowPanel.Name = "TermListFlowPanel";
			this.TermListFlowPanel.Size = new System.Drawing.Size(259, 274);
			this.TermListFlowPanel.TabIndex = 8;
			this.TermListFlowPanel.WrapContents = false;
			// 
			// parentBtn
			// 
			this.parentBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.parentBtn.Image = ((System.Drawing.Image)(resources.GetObject("parentBtn.Image")));
			this.parentBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.parentBtn.Name = "parentBtn";
			this.parentBtn.Size = new System.Drawing.Size(23, 22);
			this.parentBtn.Text = "toolStripButton1";
			this.parentBtn.ToolTipText = "Show Parent";
			this.parentBtn.Click += new System.EventHandler(this.parentBtn_Click);
			// 
			// childBtn
			// 
			this.childBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.childBtn.Image = ((System.Drawing.Image)(resources.GetObject("childBtn.Image")));
			this.childBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.childBtn.Name = "childBtn";
			this.childBtn.Size = new System.Drawing.Size(23, 22);
			this.childBtn.Text = "toolStripButton2";
			this.childBtn.ToolTipText = "Show Child";
			this.childBtn.Click += new System.EventHandler(this.childBtn_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// leftBtn
			// 
			this.leftBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.leftBtn.Image = ((System.Drawing.Image)(resources.GetObject("leftBtn.Image")));
			this.leftBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.leftBtn.Name = "leftBtn";
			this.leftBtn.Size = new System.Drawing.Size(23, 22);
			this.leftBtn.Text = "toolStripButton3";
			this.leftBtn.ToolTipText = "Move to Previous";
			this.leftBtn.Click += new System.EventHandler(this.leftBtn_Click);
			// 
			// rightBtn
			// 
			this.rightBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.rightBtn.Image = ((System.Drawing.Image)(resources.GetObject("rightBtn.Image")));
			this.rightBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.rightBtn.Name = "rightBtn";
			this.rightBtn.Size = new System.Drawing.Size(23, 22);
			this.rightBtn.Text = "toolStripButton4";
			this.rightBtn.ToolTipText = "Move to Right";
			this.rightBtn.Click += new System.EventHandler(this.rightBtn_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// cancelBtn
			// 
			this.cancelBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.cancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("cancelBtn.Image")));
			this.cancelBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Size = new System.Drawing.Size(54, 22);
			this.cancelBtn.Text = "&Cancel";
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// okBtn
			// 
			this.okBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.okBtn.Image = ((System.Drawing.Image)(resources.GetObject("okBtn.Image")));
			this.okBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.okBtn.Name = "okBtn";
			this.okBtn.Size = new System.Drawing.Size(32, 22);
			this.okBtn.Text = "&OK";
			this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
			// 
			// searchStringTextBox
			// 
			this.searchStringTextBox.Name = "searchStringTextBox";
			this.searchStringTextBox.Size = new System.Drawing.Size(100, 24);
			this.searchStringTextBox.Visible = false;
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar,
            this.parentBtn,
            this.childBtn,
            this.toolStripSeparator1,
            this.leftBtn,
            this.rightBtn,
            this.toolStripSeparator2,
            this.cancelBtn,
            this.okBtn,
            this.searchStringTextBox});
			this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.toolStrip1.Location = new System.Drawing.Point(0, 274);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(259, 25);
			this.toolStrip1.TabIndex = 12;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripProgressBar
			// 
			this.toolStripProgressBar.Name = "toolStripProgressBar";
			this.toolStripProgressBar.Size = new System.Drawing.Size(133, 27);
			this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.toolStripProgressBar.Visible = false;
			// 
			// toolStripContainer1
			// 
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(150, 150);
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(150, 175);
			this.toolStripContainer1.TabIndex = 0;
			// 
			// TermSelectorPagedForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(259, 299);
			this.Controls.Add(this.TermListFlowPanel);
			this.Controls.Add(this.toolStrip1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(1600, 1105);
			this.Name = "TermSelectorPagedForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "TermSelector";
			this.Shown += new System.EventHandler(this.TermSelectorPagedForm_Shown);
			this.Load += new System.EventHandler(this.TermSelector_Load);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

	}
}
