using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DesignByContract;
using TalroTor.OpenEhrV1.Paths;

namespace TalroTor.OpenEhrV1
{
    /// <summary>
    /// An openEHR path such as /content[openEHR-EHR-OBSERVATION.bp.v1]/data[at0001]/events[at0006],
    /// parsed into its steps, with a cursor on one step. "/" and "" are the path of the root and
    /// have no steps.
    /// </summary>
    public class Path
    {
        private static readonly PathPattern pathPattern = new PathPattern();
        private static readonly PathPartPattern pathPartPattern = new PathPartPattern();

        private readonly string value;
        private readonly System.Collections.Generic.List<PathStep> steps = new System.Collections.Generic.List<PathStep>();
        private int current;

        public Path(string path)
        {
            Check.Require(path != null, "path must not be null");

            this.value = path;
            if (path == "/" || path.Length == 0)
                return;
            if (!pathPattern.IsMatch(path))
                throw new ArgumentException("invalid path: " + path);

            // Each step is matched where the one before it ended, so the steps cover the path
            // from end to end.
            int position = 0;
            PathStep preceding = null;
            while (position < path.Length)
            {
                Match match = pathPartPattern.Match(path, position);
                if (!match.Success || match.Index != position || match.Length == 0)
                    throw new ArgumentException("invalid path: " + path);
                preceding = new PathStep(match, preceding);
                steps.Add(preceding);
                position += match.Length;
            }
        }

        /// <summary>
        /// The step under the cursor; null for the root path.
        /// </summary>
        public PathStep Current
        {
            get { return steps.Count == 0 ? null : steps[current]; }
        }

        public string CurrentAttribute
        {
            get { return Current == null ? null : Current.Attribute; }
        }

        /// <summary>
        /// True when the current step names its node by archetype id or node id.
        /// </summary>
        public bool IsCurrentIdentified
        {
            get { return Current != null && Current.IsIdentified; }
        }

        public bool NextStep()
        {
            if (current + 1 >= steps.Count)
                return false;
            current++;
            return true;
        }

        public bool PrecedingStep()
        {
            if (current == 0)
                return false;
            current--;
            return true;
        }

        public void MoveLast()
        {
            if (steps.Count > 0)
                current = steps.Count - 1;
        }

        /// <summary>
        /// The item the whole path leads to from root, attribute by attribute, whatever kind of
        /// object root is; null when there is none.
        /// </summary>
        public object ItemAtPath(object root)
        {
            IList items = ItemsAtPath(root);
            return items.Count == 0 ? null : items[0];
        }

        internal IList ItemsAtPath(object root)
        {
            Check.Require(root != null, "root must not be null");

            IList items = new ArrayList();
            items.Add(root);
            foreach (PathStep step in steps)
            {
                IList next = new ArrayList();
                foreach (object item in items)
                    foreach (object child in StepItems(item, step))
                        next.Add(child);
                items = next;
            }
            return items;
        }

        /// <summary>
        /// The values of the step's attribute of obj (each item where it holds a list) that meet
        /// the step's predicate. A Pathable value found so gets obj as its parent.
        /// </summary>
        internal static IList StepItems(object obj, PathStep step)
        {
            IList result = new ArrayList();
            object value = RmType.AttributeValue(obj, step.Attribute);
            if (value == null)
                return result;
            IList candidates;
            if (value is IEnumerable && !(value is string))
            {
                candidates = new ArrayList();
                foreach (object item in (IEnumerable)value)
                    candidates.Add(item);
            }
            else
            {
                candidates = new ArrayList();
                candidates.Add(value);
            }
            for (int i = 0; i < candidates.Count; i++)
            {
                object candidate = candidates[i];
                if (candidate == null || !step.Matches(candidate, i + 1))
                    continue;
                Common.Archetyped.Pathable pathable = candidate as Common.Archetyped.Pathable;
                Common.Archetyped.Pathable parent = obj as Common.Archetyped.Pathable;
                if (pathable != null && parent != null)
                    pathable.Parent = parent;
                result.Add(candidate);
            }
            return result;
        }

        public override string ToString()
        {
            return value;
        }
    }
}
