using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace TemplateTool
{
	/// <summary>
	/// The dock panel's look: DockPanelSuite 3.1.1 refuses to show content under the theme a
	/// new panel starts with, so this theme takes that theme's skin, palette, images, painting
	/// and window factories as its own and is set on the panel before content is shown. That
	/// theme's pane strip draws no tabs and its pane caption no text, so a plain strip of tabs and
	/// a caption showing the tool window's TabText stand in for them.
	/// </summary>
	public class DockPanelTheme : ThemeBase
	{
		public DockPanelTheme(ThemeBase defaultTheme)
		{
			Skin = defaultTheme.Skin;
			ColorPalette = defaultTheme.ColorPalette;
			ImageService = defaultTheme.ImageService;
			PaintingService = defaultTheme.PaintingService;
			foreach (PropertyInfo property in typeof(DockPanelExtender).GetProperties())
			{
				if (property.CanRead && property.CanWrite)
				{
					property.SetValue(Extender, property.GetValue(defaultTheme.Extender, null), null);
				}
			}
			Extender.DockPaneStripFactory = new TabStripFactory();
			Extender.DockPaneCaptionFactory = new CaptionFactory();
		}

		private class CaptionFactory : DockPanelExtender.IDockPaneCaptionFactory
		{
			public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
			{
				return new Caption(pane);
			}
		}

		/// <summary>
		/// A tool window pane's caption: the TabText of the window it shows, so a tool window alone
		/// in its pane, which gets no tab, still shows its text.
		/// </summary>
		private class Caption : DockPaneCaptionBase
		{
			public Caption(DockPane pane) : base(pane)
			{
				SetStyle(ControlStyles.ResizeRedraw, true);
			}

			protected override int MeasureHeight()
			{
				return Font.Height + 8;
			}

			protected override void OnRefreshChanges()
			{
				Invalidate();
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, ClientRectangle, SystemColors.ControlText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
			}
		}

		private class TabStripFactory : DockPanelExtender.IDockPaneStripFactory
		{
			public DockPaneStripBase CreateDockPaneStrip(DockPane pane)
			{
				return new TabStrip(pane);
			}
		}

		/// <summary>
		/// One tab per content, left to right, the active one highlighted; a click on a tab makes
		/// its content the pane's active content. A tool window pane with one content has no strip
		/// (the pane leaves it no room); its caption shows the text.
		/// </summary>
		private class TabStrip : DockPaneStripBase
		{
			public TabStrip(DockPane pane) : base(pane)
			{
				SetStyle(ControlStyles.ResizeRedraw, true);
			}

			protected override int MeasureHeight()
			{
				return Appearance == DockPane.AppearanceStyle.Document || Tabs.Count > 1 ? Font.Height + 8 : 0;
			}

			protected override void EnsureTabVisible(IDockContent content)
			{
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);
				// Under Mono no WM_MOUSEACTIVATE reaches the pane and activating a window moves no
				// focus, so the click moves the focus into the window the pane shows, as on Windows.
				Form form = DockPane.ActiveContent.DockHandler.Form;
				if (!form.ContainsFocus)
				{
					form.SelectNextControl(null, true, true, true, true);
				}
				// Nor does the tab already in front raise ActiveDocumentChanged, so a click on a
				// document's tab makes it the active window itself.
				if (DockPane.DockState == DockState.Document)
				{
					((ITemplateToolWindow)form).WindowsManager.ActivateWindow((DockContent)form);
				}
			}

			protected override void OnRefreshChanges()
			{
				Invalidate();
				// Under Mono the panel tracks no focus, so its active document would stay the first
				// one shown; resuming its layout makes it take the document this pane now shows.
				if (DockPane.DockState == DockState.Document && DockPane.DockPanel.ActiveDocument != DockPane.ActiveContent)
				{
					DockPane.DockPanel.SuspendLayout(true);
					DockPane.DockPanel.ResumeLayout(true, true);
				}
			}

			protected override Rectangle GetTabBounds(Tab tab)
			{
				int left = 0;
				foreach (Tab each in Tabs)
				{
					int width = TextRenderer.MeasureText(each.Content.DockHandler.TabText, Font).Width + 12;
					if (each == tab)
					{
						return new Rectangle(left, 0, width, Height);
					}
					left += width;
				}
				return Rectangle.Empty;
			}

			protected override int HitTest(Point point)
			{
				for (int index = 0; index < Tabs.Count; index++)
				{
					if (GetTabBounds(Tabs[index]).Contains(point))
					{
						return index;
					}
				}
				return -1;
			}

			public override GraphicsPath GetOutline(int index)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
				return path;
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				foreach (Tab tab in Tabs)
				{
					Rectangle bounds = GetTabBounds(tab);
					if (tab.Content == DockPane.ActiveContent)
					{
						e.Graphics.FillRectangle(SystemBrushes.Window, bounds);
					}
					e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
					TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, bounds, SystemColors.ControlText);
				}
			}
		}
	}
}
