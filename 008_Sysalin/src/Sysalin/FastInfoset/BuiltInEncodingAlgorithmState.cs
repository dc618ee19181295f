using SupportClass = Support.SupportClass;

namespace Sysalin.FastInfoset
{
    /// <summary>
    /// the BuiltInEncodingAlgorithmState is a
    /// state of the built-in algorithms
    /// </summary>
    internal class BuiltInEncodingAlgorithmState
    {
        /// <summary>
        /// Every working array starts with this many elements.
        /// </summary>
        public const int INITIAL_LENGTH = 8;

        /// <summary>
        /// new the primitive arrays with
        /// initial length.
        /// </summary>
        public BuiltInEncodingAlgorithmState() {
            InitBlock();
        }

        private void InitBlock() {
            doubleArray = new double[INITIAL_LENGTH];
            floatArray = new float[INITIAL_LENGTH];
            longArray = new long[INITIAL_LENGTH];
            intArray = new int[INITIAL_LENGTH];
            shortArray = new short[INITIAL_LENGTH];
            booleanArray = new bool[INITIAL_LENGTH];
        }

        /// <summary>
        /// boolean array.
        /// </summary>
        public bool[] booleanArray;

        /// <summary>
        /// short array.
        /// </summary>
        public short[] shortArray;

        /// <summary>
        /// int array.
        /// </summary>
        public int[] intArray;

        /// <summary>
        /// long array.
        /// </summary>
        public long[] longArray;

        /// <summary>
        /// float array.
        /// </summary>
        public float[] floatArray;

        /// <summary>
        /// double array.
        /// </summary>
        public double[] doubleArray;
    }
}
