using SupportClass = Support.SupportClass;

namespace Sysalin.FastInfoset
{
    /// <summary>
    /// An abstract class for IEEE 754 floating point algorithm
    /// </summary>
    internal abstract class IEEE754FloatingPointEncodingAlgorithm : BuiltInEncodingAlgorithm
    {
        /// <summary>
        /// Octet sizes of an IEEE 754 single precision value (4) and double precision value (8).
        /// </summary>
        public const int FLOAT_SIZE = 4;
        public const int DOUBLE_SIZE = 8;
        public const int FLOAT_MAX_CHARACTER_SIZE = 14;
        public const int DOUBLE_MAX_CHARACTER_SIZE = 24;
    }
}
