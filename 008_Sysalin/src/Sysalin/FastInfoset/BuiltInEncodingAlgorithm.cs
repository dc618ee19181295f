using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace Sysalin.FastInfoset
{
    /// <summary>
    /// BuiltInEncodingAlgorithm is the parent of
    /// all the built-in algorithms.
    /// </summary>
    internal abstract class BuiltInEncodingAlgorithm : EncodingAlgorithm
    {
        /// <summary>
        /// Regular pattern matches whitespace
        /// </summary>
        internal static readonly Regex SPACE_PATTERN = new Regex("\\s");

        /// <summary>
        /// get the prime length from octet length.
        /// sub-class will override this value because it
        /// will be different sub-algorithm.
        /// </summary>
        /// <param name="">octetLength byte length</param>
        /// <returns>prime length in array</returns>
        public abstract int getPrimtiveLengthFromOctetLength(int octetLength);


        /// <summary>
        /// get the Octet length from prime length.
        /// sub-class will override this value because it
        /// will be different sub-algorithm.
        /// </summary>
        /// <param name="">primitiveLength prime length in array</param>
        /// <returns>byte length</returns>
        public abstract int getOctetLengthFromPrimitiveLength(int primitiveLength);

        /// <summary>
        /// convert the Object data to the byte array
        /// </summary>
        /// <param name="">array the Object data</param>
        /// <param name="">start the start position of the byte array</param>
        /// <param name="">length the length of the byte array</param>
        /// <param name="">b array of bytes</param>
        public abstract void encodeToBytes(object array, int astart, int alength, byte[] b, int start);

        /// <summary>
        /// encode the data from byte array to the Object.
        /// </summary>
        /// <param name="">b the byte array</param>
        /// <param name="">start start position of the byte array</param>
        /// <param name="">length the length of the byte array</param>
        /// <returns>The data of the Object.</returns>
        public abstract object decodeFromBytes(byte[] b, int start, int length);


        /// <summary>
        /// decode the data from the InputStream.
        /// </summary>
        /// <param name="">s the input stream</param>
        /// <returns>the Object of the data.</returns>
        public abstract object decodeFromInputStream(Stream s);


        /// <summary>
        /// encode the data to OutputStream.
        /// </summary>
        /// <param name="">data the data for encoding</param>
        /// <param name="">s the OutputStream</param>
        public abstract void encodeToOutputStream(object data, Stream s);

        /// <summary>
        /// convert the characters into byte array
        /// </summary>
        /// <param name="">ch the character array</param>
        /// <param name="">start the start position of the character</param>
        /// <param name="">length the length of the array</param>
        /// <returns>the byte array</returns>
        public abstract object convertFromCharacters(char[] ch, int start, int length);

        /// <summary>
        /// covert data to the characters
        /// </summary>
        /// <param name="">data the data object</param>
        /// <param name="">s the String of the characters.</param>
        public abstract void convertToCharacters(object data, StringBuilder s);

        /// <summary>
        /// parse the string with the pattern of white space as delimnater.
        /// put the string into the WordListener object.
        /// </summary>
        /// <param name="cb">the String for parsing</param>
        /// <param name="wl">The WordListener</param>
        public virtual void matchWhiteSpaceDelimnatedWords(String cb, WordListener wl) {
            // \s matches a single whitespace character, so a run of spaces yields several adjacent
            // matches. The gaps between them are filtered by the check below.
            Match m = SPACE_PATTERN.Match(cb);
            int p = 0;
            while (m.Success) {
                int s = m.Index;
                // A zero-length gap comes from leading whitespace or from adjacent whitespace
                // characters and is not a word. Example: "a  b" yields words (0,1) and (3,4).
                if (s != p) {
                    wl.word(p, s);
                }
                // p moves past the whitespace just matched, to where the next word can begin.
                p = m.Index + m.Length;
                m = m.NextMatch();
            }
            // The last word has no whitespace after it, so it is reported here. A string with
            // trailing whitespace reports nothing extra.
            if (p < cb.Length) {
                wl.word(p, cb.Length);
            }
        }

        /// <summary>
        /// Internal interface WordListener
        /// </summary>
        internal interface WordListener
        {
            /// <summary>
            /// start is inclusive and end is exclusive, both indexes into the string that was
            /// scanned.
            /// </summary>
            void word(int start, int end);
        }

        /// <summary>
        /// remove the white space in the sp array
        /// </summary>
        /// <param name="ch">the original array.</param>
        /// <param name="start">the start position</param>
        /// <param name="length">the length of array from start position.</param>
        /// <returns>The StringBuilder.</returns>
        public virtual StringBuilder removeWhitespace(char[] ch, int start, int length) {
            // temp marks where the current non-whitespace run began. Each whitespace character
            // flushes the run before it, so "a b" becomes "ab".
            StringBuilder s = new StringBuilder();
            int temp = start;
            for (int i = start; i < start + length; i++) {
                if (Char.IsWhiteSpace(ch[i])) {
                    if (temp < i) {
                        s.Append(ch, temp, i - temp);
                    }
                    temp = i + 1;
                }
            }
            // Appends the run after the last whitespace character. Nothing is appended if the
            // input ended on whitespace.
            if (temp < start + length) {
                s.Append(ch, temp, start + length - temp);
            }
            return s;
        }

        #region implementation

        public virtual int convertFromCharacters(char[] ch, ref int start, int length, object output, int outputIndex, int outputCount) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// False unless a subclass overrides it together with the two methods beside it.
        /// </summary>
        public virtual bool CanStream {
            get { return false; }
        }

        public virtual int decodeFromBytes(byte[] source, ref int sourceOffset, int sourceCount, object output, int outputIndex, int outputCount) {
            throw new NotSupportedException();
        }
        #endregion
    }
}
