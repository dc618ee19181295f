/*
 * One result row, whose Items hold its values as untyped objects.
 */
namespace TalroTor.EhrBank
{
    public interface IResultRow
    {
        object[] Items { get; }
    }
}
