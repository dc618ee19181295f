/*
 * Folder picker for the working archetype repository path. It opens the dialog at the configured
 * path, converted to an absolute path, when that folder exists.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Lanrafen.KnowledgeTools.Common.PathHelper;

namespace TemplateTool.FolderEditors
{
    public class WorkingArchetypePathEditor : FolderPathEditor
    {
        protected override void InitializeDialog(FolderBrowserDialog folderBrowserDialog)
        {
            folderBrowserDialog.Description = InternationalisationText.SelectWorkingArchetypeRepositoryFolder;
            string absolutePath = Lanrafen.KnowledgeTools.Common.PathHelper.PathHelper.AbsolutePath(
                Properties.Settings.Default.WorkingArchetypePath);
            // If the configured folder does not exist, browsing starts from the desktop instead.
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
