using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TemplateTool.ExplorerComponent
{
	/// <summary>
	/// Search box of the repository window's toolbar: the field to search in, the text, and a
	/// button that closes the search. Each change of the text starts a search.
	/// </summary>
	public class TBSearch : UserControl
	{
		public event EventHandler SearchStarted;
		public event EventHandler SearchClosed;

		private readonly ComboBox searchTypeComboBox = new ComboBox();
		private readonly TextBox searchTextBox = new TextBox();
		private readonly Button closeButton = new Button();

		public TBSearch()
		{
			searchTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			searchTypeComboBox.Width = 110;
			searchTypeComboBox.Dock = DockStyle.Left;
			closeButton.Text = "x";
			closeButton.Width = 22;
			closeButton.Dock = DockStyle.Right;
			searchTextBox.Dock = DockStyle.Fill;
			Controls.Add(searchTextBox);
			Controls.Add(closeButton);
			Controls.Add(searchTypeComboBox);
			Height = searchTextBox.PreferredHeight;
			Width = 260;
			MinimumSize = Size;

			searchTextBox.TextChanged += delegate
			{
				if (searchTextBox.Text.Length == 0)
				{
					OnSearchClosed();
				}
				else if (SearchStarted != null)
				{
					SearchStarted(this, EventArgs.Empty);
				}
			};
			closeButton.Click += delegate { searchTextBox.Text = string.Empty; };
		}

		/// <summary>
		/// The fields offered; the first is chosen.
		/// </summary>
		public List<string> SearchTypes
		{
			set
			{
				searchTypeComboBox.Items.Clear();
				searchTypeComboBox.Items.AddRange(value.ToArray());
				searchTypeComboBox.SelectedIndex = value.Count > 0 ? 0 : -1;
			}
		}

		public string SearchType
		{
			get { return (string)searchTypeComboBox.SelectedItem; }
		}

		public string SearchString
		{
			get { return searchTextBox.Text; }
		}

		private void OnSearchClosed()
		{
			if (SearchClosed != null)
			{
				SearchClosed(this, EventArgs.Empty);
			}
		}
	}
}
