using System;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms.Design;

using DesignByContract;

using TalroTor.Common.Extensions;

using TemplateTool.Annotations;

namespace TemplateTool.Annotations {
  /// <summary>
  /// UI editor for annotations for the inputs of methods.
  /// </summary>
  public class AnnotationsSetEditor : UITypeEditor {

    public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) {
      return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value) {

      var edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
      if (edSvc != null) {
        // The dialog edits a clone of the cached sets, so cancelling leaves the cache untouched
        // and nothing is written back.
        AnnotationSets tmpSets = new AnnotationSetsCache().Get().Clone<AnnotationSets>();

        using (AnnotationsSetEditorForm ui = new AnnotationsSetEditorForm(tmpSets)) {

          var dialogResult = edSvc.ShowDialog(ui);
          if (dialogResult == System.Windows.Forms.DialogResult.OK) {
            // make sure we don't persist any named objects that have an empty name
            ClearEmptyNamedObjects(ref tmpSets);
            AnnotationSets sets = tmpSets;
            new AnnotationSetsCache().Set(sets);
            if (ui.AnnotationSets.Count() > 0) {
              // The property value becomes the set names joined by ", ", for example "A, B"; with
              // no sets it is an empty string.
              value = ui.AnnotationSets.CastAs<AnnotationSet, string>(s => s.Name).Aggregate((x, y) => x + ", " + y);
            } else {
              value = "";
            }
            // Refreshes the view only when a template document is active and a node is selected;
            // otherwise nothing happens.
            UpdateAnnotationDock();
          }
        }
      }
      return value;
    }

    /// <summary>
    /// Updates the annotation dock window.
    /// This happens because the user has changed some annotations type for the current template.
    /// </summary>
    private void UpdateAnnotationDock() {
      var dockTemplateDisplay = Program.templateDesigner.dockPanelTemplate.ActiveDocument as DockedTemplateDisplay;
      if (dockTemplateDisplay != null) {
        var node = dockTemplateDisplay.TemplateDisplay.tvTemplate.SelectedNode as TreeEhrNode;
        if (node != null) {
          dockTemplateDisplay.TemplateDisplay.UpdateAnnotations(node);
        }
      }
    }

    /// <summary>
    /// Removes sets, annotation names and allowed values whose name or value is null or empty, then
    /// guarantees at least one default set.
    /// </summary>
    private void ClearEmptyNamedObjects(ref AnnotationSets sets) {
      Check.Require(sets != null, "sets must not be null.");

      // get rid of any annotation sets with no names
      var setsToRemove = sets.Where(s => string.IsNullOrEmpty(s.Name)).ToList();
      foreach (var setToRemove in setsToRemove) {
        sets.Remove(setToRemove);
      }

      // now do the names for the annotation sets - first by deleting any useless annotations
      foreach (var set in sets) {
        var namesToRemove = set.AnnotationNames.Where(n => string.IsNullOrEmpty(n.Name)).ToList();
        foreach (var nameToRemove in namesToRemove) {
          set.AnnotationNames.Remove(nameToRemove);
        }

        // now do the allowed values within the names in the sets
        foreach (var name in set.AnnotationNames) {
          // AllowedValues may be null, so it is checked before filtering.
          if ((name.AllowedValues != null) && (name.AllowedValues.Count > 0)) {
            var valuesToRemove = name.AllowedValues.Where(v => string.IsNullOrEmpty(v.Value)).ToList();
            foreach (var valueToRemove in valuesToRemove) {
              name.AllowedValues.Remove(valueToRemove);
            }
          }
        }
      }

      // make sure we have a default set
      if (sets.Count() < 1) {
        // Everything was blank or removed, so the default sets replace the empty collection.
        sets = AnnotationSets.DefaultSets();
      } else if (sets.FirstOrDefault(s => s.IsDefault) == null) {
        // With no set marked as default, the first remaining set becomes the default.
        sets.First().IsDefault = true;
      }
    }
  }
}
