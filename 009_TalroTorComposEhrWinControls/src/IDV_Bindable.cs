namespace TalroTor.ComposEhr.WinControls
{
    /// <summary>
    /// A data-value control that binds to a record: BindingValue is the data value it reads and
    /// writes, EhrType names that value's type.
    /// </summary>
    public interface IDV_Bindable : IDV_Common
    {
        object BindingValue { get; set; }
        string EhrType { get; }
    }
}
