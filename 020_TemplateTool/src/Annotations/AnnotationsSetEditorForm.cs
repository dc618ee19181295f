using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TemplateTool.Annotations
{
	/// <summary>
	/// Edits the annotation sets: each set's name and whether it is a default one, and the
	/// annotation names of the set chosen.
	/// </summary>
	public class AnnotationsSetEditorForm : Form
	{
		private readonly AnnotationSets sets;

		public AnnotationsSetEditorForm(AnnotationSets sets)
		{
			this.sets = sets;
			Text = FindResource.GetString("Annotations");
			Width = 560;
			Height = 420;

			DataGridView setGrid = new DataGridView();
			setGrid.Dock = DockStyle.Top;
			setGrid.Height = 160;
			// rows are added with the buttons below: the grid's own new row fails on a bound list under Mono
			setGrid.AllowUserToAddRows = false;
			setGrid.DataSource = sets;

			DataGridView nameGrid = new DataGridView();
			nameGrid.Dock = DockStyle.Fill;
			nameGrid.AllowUserToAddRows = false;
			setGrid.SelectionChanged += delegate
			{
				AnnotationSet set = setGrid.CurrentRow == null ? null : setGrid.CurrentRow.DataBoundItem as AnnotationSet;
				nameGrid.DataSource = set == null ? null : set.AnnotationNames;
			};

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 34;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			Button addSet = new Button { Text = FindResource.GetString("Add") };
			addSet.Click += delegate { sets.AddNew(); };
			Button addName = new Button { Text = FindResource.GetString("Add") + " " + FindResource.GetString("Name") };
			addName.Click += delegate
			{
				AnnotationSet set = setGrid.CurrentRow == null ? null : setGrid.CurrentRow.DataBoundItem as AnnotationSet;
				if (set != null)
				{
					set.AnnotationNames.Add(new AnnotationName { Name = "" });
				}
			};
			buttons.Controls.Add(ok);
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(addSet);
			buttons.Controls.Add(addName);
			AcceptButton = ok;
			CancelButton = cancel;

			Controls.Add(nameGrid);
			Controls.Add(setGrid);
			Controls.Add(buttons);
		}

		/// <summary>
		/// The default sets, whose annotations every node offers.
		/// </summary>
		public IEnumerable<AnnotationSet> AnnotationSets
		{
			get { return sets.Where(s => s.IsDefault); }
		}
	}
}
