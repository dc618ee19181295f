using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.Composition.Content.Entry
{
    /// <summary>
    /// The openEHR ISM_TRANSITION: the state of the instruction state machine an action left,
    /// the transition it took and the careflow step it stands for.
    /// </summary>
    public partial class IsmTransition : Pathable
    {
        public DvCodedText CurrentState { get; set; }

        public DvCodedText Transition { get; set; }

        public DvCodedText CareflowStep { get; set; }
    }
}
