using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace TemplateTool
{
	static class Program
	{
		/// <summary>
		/// The main window, reached by the windows that need the repository or an owner.
		/// </summary>
		public static TemplateDesigner templateDesigner;

		/// <summary>
		/// Files given on the command line, opened at start.
		/// </summary>
		public static List<string> CommandLineFiles = new List<string>();

		/// <summary>
		/// The culture given on the command line as /culture:name, or null.
		/// </summary>
		public static CultureInfo Culture;

		[STAThread]
		static void Main(string[] args)
		{
			foreach (string arg in args)
			{
				if (arg.StartsWith("/culture:", StringComparison.OrdinalIgnoreCase))
				{
					Culture = new CultureInfo(arg.Substring("/culture:".Length));
					Thread.CurrentThread.CurrentCulture = Culture;
					Thread.CurrentThread.CurrentUICulture = Culture;
				}
				else
				{
					CommandLineFiles.Add(arg);
				}
			}

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// As on Windows, an exception a window's handler leaves uncaught is shown and the
			// program goes on (Mono would end Application.Run); Abort (Quit on Windows) ends it.
			Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e)
			{
				if (new ThreadExceptionDialog(e.Exception).ShowDialog() == DialogResult.Abort)
				{
					Application.Exit();
				}
			};
			templateDesigner = new TemplateDesigner();
			Application.Run(templateDesigner);
		}
	}
}
