/*
 * Builds its layout in the constructor. A property grid over the export settings fills the form,
 * and a bottom table holds the folder combo box, a browse button, the file name and the OK and
 * Cancel buttons. The caller's location suggestion collection is changed in place when OK is
 * clicked: the chosen folder moves to its front. After the dialog closes, the caller reads
 * FileNamePath.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TemplateTool.Export;

namespace TemplateTool
{
    /// <summary>
    /// Asks where an export goes (a folder, offered from the kept location suggestions, and a
    /// file name) and shows the export's settings. On OK the chosen folder heads the suggestions.
    /// </summary>
    public class ExportDialog : Form
    {
        /// <summary>
        /// Holds the extension without its dot; an empty one adds no extension to the file name.
        /// </summary>
        private readonly string defaultExtension;
        private readonly ComboBox location = new ComboBox();
        private readonly TextBox fileName = new TextBox();

        public ExportDialog(string title, ExportSettings exportSettings, StringCollection locationSuggestions,
            string defaultFileName, string defaultExtension)
        {
            this.defaultExtension = defaultExtension;

            Text = title;
            ClientSize = new Size(480, 360);
            StartPosition = FormStartPosition.CenterParent;

            PropertyGrid settingsGrid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = exportSettings };

            TableLayoutPanel fileChoice = new TableLayoutPanel { Dock = DockStyle.Bottom, Height = 96, ColumnCount = 3 };
            fileChoice.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            fileChoice.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            fileChoice.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            // The suggestion collection must not be null, or this loop throws.
            foreach (string suggestion in locationSuggestions)
            {
                location.Items.Add(suggestion);
            }
            // The first suggestion is preselected, which after an OK is the last folder chosen.
            location.Text = locationSuggestions.Count > 0 ? locationSuggestions[0] : string.Empty;
            location.Dock = DockStyle.Fill;
            Button browse = new Button { Text = "...", Width = 30 };
            browse.Click += delegate
            {
                // The folder browser opens at whatever folder is typed in the combo box.
                using (FolderBrowserDialog folderDialog = new FolderBrowserDialog { SelectedPath = location.Text })
                {
                    if (folderDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        location.Text = folderDialog.SelectedPath;
                    }
                }
            };
            fileName.Text = defaultFileName;
            fileName.Dock = DockStyle.Fill;

            // Setting DialogResult on the buttons closes the modal dialog with that result;
            // neither the folder nor the name is checked.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, Height = 32 };
            // With right-to-left flow, Cancel, added first, sits rightmost and OK sits to its
            // left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            fileChoice.Controls.Add(new Label { Text = "Folder", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            fileChoice.Controls.Add(location, 1, 0);
            fileChoice.Controls.Add(browse, 2, 0);
            fileChoice.Controls.Add(new Label { Text = "File name", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            fileChoice.Controls.Add(fileName, 1, 1);
            fileChoice.Controls.Add(buttons, 0, 2);
            fileChoice.SetColumnSpan(buttons, 3);

            // The Fill grid is added before the Bottom panel so the panel takes its strip first
            // and the grid fills the rest; the reverse order would let the grid cover the panel.
            Controls.Add(settingsGrid);
            Controls.Add(fileChoice);
            AcceptButton = ok;
            CancelButton = cancel;

            // Removing before inserting keeps one entry per exact string. For example, [A, B] with
            // B chosen becomes [B, A], and a new folder C gives [C, A, B].
            ok.Click += delegate
            {
                locationSuggestions.Remove(location.Text);
                locationSuggestions.Insert(0, location.Text);
            };
        }

        /// <summary>
        /// The chosen folder and file name, with the export's extension when the name lacks it.
        /// </summary>
        public string FileNamePath
        {
            get
            {
                string name = fileName.Text;
                // The extension check ignores case. For example, with "xml", "Form" becomes
                // "Form.xml" while "Form.XML" is left as it is.
                if (defaultExtension.Length > 0 && !name.EndsWith("." + defaultExtension, StringComparison.OrdinalIgnoreCase))
                {
                    name += "." + defaultExtension;
                }
                // If the file name is itself a rooted path, Path.Combine ignores the folder.
                return Path.Combine(location.Text, name);
            }
        }
    }
}
