using System.Reflection;
using WeifenLuo.WinFormsUI.Docking;

namespace TemplateTool
{
	/// <summary>
	/// The dock panel's look: DockPanelSuite 3.1.1 refuses to show content under the theme a
	/// new panel starts with, so this theme takes that theme's skin, palette, images, painting
	/// and window factories as its own and is set on the panel before content is shown.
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
		}
	}
}
