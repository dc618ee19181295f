using System;
using System.IO;

namespace Lanrafen.KnowledgeTools.Common.Utils
{
	/// <summary>
	/// Special folders by their CSIDL name.
	/// </summary>
	public enum CSIDL
	{
		COMMON_DOCUMENTS
	}

	/// <summary>
	/// Paths of the user's and the machine's special folders.
	/// </summary>
	public static class CsidlPathUtil
	{
		public static string GetCsidlPath(CSIDL csidl)
		{
			switch (csidl)
			{
				case CSIDL.COMMON_DOCUMENTS:
					return Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
			}
			throw new ArgumentOutOfRangeException("csidl");
		}

		/// <summary>
		/// The program's folder under the user's application data, created when missing.
		/// </summary>
		public static string GetAppDataPath(string companyName, string productName)
		{
			string path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), companyName), productName);
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
