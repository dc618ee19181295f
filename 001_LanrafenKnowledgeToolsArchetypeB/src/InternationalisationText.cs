namespace Lanrafen.KnowledgeTools.ArchetypeBuilder
{
	/// <summary>
	/// Texts of this library's messages.
	/// </summary>
	internal static class InternationalisationText
	{
		internal const string UnableToOpenFile = "Unable to open the file '{0}'.";
	}
}
