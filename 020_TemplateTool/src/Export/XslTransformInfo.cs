///Object encapsulates XSLT transform information. 
///Used by editors to select XSLT transforms to export files

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using DesignByContract;
using Lanrafen.KnowledgeRepository.ArtefactBuilders;

namespace TemplateTool.Export
{
    /// <summary>
    /// Encapsulates XSLT transform information.
    /// </summary>
    [Serializable]
    public class XslTransformInfo
    {
        private string xslTransformName;
        private string xslTransformDisplayName;
        private bool isFile;

        /// <summary>
        /// For the settings, which store the transform as XML.
        /// </summary>
        public XslTransformInfo()
        {
        }

        /// <summary>
        /// Constructor for XslTransformInfo
        /// </summary>
        /// <param name="xslTransformName">XSLT transform name</param>
        /// <param name="xslTransformDisplayName">XSLT display string.</param>
        /// <param name="isFile">XSLT is file (or embedded)?</param>
        public XslTransformInfo(string xslTransformName, string xslTransformDisplayName, bool isFile)
        {
            // No validation here; the set and initialise helpers check file existence when the
            // value is assigned to settings.
            this.xslTransformName = xslTransformName;
            this.xslTransformDisplayName = xslTransformDisplayName;
            this.isFile = isFile;
        }

        /// <summary>
        /// Gets Xslt Transform Name, which may be a filename
        /// or the name of an assembly containing the XSLT as 
        /// an embedded resource.
        /// </summary>
        public string XslTransformName
        {
            get { return this.xslTransformName; }
            set { this.xslTransformName = value; }
        }

        /// <summary>
        /// Gets xslt Transform Display name, the
        /// string which is displayed in TemplateDesigner 
        /// in the export settings.
        /// </summary>
        public string XslTransformDisplayName
        {
            get { return this.xslTransformDisplayName; }
            set { this.xslTransformDisplayName = value; }
        }

        /// <summary>
        /// Gets whether the Xslt transform is a file or
        /// an embedded assembly.
        /// </summary>
        public bool IsFile
        {
            get { return this.isFile; }
            set { this.isFile = value; }
        }

        /// <summary>
        /// string version of XmlTransformInfo uses the
        /// DisplayName, so that it can be bound to combobox.
        /// </summary>
        /// <returns>Display name string.</returns>
        public override string ToString()
        {
            // Combo boxes display objects through ToString, so this must stay the display name
            // rather than the transform name.
            return xslTransformDisplayName;
        }

        /// <summary>
        /// Gets the list of XSL resources matching
        /// supplied search pattern.
        /// </summary>
        /// <param name="resourceFilePattern">Search pattern.</param>
        /// <returns>List of XSL resources matching search pattern.</returns>
        public static List<XslTransformInfo> GetXslResources(
            string resourceFilePattern)
        {
            // Null would fail as a dictionary key, so it is rejected before the cache lookup.
            Check.Require(resourceFilePattern != null, "ResourceFilePattern should not be null.");

            //First look in the cache.
            List<XslTransformInfo> transforms;
            // The cached list is returned as is; callers share the same instance and must not
            // modify it.
            if (ResourceNamesDictionary.TryGetValue(resourceFilePattern, out transforms))
            {
                return transforms;
            }

            //Not found in cache, so build and add to list.
            Assembly asm = Assembly.GetAssembly(typeof(TemplateArtefactBuilder));
            // The helper is passed the cache dictionary, so it stores the built list under the
            // pattern for later calls.
            AssemblyModulesHelper helper = new AssemblyModulesHelper(asm);
            return helper.GetXslResources(resourceFilePattern, ResourceNamesDictionary);
        }

        /// <summary>
        /// Helper method used by XmlExportSettings to initialise values of
        /// XslSchema information.
        /// </summary>
        /// <param name="localXsltInfo">Local xml transform infor</param>
        /// <param name="setttingsXsltInfo">Xml transform info in the settings file.</param>
        /// <param name="pattern">Pattern to use to match resources.</param>
        /// <returns>True if local transform info has changed, 
        /// meaning the settings file needs updating.</returns>
        public static bool InitialiseXslTransformProperty(ref XslTransformInfo localXsltInfo,
            XslTransformInfo setttingsXsltInfo,
            string pattern)
        {
            //If local value is null, then use the settings file value.
            if (localXsltInfo == null && setttingsXsltInfo != null)
            {
                // The settings instance is shared by reference, not copied.
                localXsltInfo = setttingsXsltInfo;
            }

            //If local value is empty, or file doesn't exist,
            //then initialise it from the matching resources.
            if (localXsltInfo == null || (localXsltInfo.IsFile && !File.Exists(localXsltInfo.XslTransformName)))
            {
                // Reached when there is no usable value; an empty result leaves localXsltInfo null
                // while still returning true.
                List<XslTransformInfo> transforms = GetXslResources(pattern);
                localXsltInfo = null;

                //Search for a default transform, otherwise just use the first one.
                foreach (XslTransformInfo t in transforms)
                {
                    // Matches any name containing "default", case-sensitively; the first match in
                    // list order wins.
                    if (t.xslTransformName.Contains("default"))
                    {
                        localXsltInfo = t;
                        break;
                    }
                }
                // If no name contains "default", the first resource is used, e.g. a list of three
                // with no default gives transforms[0].
                if (localXsltInfo == null && transforms.Count > 0)
                {
                    localXsltInfo = transforms[0];
                }

                // True even if nothing was found, so the caller writes the possibly null value
                // back to settings and saves.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Helper method used by XmlExportSettings. During set,
        /// this method only copies settings, if the XslTransform is not
        /// a file, or, if it is a file, that the file exists. This
        /// prevents TemplateDesigner from choking if someone accidentally
        /// over-types the XslTransform setting to something wrong.
        /// </summary>
        /// <param name="localXsltInfo">Local transform info (pass by ref).</param>
        /// <param name="setValue">Transform info to set locally</param>
        public static void SetXslTransformProperty(ref XslTransformInfo localXsltInfo,
            XslTransformInfo setValue)
        {
            //Only accept an embedded transform or an existing file
            if (!setValue.IsFile || File.Exists(setValue.XslTransformName))
            {
                // Embedded resources are accepted without checking; files only if they exist at
                // set time.
                localXsltInfo = setValue;
            }
        }

        /// <summary>
        /// Dictionary of matching resources by search pattern
        /// </summary>
        private static Dictionary<string, List<XslTransformInfo>> ResourceNamesDictionary =
            new Dictionary<string, List<XslTransformInfo>>();
    }
}
