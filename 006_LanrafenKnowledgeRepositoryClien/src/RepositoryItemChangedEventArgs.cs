/*
 * Payload for RepositoryItemChanged that pairs the affected item's metadata with whether it was
 * removed, created or modified; both values are set once in the constructor and exposed read-only.
 */
using System;
namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// Summary description for RepositoryItemChangedEventArgs.
	/// </summary>
	public class RepositoryItemChangedEventArgs : EventArgs
	{
		// fields
		RepositoryItemMetaData changedItem;
		ChangeReasons reason;
		
		// ctor
		public RepositoryItemChangedEventArgs(RepositoryItemMetaData changedItem,ChangeReasons reason)
		{
			this.changedItem=changedItem;
			this.reason=reason;
		}
		// props
		public RepositoryItemMetaData ChangedItem{get{return changedItem;}}
		public ChangeReasons Reason{get{return reason;}}
	} 
}
