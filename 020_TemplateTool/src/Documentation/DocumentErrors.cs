/*
 * Collects error messages in one static list shared by every caller, which keeps them until
 * GetAndClearErrors empties it.
 */
namespace TemplateTool.Documentation
{
    using System.Collections.Generic;

    internal static class DocumentErrors
    {

        private static List<string> errors = new List<string>();

        public static void AddError(string errorMessage)
        {
            errors.Add(errorMessage);
        }

        public static string GetErrors()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            foreach (string error in errors)
            {
                // Each entry gets an ERROR: prefix and an extra line break on top of AppendLine's
                // own, and the list is kept.
                sb.AppendLine(string.Format("ERROR: {0}\r\n", error));
            }

            return sb.ToString();
        }

        public static string GetAndClearErrors()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            foreach (string error in errors)
            {
                // Joins the messages one per line with no prefix, and then clears the list.
                sb.AppendLine(error);
            }

            errors.Clear();

            return sb.ToString();
        }

        public static bool ErrorsExist()
        {
            return errors.Count > 0;
        }

    }
}
