using System;
using System.Collections.Generic;
using System.Linq;
using EhrReaders.Template;

namespace TemplateTool.RMAttributes
{
    /// <summary>
    /// Keeps view constraints keyed by full template path, with one list of id/value pairs per
    /// path.
    /// </summary>
    public class ViewConstraints
    {
        readonly Dictionary<string, ViewConstraintList> viewConstraintTable = new Dictionary<string, ViewConstraintList>();

        public ViewConstraints() { }

        /// <summary>
        ///     Construct a ViewConstraints object with a set of Ehr Reader Constraints
        /// </summary>
        /// <param name="ehrReaderViewConstraints"></param>
        public ViewConstraints(IEnumerable<T_VIEWConstraints> ehrReaderViewConstraints)
        {
            // A null source leaves the table empty, the same as the parameterless constructor.
            if (ehrReaderViewConstraints == null) return;

            foreach (var tViewConstraint in ehrReaderViewConstraints)
            {
                var constraints = new ViewConstraintList();
                foreach (var tViewConstraintsItems in tViewConstraint.items)
                {
                    constraints.Add(new ViewConstraint
                    {
                        Id = tViewConstraintsItems.id,
                        Value = tViewConstraintsItems.value
                    });
                }
                // Dictionary.Add throws if two source entries share a path, so input paths must be
                // unique.
                viewConstraintTable.Add(tViewConstraint.path, constraints);
            }
        }

        /// <summary>
        /// Move all constraints beginning with basePath to the view node of the template
        /// </summary>
        /// <param name="basePath"></param>
        /// <param name="template"></param>
        public void MoveConstraints(string basePath, TEMPLATE template)
        {
            var movedConstraints = new ViewConstraints();
            foreach (var key in viewConstraintTable.Keys)
            {
                // The base path itself is excluded, so only descendants are moved.
                if (key.StartsWith(basePath) && key != basePath)
                {
                    // Replace removes every occurrence, not just the prefix; for example "/a" with
                    // key "/a/b/a/c" gives "/b/c".
                    var newPath = key.Replace(basePath, "");
                    movedConstraints.viewConstraintTable.Add(newPath, viewConstraintTable[key]);
                }
            }

            // Replaces template.view entirely, and sets it to null if no moved entry has a
            // complete, non-embedded item.
            template.view = movedConstraints.GetEhrReaderViewConstraints();

            //mark embedded constraints as from embedded
            foreach (var key in viewConstraintTable.Keys)
            {
                // This runs after the view is written, so the moved constraints are still exported
                // above and are then left out of later exports.
                if (key.StartsWith(basePath) && key != basePath)
                {
                    foreach (var viewConstraint in viewConstraintTable[key])
                    {
                        viewConstraint.FromEmbedded = true;
                    }
                }
            }
        }

        /// <summary>
        /// Get representation of constraints to be put into template view node.
        /// </summary>
        /// <returns></returns>
        public T_VIEWConstraints[] GetEhrReaderViewConstraints()
        {
            // Exports only items with a non-empty Id and Value that are not from an embedded
            // template, and drops paths left with no items.
            var viewConstraints =
                (from e in viewConstraintTable
                 select new
                 {
                     e,
                     items = (from c in e.Value where !string.IsNullOrEmpty(c.Id) && !string.IsNullOrEmpty(c.Value) && !c.FromEmbedded 
                              select new T_VIEWConstraintsItems { id = c.Id, value = c.Value }).ToList()
                 }
                ).Where(a => a.items.Count > 0)
                 .Select(a => new T_VIEWConstraints { path = a.e.Key, items = a.items.ToArray() }).ToArray();

            // Callers get null rather than an empty array when nothing qualifies.
            if (!viewConstraints.Any()) viewConstraints = null;

            return viewConstraints;
        }

        /// <summary>
        /// Get the ViewConstraints given a path
        /// </summary>
        /// <param name="path"></param>
        /// <returns>ViewConstraints</returns>
        public ViewConstraintList GetConstraints(string path)
        {
            // An unknown path gets a fresh empty list that is not stored, so adding to it changes
            // nothing in the table.
            var list = new ViewConstraintList();
            if (viewConstraintTable.ContainsKey(path))
                list = viewConstraintTable[path];
            return list;
        }

        /// <summary>
        /// Add ehrReader constraints to managed constraints
        /// </summary>
        /// <param name="basePath"></param>
        /// <param name="ehrReaderViewConstraints"></param>
        /// <param name="isEmbedded"></param>
        public void AddConstraints(string basePath, IEnumerable<T_VIEWConstraints> ehrReaderViewConstraints, bool isEmbedded)
        {
            // The source must not be null, unlike in the constructor.
            foreach (var tViewConstraint in ehrReaderViewConstraints)
            {
                var constraints = new ViewConstraintList();
                foreach (var tViewConstraintsItems in tViewConstraint.items)
                {
                    constraints.Add(new ViewConstraint
                    {
                        Id = tViewConstraintsItems.id,
                        Value = tViewConstraintsItems.value,
                        FromEmbedded = isEmbedded
                    });
                }

                // Paths are joined by plain concatenation, so basePath must already supply any
                // separator the relative path needs.
                var fullPath = string.Format("{0}{1}", basePath, tViewConstraint.path);
                if (viewConstraintTable.ContainsKey(fullPath))
                {
                    // A repeated path replaces the whole list instead of merging into it.
                    viewConstraintTable[fullPath] = constraints;
                }
                else
                {
                    viewConstraintTable.Add(fullPath, constraints);
                }
            }
        }

        /// <summary>
        /// Add an individual constraint for a particular path, either add to the constraint list for that path, or insert/update
        /// </summary>
        /// <param name="path"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void AddConstraint(string path, string key, string value)
        {
            // An unknown path gets a stored list, so the new constraint persists.
            var constraintList = new ViewConstraintList();
            if (!viewConstraintTable.ContainsKey(path))
            {
                viewConstraintTable.Add(path, constraintList);
            }
            else
            {
                constraintList = viewConstraintTable[path];
            }

            //check to see if there is already the id
            var existingConstraint = constraintList.FirstOrDefault(c => c.Id == key);
            // Ids are unique within a path: an existing id has its value overwritten.
            if (existingConstraint != null)
            {
                existingConstraint.Value = value;
            }
            else
            {
                constraintList.Add(new ViewConstraint { Id = key, Value = value });
            }          
        }

        /// <summary>
        /// Remove an individual constraint
        /// </summary>
        /// <param name="path"></param>
        /// <param name="key"></param>
        public void RemoveConstraint(string path, string key)
        {
            var constraintList = new ViewConstraintList();
            // An unknown path still gets an empty list stored, even though nothing is removed.
            if (!viewConstraintTable.ContainsKey(path))
            {
                viewConstraintTable.Add(path, constraintList);
            }
            else
            {
                constraintList = viewConstraintTable[path];
            }

            //check to see if there is already the id
            var existingConstraint = constraintList.FirstOrDefault(c => c.Id == key);
            if (existingConstraint != null)
            {
                constraintList.Remove(existingConstraint);
            }          
        }
    }
}
