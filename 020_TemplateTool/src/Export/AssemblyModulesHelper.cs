/*
 * Lists and filters one assembly's manifest resource names, which the constructor captures once.
 * GetXslResources passes a pattern through GetFiles and names each match with
 * GetFriendlyResourceName. It then records the resulting XslTransformInfo list in a
 * caller-supplied dictionary keyed by that pattern.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.IO;
using DesignByContract;

namespace TemplateTool.Export
{
	/// <summary>
	/// Helps with the listing of all modules in an assembly
	/// </summary>
	public class AssemblyModulesHelper
	{
		Assembly currentAssembly;
		List<string> allResourceNames;

		public AssemblyModulesHelper(Assembly assembly)
		{
			currentAssembly = assembly;
			allResourceNames = new List<string>(assembly.GetManifestResourceNames());
			
		}

		public List<string> GetFiles(string pattern)
		{
			return GetFiles(pattern, PatternType.FileFilter);
		}

		public List<string> GetFiles(string pattern, PatternType patternType)
		{
            Check.Require( pattern != null, "Pattern must not be null." );

			// An empty pattern returns the helper's own list rather than a copy, so any change to
			// it alters later results.
			if (pattern == string.Empty)
				return allResourceNames;

			List<string> returnResources = new List<string>();

			try
			{
				if (patternType == PatternType.FileFilter)
				{
					// A file filter is rewritten as a regular expression, for example "*.xsl"
					// becomes ".*\.xsl". The regex is unanchored, so it can match anywhere in a
					// name. If the pattern is invalid, the exception is swallowed and the list
					// stays empty.
					pattern = pattern.Replace(".", "\\.").Replace("*", ".*");
				}

				Regex regex = new Regex(pattern);
				foreach (string resource in allResourceNames)
				{
					Match m = regex.Match(resource);
					if (m.Success)
						returnResources.Add(resource);
				}
			}
			catch (Exception e)
			{
				string message = e.Message;
			}

			return returnResources;
		}

		public List<XslTransformInfo> GetXslResources(string resourceFilePattern, Dictionary<string, List<XslTransformInfo>> resourceNameDictionary)
		{
            Check.Require( resourceFilePattern != null );
            // Each pattern may be registered only once. Dictionary.Add would also throw on a
            // repeated key.
            Check.Require( !resourceNameDictionary.ContainsKey( resourceFilePattern ) );

			List<string> xslResources = GetFiles(resourceFilePattern);
			List<XslTransformInfo> xslTranformsInfo = new List<XslTransformInfo>();

			foreach (string resource in xslResources)
			{
				string friendlyName = GetFriendlyResourceName(resource);
				xslTranformsInfo.Add(
					new XslTransformInfo(resource, friendlyName, false)
				);
			}

			resourceNameDictionary.Add(resourceFilePattern, xslTranformsInfo);

			return xslTranformsInfo;
		}

		public static string GetFriendlyResourceName(string fullResourceName)
		{
			bool isFile = true;
			try
			{
				isFile = Path.IsPathRooted(fullResourceName) && System.IO.File.Exists(fullResourceName);
			}
			catch (ArgumentException)
			{ isFile = false; }

			if (isFile)
				return "File: " + fullResourceName;

			// Drops the final extension, then keeps the text after the last remaining dot, so
			// "A.B.Html.xsl" gives "Html.xsl". A name containing no dot makes Substring throw.
			string noTypeExtensionName = fullResourceName.Substring(0, fullResourceName.LastIndexOf('.'));
			int pos = noTypeExtensionName.LastIndexOf('.') + 1;

			if (fullResourceName.Length < pos + 2) return fullResourceName;

			return fullResourceName.Substring(pos);
		}
	}
}
