using System;
using System.IO;

namespace TalroTor.Common
{
	/// <summary>
	/// A program's data folder, company\product under the application data shared by all users
	/// or under the user's own; made when missing.
	/// </summary>
	public class CommonApplicationData
	{
		private readonly string path;

		public CommonApplicationData(string companyName, string productName, bool allUsers)
		{
			string root = Environment.GetFolderPath(allUsers
				? Environment.SpecialFolder.CommonApplicationData
				: Environment.SpecialFolder.ApplicationData);
			path = Path.Combine(Path.Combine(root, companyName), productName);
			Directory.CreateDirectory(path);
		}

		/// <summary>
		/// The folder's path.
		/// </summary>
		public override string ToString()
		{
			return path;
		}
	}
}
