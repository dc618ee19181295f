using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;

namespace TemplateTool.ExplorerComponent
{
	/// <summary>
	/// Tree of the repository's archetypes or templates, in folders by the reference model class
	/// of the archetype (of the root archetype for templates): entries under "entry", data
	/// structures under "structure". A double click opens the item, a drag carries its id.
	/// </summary>
	public class Explorer : UserControl
	{
		public delegate void BeginDragHandler(object sender, EventArgs e);

		public event BeginDragHandler BeginDrag;
		public event OpenFileHandler OpenFile;

		public TreeView tvDirectory;
		public ContextMenuStrip contextMenuExplorer;

		private static readonly string[] entryClasses = { "observation", "evaluation", "instruction", "action", "admin_entry" };

		private TemplateRepository repository;
		private ViewScopeType viewScope;
		private ExplorerViewType viewType;

		public Explorer()
		{
			tvDirectory = new TreeView();
			contextMenuExplorer = new ContextMenuStrip();
			tvDirectory.Dock = DockStyle.Fill;
			tvDirectory.HideSelection = false;
			tvDirectory.ContextMenuStrip = contextMenuExplorer;
			tvDirectory.NodeMouseDoubleClick += tvDirectory_NodeMouseDoubleClick;
			tvDirectory.ItemDrag += tvDirectory_ItemDrag;
			Controls.Add(tvDirectory);
		}

		public TemplateRepository Repository
		{
			get { return repository; }
			set
			{
				repository = value;
				RefreshRepository();
			}
		}

		public ViewScopeType ViewScope
		{
			get { return viewScope; }
			set
			{
				viewScope = value;
				RefreshRepository();
			}
		}

		public ExplorerViewType ViewType
		{
			get { return viewType; }
			set
			{
				viewType = value;
				RefreshRepository();
			}
		}

		/// <summary>
		/// Where the mouse is, in the tree's coordinates, so that the node under it can be found.
		/// </summary>
		public new Point MousePosition
		{
			get { return tvDirectory.PointToClient(Control.MousePosition); }
		}

		/// <summary>
		/// Lists the repository again.
		/// </summary>
		public void RefreshRepository()
		{
			Fill(delegate { return true; }, viewType);
		}

		/// <summary>
		/// Lists the repository's items of the view type that the filter lets through, in the
		/// view's scope.
		/// </summary>
		protected void Fill(Predicate<IRepositoryResource> filter, ExplorerViewType itemType)
		{
			tvDirectory.BeginUpdate();
			tvDirectory.Nodes.Clear();
			if (repository != null)
			{
				List<Regex> all = new List<Regex> { new Regex(".*") };
				if (itemType == ExplorerViewType.Archetypes)
				{
					foreach (RepositoryArchetypeID id in repository.GetArchetypeListRegEx(all))
					{
						if (InScope(id.OpenEhrRepository) && filter(id))
						{
							RepositoryTreeNode node = new RepositoryTreeNode(id.ToString(), 0, 0, id.OpenEhrRepository);
							node.Name = id.Value;
							node.RepositoryId = id;
							node.ConceptText = id.ConceptText;
							node.ConceptDescription = id.ConceptDescription;
							Folder(id.RmEntity).Nodes.Add(node);
						}
					}
				}
				else
				{
					foreach (TemplateIdAtFileSystem template in repository.GetTemplateListRegEx(all))
					{
						RepositoryTemplateID id = template.TemplateID;
						if (filter(id))
						{
							RepositoryTreeNode node = new RepositoryTreeNode(template.Name, 1, 1, false);
							node.Name = template.Guid;
							node.RepositoryId = id;
							node.ConceptText = template.Name;
							Folder(template.RootArchetypeId.RmEntity).Nodes.Add(node);
						}
					}
				}
			}
			tvDirectory.Sort();
			tvDirectory.ExpandAll();
			tvDirectory.EndUpdate();
		}

		private bool InScope(bool openEhr)
		{
			return viewScope == ViewScopeType.All
				|| (viewScope == ViewScopeType.openEHR) == openEhr;
		}

		/// <summary>
		/// The folder node of a reference model class, made on first use.
		/// </summary>
		private TreeNode Folder(string rmEntity)
		{
			string name = rmEntity.ToLowerInvariant();
			TreeNodeCollection parent = tvDirectory.Nodes;
			if (Array.IndexOf(entryClasses, name) >= 0)
			{
				parent = FolderIn(parent, "entry").Nodes;
			}
			else if (name.StartsWith("item_"))
			{
				parent = FolderIn(parent, "structure").Nodes;
			}
			return FolderIn(parent, name);
		}

		private static TreeNode FolderIn(TreeNodeCollection nodes, string name)
		{
			TreeNode[] found = nodes.Find(name, false);
			if (found.Length > 0)
			{
				return found[0];
			}
			RepositoryTreeNode folder = new RepositoryTreeNode(name, 2, 2, false);
			folder.Name = name;
			nodes.Add(folder);
			return folder;
		}

		private void tvDirectory_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			RepositoryTreeNode node = e.Node as RepositoryTreeNode;
			if (node == null || node.RepositoryId == null || OpenFile == null)
			{
				return;
			}
			OpenFileEventArgs args = new OpenFileEventArgs();
			args.FileId = node.RepositoryId;
			args.FileTypeToOpen = node.RepositoryId is RepositoryTemplateID ? FileType.Template : FileType.Archetype;
			OpenFile(this, args);
		}

		private void tvDirectory_ItemDrag(object sender, ItemDragEventArgs e)
		{
			RepositoryTreeNode node = e.Item as RepositoryTreeNode;
			if (node == null || node.RepositoryId == null)
			{
				return;
			}
			if (BeginDrag != null)
			{
				BeginDrag(this, EventArgs.Empty);
			}
			tvDirectory.DoDragDrop(node.RepositoryId, DragDropEffects.Copy);
		}
	}
}
