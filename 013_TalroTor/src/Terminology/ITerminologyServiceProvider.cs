using TalroTor.OpenEhrV1.Support.Terminology;

namespace TalroTor.Terminology
{
    /// <summary>
    /// A terminology service as the configuration provides it.
    /// </summary>
    public interface ITerminologyServiceProvider : ITerminologyService
    {
    }
}
