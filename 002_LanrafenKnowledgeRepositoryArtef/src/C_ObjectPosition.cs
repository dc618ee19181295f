/*
 * Records an attribute and the index of one of its children, so that child slot can later be
 * overwritten in place, as is done for pending internal references.
 */
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
	public class C_ObjectPosition
	{
		private C_ATTRIBUTE parent;
		private int indexInParent;
		public C_ObjectPosition(C_ATTRIBUTE parent, int index)
		{
			this.parent = parent;
			this.indexInParent = index;
		}

		public C_ATTRIBUTE Parent
		{
			get
			{
				return parent;
			}
		}

		public int IndexInParent
		{
			get
			{
				return indexInParent;
			}
			set
			{
				indexInParent = value;
			}
		}
	}
}
