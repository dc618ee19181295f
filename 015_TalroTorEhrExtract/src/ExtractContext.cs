using TalroTor;

namespace TalroTor.EhrExtract
{
    /// <summary>
    /// An object of this class contains information to be passed to an 
    /// extract service.
    /// </summary>
    public abstract class ExtractContext
    {
        /// <summary>
        /// Protected so only subclasses carrying service-specific data can be created.
        /// </summary>
        protected ExtractContext()
        {
        }
    }
}
