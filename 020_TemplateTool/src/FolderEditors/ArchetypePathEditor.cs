/*
 * Folder picker for the archetype repository path. It opens the dialog at the configured path,
 * resolved to absolute, when that folder exists.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TemplateTool.FolderEditors
{
    public class ArchetypePathEditor : FolderPathEditor
    {
        protected override void InitializeDialog(FolderBrowserDialog folderBrowserDialog)
        {
            folderBrowserDialog.Description = InternationalisationText.SelectArchetypeRepositoryFolder;
            string absolutePath = Lanrafen.KnowledgeTools.Common.PathHelper.PathHelper.AbsolutePath(
                Properties.Settings.Default.ArchetypePath);
            // A missing or unresolvable folder falls back to starting the browse at the desktop.
            if (System.IO.Directory.Exists(absolutePath))
            {
                folderBrowserDialog.SelectedPath = absolutePath;
            }
            else
            {
                folderBrowserDialog.RootFolder = Environment.SpecialFolder.Desktop;
            }
        }
    }
}
