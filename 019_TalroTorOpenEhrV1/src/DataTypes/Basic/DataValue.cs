namespace TalroTor.OpenEhrV1.DataTypes.Basic
{
    /// <summary>
    /// Ancestor of all openEHR data values, the values of ELEMENTs.
    /// </summary>
    public abstract class DataValue
    {
    }
}
