/*
 * Describes one result column by its path, its name and the CLR type of its values.
 */
using System;

namespace TalroTor.EhrBank
{
    public interface IResultColumn
    {
        string Path { get; }
        string Name { get; }
        Type DataType { get; }
    }
}
