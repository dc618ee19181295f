/*
 * Folder picker for the template repository path. It opens the dialog at the configured path,
 * resolved to absolute, when that folder exists.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TemplateTool.FolderEditors
{
    public class TemplatePathEditor : FolderPathEditor
    {
        protected override void InitializeDialog(FolderBrowserDialog folderBrowserDialog)
        {
            folderBrowserDialog.Description = InternationalisationText.SelectTemplateRepositoryFolder;
            string absolutePath = Lanrafen.KnowledgeTools.Common.PathHelper.PathHelper.AbsolutePath(
                Properties.Settings.Default.TemplatePath);
            // A missing configured folder falls back to starting the browse at the desktop.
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
