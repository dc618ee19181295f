/*
 * A Windows Forms tree node that carries repository data beside its text and icons: a flag set at
 * construction, a concept text and description, and a repository resource reference. Each property
 * is a plain get/set over its field, so nothing is checked or derived.
 */
using System.Windows.Forms;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;

namespace TemplateTool.ExplorerComponent
{
    public class RepositoryTreeNode : TreeNode
    {
        private bool openEhrRepository;

        public bool OpenEhrRepository
        {
            get { return openEhrRepository; }
            set { openEhrRepository = value; }
        }

        private string conceptText;

        public string ConceptText
        {
            get { return conceptText; }
            set { conceptText = value; }
        }

        private string conceptDescription;

        public string ConceptDescription
        {
            get { return conceptDescription; }
            set { conceptDescription = value; }
        }

        /// <summary>
        /// Unique identifier of the resource
        /// </summary>
        private IRepositoryResource repositoryId;

        public IRepositoryResource RepositoryId
        {
            get { return repositoryId; }
            set { repositoryId = value; }
        }


        /// <summary>
        /// Text and both image indexes pass to TreeNode unchanged; the concept fields and
        /// RepositoryId stay null until set.
        /// </summary>
        public RepositoryTreeNode(string Text, int ImageIndex, int SelectedImageIndex, bool openEhr)
            : base(Text, ImageIndex, SelectedImageIndex)
        {
            this.openEhrRepository = openEhr;
        }

    }
}
