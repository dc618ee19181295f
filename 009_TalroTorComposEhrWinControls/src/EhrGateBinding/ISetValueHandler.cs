using TalroTor.OpenEhrV1.Composition;

namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    /// <summary>
    /// Writes a bound value of one data-value type into a composition at an archetype path.
    /// </summary>
    interface ISetValueHandler
    {
        void Handle(ICompositionBuilder builder, string name, object value, string ehrPath);
    }
}
