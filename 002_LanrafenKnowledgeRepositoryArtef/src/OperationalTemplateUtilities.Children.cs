using System;
using System.Collections.Generic;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
	public partial class OperationalTemplateUtilities
	{
		/// <summary>
		/// The first child of the given kind whose RM type is the given one, ignoring case; null
		/// when there is none.
		/// </summary>
		public static T ChildWithRmTypeAndName<T>(List<C_OBJECT> childList, string targetTypeName)
				where T : C_OBJECT
		{
			foreach (C_OBJECT child in childList)
			{
				T typedChild = child as T;
				if (typedChild != null && typedChild.rm_type_name != null
				    && typedChild.rm_type_name.Equals(targetTypeName, StringComparison.InvariantCultureIgnoreCase))
				{
					return typedChild;
				}
			}
			return null;
		}

		/// <summary>
		/// The first child of the given kind; null when there is none.
		/// </summary>
		public static T ChildWithRmType<T>(List<C_OBJECT> childList) where T : C_OBJECT
		{
			foreach (C_OBJECT child in childList)
			{
				T typedChild = child as T;
				if (typedChild != null)
				{
					return typedChild;
				}
			}
			return null;
		}
	}
}
