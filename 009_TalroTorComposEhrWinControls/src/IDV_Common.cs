namespace TalroTor.ComposEhr.WinControls
{
    /// <summary>
    /// What every data-value control carries about the archetype element it shows: its path, its
    /// name, its value as text and the constraint on its data.
    /// </summary>
    public interface IDV_Common
    {
        string ElementPath { get; set; }
        string ElementName { get; set; }
        string ElementValue { get; set; }
        EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT DataConstraint { get; set; }
    }
}
