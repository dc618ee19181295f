/*
 * Keeps a table from template path to annotation list, loaded from and exported back to reader
 * RESOURCE_ANNOTATIONS arrays. Editing calls reach a path's list through AnnotationsAtPath, which
 * creates the list on first use and drops any annotation whose value is null. GetAnnotations pads
 * that live list with unset default annotation names for the node's type, so those placeholders
 * vanish on the next access and are never exported. Move operations either rekey paths or hand the
 * annotations below a base path to an embedded template and flag them FromEmbedded so this table's
 * export leaves them out.
 */
namespace TemplateTool.Annotations
{
    using System.Collections.Generic;
    using System.Linq;

    using EhrReaders.Template;

    using TalroTor.Common.Extensions;

    using DesignByContract;

    public class ResourceAnnotations
    {
        /// <summary>
        /// Keyed by template path with the default case-sensitive string comparison; each value is
        /// the live list handed out to callers.
        /// </summary>
        private readonly Dictionary<string, AnnotationList> annotationsTable = new Dictionary<string, AnnotationList>();

        public ResourceAnnotations()
        {
        }

        public ResourceAnnotations(IEnumerable<RESOURCE_ANNOTATIONS> ehrReaderResourceAnnotations)
        {
            // A null sequence leaves the table empty.
            if (ehrReaderResourceAnnotations == null)
            {
                return;
            }

            foreach (var eraRa in ehrReaderResourceAnnotations)
            {
                var annotations = new AnnotationList();
                foreach (var item in eraRa.items)
                {
                    annotations.Add(new Annotation(item.key) { Value = item.Item });
                }

                // Add throws if two input entries carry the same path.
                annotationsTable.Add(eraRa.path, annotations);
            }
        }

