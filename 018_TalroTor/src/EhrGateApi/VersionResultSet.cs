using System;
using TalroTor.EhrBank;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using DesignByContract;

namespace TalroTor.EhrGateApi
{
  /// <summary>
  /// Represents a results set whose items are versions.
  /// </summary>
  internal class VersionResultSet : ResultSet<IVersion>
  {
    public VersionResultSet(string name)
      : base(name) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="VersionResultSet"/> class.
    /// </summary>
    /// <param name="name">The query name of the result set.</param>
    /// <param name="resultSet">The untyped result set.</param>
    internal VersionResultSet(string name, TalroTor.EhrBank.IResultSet resultSet)
      : base(name, resultSet)
    {
      foreach (TalroTor.EhrBank.IResultRow row in resultSet.Rows)
      {
        // Only the first column of each row is used, and it must be a version, otherwise the whole
        // construction fails.
        IVersion version = row.Items[0] as IVersion;
        if (version == null)
        {
          throw new InvalidCastException("Unexpected result type");
        }

        Add(version);
      }
    }
  }
}
