/*
 * Checks that the annotation sets handed out by AnnotationSetsCache start with the two default
 * design names. It also checks that edits passed back through a second cache instance are written
 * to AnnotationSets.xml in the common application-data folder. The test reads that file back with
 * XmlSerializer and deletes it before and after the run.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using TalroTor.Common;
using TemplateTool.Annotations;
using Xunit;

namespace TemplateTool.Tests
{
    public class AnnotationsTests
    {
        [Fact]
        public void AnAnnotationSetEditedIsSavedThroughTheCache()
        {
            // the program's assembly names no company or product, so both fall back to its name
            string name = typeof(AnnotationSetsCache).Assembly.GetName().Name;
            // The asserts below read this exact path, so it has to match where
            // AnnotationSetsCache.Set writes its file.
            string file = Path.Combine(new CommonApplicationData(name, name, true).ToString(), "AnnotationSets.xml");
            // Deleting first makes Get start from its default sets, so a file left by an earlier
            // run cannot change the names checked next.
            File.Delete(file);
            try
            {
                AnnotationSets sets = new AnnotationSetsCache().Get();
                Assert.Equal(new[] { "design.comment", "design.status" }, sets.DefaultSet.Select(n => n.Name));

                // The name is added without a prefix; the saved file is asserted to hold it as
                // design.reviewer, prefixed with its set's name.
                sets[0].AnnotationNames.Add(new AnnotationName { Name = "reviewer" });
                sets.Add(new AnnotationSet { Name = "local", AnnotationNames = new BindingList<AnnotationName>() });
                new AnnotationSetsCache().Set(sets);

                using (var reader = File.OpenRead(file))
                {
                    var saved = (AnnotationSets)new XmlSerializer(typeof(AnnotationSets)).Deserialize(reader);
                    Assert.Equal(new[] { "design", "local" }, saved.Select(s => s.Name));
                    Assert.Equal(new[] { "design.comment", "design.status", "design.reviewer" }, saved.DefaultSet.Select(n => n.Name));
                    // The second default name must keep its two allowed values, in order, through
                    // the save and read-back.
                    Assert.Equal(new[] { "draft", "reviewed" }, saved[0].AnnotationNames[1].AllowedValues.Select(v => v.Value));
                }
            }
            finally
            {
                // Runs even when an assert fails, so no edited file is left in the shared folder
                // for the next run.
                File.Delete(file);
            }
        }
    }
}
