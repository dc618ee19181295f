using System.Collections.Generic;
using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.Support.Terminology
{
    /// <summary>
    /// Access to one terminology: its codes by group and the rubric of a code in a language.
    /// </summary>
    public interface ITerminologyAccess
    {
        /// <summary>
        /// The terminology id, e.g. "openehr".
        /// </summary>
        string Id { get; }

        /// <summary>
        /// The codes of the group with this id, e.g. "null flavours".
        /// </summary>
        IList<CodePhrase> CodesForGroupId(string groupId);

        /// <summary>
        /// The rubric of the code in the language (an ISO 639-1 code such as "en").
        /// </summary>
        string RubricForCode(string code, string language);
    }
}
