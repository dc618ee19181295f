namespace OpenEhr.V1.Its.Xml
{

	using System.IO;
	using System.Security.Cryptography;
	using System.Text;
	using System.Xml;
	using OpenEhr.V1.Its.Xml.AM;

	/// <summary>
	/// The canonical form of an archetype and its digest, by which a repository tells whether an
	/// archetype has changed.
	/// </summary>
	public static class ArchetypeModelBuilder
	{
		private static readonly System.Xml.Serialization.XmlSerializer archetypeSerializer =
			new System.Xml.Serialization.XmlSerializer(typeof(ARCHETYPE));

		/// <summary>
		/// A copy of the archetype without its description: authors, purpose and other details (the
		/// recorded digest among them) leave what the archetype constrains as it is.
		/// </summary>
		public static ARCHETYPE CanonicalArchetype(ARCHETYPE archetype)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				archetypeSerializer.Serialize(stream, archetype);
				stream.Position = 0;
				ARCHETYPE canonical = (ARCHETYPE)archetypeSerializer.Deserialize(stream);
				canonical.description = null;
				return canonical;
			}
		}

		/// <summary>
		/// The MD5 digest of the archetype's XML form (UTF-8, not indented), in upper-case hex.
		/// </summary>
		public static string ArchetypeDigest(ARCHETYPE archetype)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UTF8Encoding(false);
			using (MemoryStream stream = new MemoryStream())
			{
				using (XmlWriter writer = XmlWriter.Create(stream, settings))
				{
					archetypeSerializer.Serialize(writer, archetype);
				}
				using (MD5 md5 = MD5.Create())
				{
					StringBuilder digest = new StringBuilder();
					foreach (byte b in md5.ComputeHash(stream.ToArray()))
						digest.Append(b.ToString("X2"));
					return digest.ToString();
				}
			}
		}
	}
}
