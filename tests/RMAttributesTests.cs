using System.Linq;
using TemplateTool.RMAttributes;
using Xunit;

namespace TemplateTool.Tests
{
    public class RMAttributesTests
    {
        [Fact]
        public void TheEmbeddedExcludeListHidesTheAttributesItNames()
        {
            var element = OpenEHR.GetAttributes("ELEMENT").Select(a => a.FullName).ToList();

            Assert.Contains("ELEMENT.value", element);
            Assert.Contains("LOCATABLE.name", element);
            Assert.DoesNotContain("LOCATABLE.archetype_node_id", element);
            Assert.True(new ExcludeList().Contains(new RMAttribute { ClassName = "LOCATABLE", Name = "archetype_details" }));
            Assert.False(new ExcludeList().Contains(new RMAttribute { ClassName = "LOCATABLE", Name = "name" }));
        }
    }
}
