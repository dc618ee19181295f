using System.Collections.Generic;

namespace EhrClasses
{
	/// <summary>Where the objects of an archetype stand in a structure.</summary>
	public class ArchetypeIndex
	{
		private readonly EHR_OBJECT _root;

		public ArchetypeIndex(EHR_OBJECT a_root)
		{
			_root = a_root;
		}

		/// <summary>The paths of the objects in use that are roots of the archetype.</summary>
		public string[] PathsForArchetypeId(string a_archetypeId)
		{
			List<string> paths = new List<string>();
			Collect(_root, a_archetypeId, paths);
			return paths.ToArray();
		}

		private static void Collect(EHR_OBJECT a_object, string a_archetypeId, List<string> a_paths)
		{
			foreach (EHR_OBJECT child in a_object.ContainedObjects())
			{
				if (child == null || child.Status == EHR_OBJECT.ObjectStatus.Prototype || child.Status == EHR_OBJECT.ObjectStatus.Deleted)
					continue;
				if (child.IsArchetyped && child.ArchetypeID.Value == a_archetypeId)
					a_paths.Add(child.Path);
				Collect(child, a_archetypeId, a_paths);
			}
		}
	}
}
