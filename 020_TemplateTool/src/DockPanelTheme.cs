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
	/// theme's pane strip draws no tabs, so a plain strip of tabs stands in for it.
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
		/// its content the pane's active content. A tool window pane with one content shows none.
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
