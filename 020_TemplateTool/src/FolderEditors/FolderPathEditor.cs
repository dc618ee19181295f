using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace TemplateTool.FolderEditors
{
	/// <summary>
	/// Property grid editor of a folder setting: a folder dialog that each setting's editor sets
	/// up; the chosen folder becomes the value, a cancelled dialog keeps the old one.
	/// </summary>
	public abstract class FolderPathEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
			{
				InitializeDialog(folderBrowserDialog);
				if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
				{
					return folderBrowserDialog.SelectedPath;
				}
			}
			return value;
		}

		protected abstract void InitializeDialog(FolderBrowserDialog folderBrowserDialog);
	}
}