        public RESOURCE_ANNOTATIONS[] GetEhrReaderResourceAnnotations()
        {
            // Annotations with an empty key, a null value or the FromEmbedded flag are skipped,
            // and a path left with no items is dropped, so a path holding only embedded
            // annotations produces no entry at all.
            var ehrReaderResourceAnnotations =
                annotationsTable.Select(
                    e =>
                    new
                        {
                            e,
                            items =
                        e.Value.Where(a => !(string.IsNullOrEmpty(a.Key) || a.Value == null || a.FromEmbedded)).Select(
                            a => new dictionaryAnyItem { key = a.Key, Item = a.Value }).ToList()
                        })
                                               .Where(a => a.items.Count > 0)
                                               .Select(
                                                   a =>
                                                   new RESOURCE_ANNOTATIONS
                                                       {
                                                           path = a.e.Key,
                                                           items = a.items.ToArray()
                                                       })
                                               .ToArray();
            return ehrReaderResourceAnnotations;
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so the placeholders added below stay in the
        /// table until the next AnnotationsAtPath call on this path strips them; a null ehrTypeName
        /// offers every default name.
        /// </summary>
        public AnnotationList GetAnnotations(string path, string ehrTypeName)
        {
            Check.Require(!string.IsNullOrEmpty(path), "path must not be null or empty.");

            var annotationsAtPath = AnnotationsAtPath(path);

            IEnumerable<AnnotationName> availableAnnotationNames;
            if (ehrTypeName != null)
            {
                ApplicableType ehrType;
                // Any name not listed, such as an element or data value type, falls through to
                // Element.
                switch (ehrTypeName)
                {
                    case "COMPOSITION":
                        ehrType = ApplicableType.Composition;
                        break;

                    case "SECTION":
                        ehrType = ApplicableType.Section;
                        break;

                    case "OBSERVATION":
                    case "EVALUATION":
                    case "INSTRUCTION":
                    case "ACTION":
                    case "ADMIN_ENTRY":
                        ehrType = ApplicableType.Entry;
                        break;

                    case "ITEM_TREE":
                    case "ITEM_TABLE":
                    case "ITEM_LIST":
                    case "ITEM_SINGLE":
                        ehrType = ApplicableType.ItemStructure;
                        break;

                    case "CLUSTER":
                        ehrType = ApplicableType.Cluster;
                        break;

                    default:
                        ehrType = ApplicableType.Element;
                        break;
                }

                // ApplicableTypes is a bit set, so a name is offered when it shares at least one
                // flag with ehrType and is not already set at the path.
                availableAnnotationNames =
                    new AnnotationSetsCache().Get().DefaultSet.Where(a => !((ehrType & a.ApplicableTypes) == 0))
                                             .Where(
                                                 n =>
                                                 annotationsAtPath.FirstOrDefault(a => a.Key == n.Name) == null);
            }
            else
            {
                availableAnnotationNames =
                    new AnnotationSetsCache().Get().DefaultSet.Where(
                        n => annotationsAtPath.FirstOrDefault(a => a.Key == n.Name) == null);
            }

            foreach (var annotationName in availableAnnotationNames)
            {
                // Placeholders carry no value; only their allowed values are projected to plain
                // strings.
                annotationsAtPath.Add(new Annotation(annotationName.Name)
                {
                    AllowedValues = annotationName.AllowedValues == null
                                        ? null
                                        : annotationName.AllowedValues
                                                        .CastAs<AllowedValue, string>(n => n.Value)
                });
            }

            return annotationsAtPath;
        }

        /// <summary>
        /// Removals are collected first because removing from the list while enumerating it would
        /// break the foreach.
        /// </summary>
        private AnnotationList AnnotationsAtPath(string path)
        {
            if (!annotationsTable.ContainsKey(path))
            {
                annotationsTable.Add(path, new AnnotationList());
            }

            var annotations = annotationsTable[path];

            // remove annotations that have no value...
            var deadClasses = new List<Annotation>();
            foreach (var annotation in annotations)
            {
                if (annotation.Value == null)
                {
                    deadClasses.Add(annotation);
                }
            }

            foreach (var deadClass in deadClasses)
            {
                annotations.Remove(deadClass);
            }

            return annotationsTable[path];
        }

        /// <summary>
        /// Only the exact path is removed; paths below it keep their annotations, and an absent
        /// path is a no-op.
        /// </summary>
        public void DeleteAnnotations(string path)
        {
            if (annotationsTable.ContainsKey(path))
            {
                annotationsTable.Remove(path);
            }
        }

        /// <summary>
        /// Overwrites the value of an existing key instead of adding a duplicate; passing a null
        /// value makes the entry disappear on the next access.
        /// </summary>
        public void AddAnnotation(string path, string key, string value)
        {
            var annotationsAtPath = AnnotationsAtPath(path);
            var annotation = annotationsAtPath.FirstOrDefault(a => a.Key == key);
            if (annotation != null)
            {
                annotation.Value = value;
            }
            else
            {
                annotationsAtPath.Add(new Annotation(key) { Value = value });
            }
        }

        /// <summary>
        /// Entries strictly below basePath are copied with basePath removed, e.g. "/a" and "/a/b"
        /// give "/b", exported into the template, and only then flagged FromEmbedded; flagging
        /// first would make the embedded export skip them all.
        /// </summary>
        public void MoveAnnotations(string basePath, TEMPLATE template)
        {
            var embeddedAnnotations = new ResourceAnnotations();

            foreach (var key in annotationsTable.Keys)
            {
                if (key.StartsWith(basePath) && key != basePath)
                {
                    var embeddedPath = key.Replace(basePath, "");
                    // The temporary table shares the same list objects, so the flagging below is
                    // seen through both.
                    embeddedAnnotations.annotationsTable.Add(embeddedPath, annotationsTable[key]);
                }
            }

            template.annotations = embeddedAnnotations.GetEhrReaderResourceAnnotations();

            foreach (var key in annotationsTable.Keys)
            {
                if (key.StartsWith(basePath) && key != basePath)
                {
                    foreach (var annotation in annotationsTable[key])
                    {
                        annotation.FromEmbedded = true;
                    }
                }
            }
        }

        /// <summary>
        /// Matches any key containing oldPath anywhere, not just as a prefix; with "/x" to "/y",
        /// "/x/z" becomes "/y/z".
        /// </summary>
        public void MoveAnnotations(string oldPath, string newPath)
        {
            // Keys are gathered first because changing a dictionary while enumerating its keys
            // throws.
            var keys = new List<string>();
            foreach (var key in annotationsTable.Keys)
            {
                if (key.Contains(oldPath))
                {
                    keys.Add(key);
                }
            }

            foreach (var key in keys)
            {
                var newKey = key.Replace(oldPath, newPath);
                var annotations = annotationsTable[key];
                annotationsTable.Remove(key);
                // Add throws if the new key already exists in the table.
                annotationsTable.Add(newKey, annotations);
            }
        }

        public void AddAnnotations(string basePath, IEnumerable<RESOURCE_ANNOTATIONS> ehrReaderResourceAnnotations, bool isEmbedded)
        {
            Check.Require(ehrReaderResourceAnnotations != null, "ehrResourceAnnotations must not be null.");

            foreach (var ehrRa in ehrReaderResourceAnnotations)
            {
                var annotations = new AnnotationList();
                foreach (var item in ehrRa.items)
                {
                    annotations.Add(new Annotation(item.key) { Value = item.Item, FromEmbedded = isEmbedded });
                }

                // Joins basePath and the incoming path as plain text, e.g. "/a" plus "/b" gives
                // "/a/b", the reverse of the stripping done when annotations are moved into an
                // embedded template.
                var key = string.Format("{0}{1}", basePath, ehrRa.path);
                if (annotationsTable.ContainsKey(key))
                {
                    // An existing list is replaced whole, not merged.
                    annotationsTable[key] = annotations;
                }
                else
                {
                    annotationsTable.Add(key, annotations);
                }
            }
        }

        /// <summary>
        /// True only when the node's path is non-empty, present in the table and has at least one
        /// annotation with a value, so placeholders from GetAnnotations never count.
        /// </summary>
        public bool HasAnnotation(TreeEhrNode currentNode)
        {
            var isDefined = false;
            var path = currentNode.TemplatePath;
            if (!string.IsNullOrEmpty(path))
            {
                if (annotationsTable.ContainsKey(path))
                {
                    var notNullAnnotation = annotationsTable[path].FirstOrDefault(a => a.Value != null);
                    isDefined = notNullAnnotation != null;
                }
            }

            return isDefined;
        }
    }
}
