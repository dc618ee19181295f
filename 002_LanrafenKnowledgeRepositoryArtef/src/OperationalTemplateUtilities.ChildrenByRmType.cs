using System;
using System.Collections.Generic;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
	public partial class OperationalTemplateUtilities
	{
		/// <summary>
		/// Looks for the first child of type T whose RM type name equals targetTypeName, ignoring
		/// case as ChildWithRmTypeName does; null when none matches.
		/// </summary>
		public static T ChildWithRmTypeAndName<T>(List<C_OBJECT> childList, string targetTypeName)
				where T : C_OBJECT
		{
			foreach (C_OBJECT child in childList)
			{
				T typedChild = child as T;
				if (typedChild != null && targetTypeName.Equals(typedChild.rm_type_name, StringComparison.InvariantCultureIgnoreCase))
					return typedChild;
			}
			return null;
		}

		/// <summary>
		/// Looks for the first child of type T; null when none is.
		/// </summary>
		public static T ChildWithRmType<T>(List<C_OBJECT> childList)
				where T : C_OBJECT
		{
			foreach (C_OBJECT child in childList)
			{
				T typedChild = child as T;
				if (typedChild != null)
					return typedChild;
			}
			return null;
		}
	}
}
