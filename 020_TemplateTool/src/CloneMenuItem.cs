/*
 * Menu item labelled "as " plus a name, keeping the unprefixed name in Name.
 */
namespace TemplateTool
{
    using System.Drawing;
    using System.Windows.Forms;

    public class CloneMenuItem : ToolStripMenuItem
    {
        public CloneMenuItem(string name, Image image)
            : base("as " + name, image)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
