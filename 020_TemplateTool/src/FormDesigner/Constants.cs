/*
 * Groups form designer constants: the login progress values passed through ReportProgress, and the
 * five column names that EhrDataTable creates in a fixed order.
 */
namespace TemplateTool.FormDesigner
{
	/// <summary>
	/// Summary description for Constants.
	/// </summary>
	public class Constants
	{
		public Constants()
		{
		}
		public class LogInProgress
		{
			public const int loggedIn = 100;
			public const int loggedOut = 0;
		}

		public class DataGridViewColumns
		{
			public const string uid = "UID";
			public const string date = "Date";
			public const string report = "Composition";
			public const string author = "Author";
			public const string templateId = "Template";
		}
	}
}
