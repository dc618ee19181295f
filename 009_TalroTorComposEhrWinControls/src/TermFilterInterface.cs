using System.Data;

namespace TalroTor.ComposEhr.WinControls
{
    /// <summary>
    /// Keeps the terms of a retrieved table that a terminology shows in a given mode ("Open",
    /// "Up", "Down", "TextSearch").
    /// </summary>
    public interface TermFilterInterface
    {
        DataTable FilterTerms(string mode, DataTable dataTable);
    }
}
