/*
 * Builds display strings for the running assembly's version, reading the version again from the
 * executing assembly on every access. Both LongValue and ShortValue append VersionLabel.
 */
using System;
using System.Text;
using System.Reflection;

namespace TemplateTool
{
    public static class ApplicatonVersion
    {
		private static string VersionLabel
		{
			get
			{
				Version version = Assembly.GetExecutingAssembly().GetName().Version;
				if (version.Revision > 1) return InternationalisationText.Beta;
				return string.Empty;
			}
		}
       public static string LongValue
       {
          get
          {
             StringBuilder builder = new StringBuilder();
             Version version = Assembly.GetExecutingAssembly().GetName().Version;
             if (version.Build == 0)
             {
                builder.AppendFormat(InternationalisationText.Version + @".{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
             }
             else
             {
                builder.AppendFormat(InternationalisationText.Version + @".{2}", version.Major, version.Minor, version.Build);
             }
				// Add the beta label if the revision number is more than 1
				builder.Append(VersionLabel);
             return builder.ToString();
          }
       }

       public static string ShortValue
       {
          get
          {
             Version version = Assembly.GetExecutingAssembly().GetName().Version;
				return string.Format("{0}.{1} {2}", version.Major, version.Minor, VersionLabel);
          }
       }
    }
}
