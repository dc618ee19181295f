// Stand-in for ObjectBuilder's IBuilderContext and BuilderContext, which no package registry
// serves: the build context the factories hand to custom factories and assemblers. The project's
// code only passes it along.
namespace Microsoft.Practices.ObjectBuilder
{
    public interface IBuilderContext
    {
    }

    public class BuilderContext : IBuilderContext
    {
    }
}
