// Stand-in for ObjectBuilder's IBuilderPolicy, which no package registry serves: the marker of
// the policies that the project's PolicyList holds.
namespace Microsoft.Practices.ObjectBuilder
{
    public interface IBuilderPolicy
    {
    }
}
