/*
 * Builds a term filter by reflection, so "Snomed" creates this namespace's SnomedTermFilter
 * through its parameterless constructor.
 */
using System;

namespace TalroTor.ComposEhr.WinControls
{
	internal class TermFilterFactory
	{
		public static TermFilterInterface MakeTermFilter(string terminologyName)
		{
			return (TermFilterInterface)Activator.CreateInstance(
				Type.GetType(typeof(TermFilterFactory).Namespace + "." + terminologyName + "TermFilter"));
		}
	}
}
