/*
 * Helpers for the HTML documentation output. GetTerminologyCode looks up a bound terminology code
 * with a fallback, and GetHtmlImageForIndex turns an integer index into an img tag that points
 * into the configured image folder. GetDictionaryValue searches template dictionary items for a
 * key, and the two path methods return an empty string.
 */
using System.Collections.Generic;
using System.Text;
using EhrReaders;

namespace TemplateTool.Documentation
{
	internal class TextProcessing
	{
		internal static string PathToArchetypeHTML()
		{
			return "";
		}

		internal static string PathToTemplateHTML()
		{
			return "";
		}

		/// <summary>
		/// Lookup runs in two steps, first the archetype and then the node id within its bindings.
		/// If either is missing, defaultValue comes back, so unknown archetypes or nodes never
		/// throw here.
		/// </summary>
		internal static string GetTerminologyCode(string containingArchetype, string nodeId, Dictionary<string, Bindings> termBindings, string defaultValue)
		{
			if (termBindings.ContainsKey(containingArchetype))
			{
				Bindings bindings = termBindings[containingArchetype];
				if (bindings.HasBinding(nodeId))
				{
					return bindings.TerminologyPhraseForCode(nodeId).Code;
				}
			}
			return defaultValue;
		}

		/// <summary>
		/// Builds a tag of the form &lt;img src="{absolute path}\{file}" width="n" height="n"
		/// align="middle"&gt;. For example, index 2 with imageSize 16 gives ...\Cluster.png"
		/// width="16" height="16" align="middle"&gt;.
		/// </summary>
		internal static string GetHtmlImageForIndex(int index, int imageSize, bool UseAbsoluteImagePath)
		{
			// Indices 16 and 22 return an empty string before the settings path is even resolved.
			if (index == 16 | index == 22)
			{
				return "";
			}

			string imagesPath = Lanrafen.KnowledgeTools.Common.PathHelper.PathHelper.AbsoluteUri(TemplateTool.Properties.Settings.Default.HtmlImagesPath);
			// A backslash is appended here, so each file name below is joined to the folder with a
			// backslash.
			StringBuilder html = new StringBuilder(string.Format("<img src=\"{0}\\", imagesPath));

			switch (index)
			{
				case 0:
					html.Append("any.gif");
					break;
				case 1:
					html.Append("Choice.png");
					break;
				case 2:
					html.Append("Cluster.png");
					break;
				case 26:
					html.Append("context.png");
					break;
				case 23:
					html.Append("history.png");
					break;
				case 14:
					html.Append("PointInTime.png");
					break;
				case 15:
					html.Append("Interval_Event.png");
					break;
				case 25:
					html.Append("activity.png");
					break;
				case 7:
					html.Append("multimedia.png");
					break;
				case 11:
					html.Append("text.gif");
					break;
				case 12:
					html.Append("truefalse.gif");
					break;
				case 8:
					html.Append("ordinal.gif");
					break;
				case 3:
					html.Append("count.gif");
					break;
				case 5:
					html.Append("duration.png");
					break;
				case 4:
					html.Append("datetime.gif");
					break;
				case 6:
					html.Append("interval.png");
					break;
				case 9:
					html.Append("quantity.gif");
					break;
				case 10:
					html.Append("ratio.png");
					break;
				case 13:
					html.Append("uri.png");
					break;
				case 24:
					html.Append("composition.png");
					break;
				case 21:
					html.Append("section.gif");
					break;
				case 20:
					html.Append("observation.png");
					break;
				case 18:
					html.Append("evaluation.png");
					break;
				case 17:
					html.Append("action.png");
					break;
				case 19:
					html.Append("instruction.png");
					break;
				case 83:
					html.Append("timing.png");
					break;
				// Any unlisted index returns an empty string, and the partly built tag is dropped.
				default:
					return "";
			}

			html.AppendFormat("\" width=\"{0}\" height=\"{0}\" align=\"middle\">", imageSize);
			return html.ToString();
		}

		/// <summary>
		/// Uses string == and returns the first match, so with duplicate keys the earliest item
		/// wins. If no key matches, the result is an empty string, and a null array makes the
		/// foreach throw.
		/// </summary>
		internal static string GetDictionaryValue(EhrReaders.Template.dictionaryItem[] dictionaryitems, string aKey)
		{
			foreach (EhrReaders.Template.dictionaryItem item in dictionaryitems)
			{
				if (item.key == aKey)
				{
					return item.value;
				}
			}
			return "";
		}
	}
}
