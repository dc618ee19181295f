/*
 * Holds one shared instance of each of nine built-in encoding algorithms, created once by the
 * static constructor. Each instance is exposed both as a named static field and through the
 * positional table, and both routes return the same object.
 */
using SupportClass = Support.SupportClass;

namespace Sysalin.FastInfoset
{
    /// <summary>
    /// BuiltInEncodingAlgorithmFactory is a factory of
    /// the built-in EncodingAlgorithms.
    /// </summary>
    internal class BuiltInEncodingAlgorithmFactory
    {
        /// <summary>
        /// Has ten slots, but only indices 0 to 8 are filled; index 9 stays null.
        /// </summary>
        public static readonly BuiltInEncodingAlgorithm[] table;

        /// <summary>
        /// Runs once before the class is first used; the named fields are assigned first because
        /// the table entries copy their references.
        /// </summary>
        static BuiltInEncodingAlgorithmFactory() {
            hexadecimalEncodingAlgorithm = new HexadecimalEncodingAlgorithm();
            base64EncodingAlgorithm = new BASE64EncodingAlgorithm();
            booleanEncodingAlgorithm = new BooleanEncodingAlgorithm();
            shortEncodingAlgorithm = new ShortEncodingAlgorithm();
            intEncodingAlgorithm = new IntEncodingAlgorithm();
            longEncodingAlgorithm = new LongEncodingAlgorithm();
            floatEncodingAlgorithm = new FloatEncodingAlgorithm();
            doubleEncodingAlgorithm = new DoubleEncodingAlgorithm();
            uuidEncodingAlgorithm = new UUIDEncodingAlgorithm();

            table = new BuiltInEncodingAlgorithm[10];
            // Positions follow table order, not construction order: boolean is built third but
            // sits at index 5, after long at 4.
            table[0] = hexadecimalEncodingAlgorithm;
            table[1] = base64EncodingAlgorithm;
            table[2] = shortEncodingAlgorithm;
            table[3] = intEncodingAlgorithm;
            table[4] = longEncodingAlgorithm;
            table[5] = booleanEncodingAlgorithm;
            table[6] = floatEncodingAlgorithm;
            table[7] = doubleEncodingAlgorithm;
            table[8] = uuidEncodingAlgorithm;
        }

        public static readonly HexadecimalEncodingAlgorithm hexadecimalEncodingAlgorithm;

        public static readonly BASE64EncodingAlgorithm base64EncodingAlgorithm;

        public static readonly BooleanEncodingAlgorithm booleanEncodingAlgorithm;

        public static readonly ShortEncodingAlgorithm shortEncodingAlgorithm;

        public static readonly IntEncodingAlgorithm intEncodingAlgorithm;

        public static readonly LongEncodingAlgorithm longEncodingAlgorithm;

        public static readonly FloatEncodingAlgorithm floatEncodingAlgorithm;

        public static readonly DoubleEncodingAlgorithm doubleEncodingAlgorithm;

        public static readonly UUIDEncodingAlgorithm uuidEncodingAlgorithm;
    }
}
