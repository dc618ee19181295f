using System;
using System.Text;
using System.IO;
using SupportClass = Support.SupportClass;

namespace Sysalin.FastInfoset
{
    /// <summary>
    /// A builtin EncodingAlgorithm for boolean data.
    /// </summary>
    internal class BooleanEncodingAlgorithm : BuiltInEncodingAlgorithm
    {
        /// <summary>
        /// Masks run from the most significant bit. Indexes 0 to 3 are the header nibble of the
        /// first octet, so values there start at index 4.
        /// </summary>
        private static readonly int[] BIT_TABLE = new int[] { 0x80, 0x40, 0x20, 0x10, 0x08, 0x04, 0x02, 0x01 };

        //The sequence of bits in octet consists of 4 bits in the M bits followed by the boolean values.

        /// <summary>
        /// get the prime length from octet length.
        /// Not supported for this sub-algorithm.
        /// </summary>
        /// <param name="">octetLength byte length</param>
        /// <returns>prime length</returns>
        public override int getPrimtiveLengthFromOctetLength(int octetLength) {
            // The octet count alone cannot give the value count; the overload that also reads the
            // first octet does.
            throw new NotSupportedException();
        }


        /// <summary>
        /// get the byte length of the prime length specified.
        /// </summary>
        /// <param name="primitiveLength">primitive length</param>
        /// <returns>byte Length</returns>
        public override int getOctetLengthFromPrimitiveLength(int primitiveLength) {
            // 1 extra byte for 4 bits of unused bits
            if (primitiveLength < 5) {
                // 0 to 4 values fit in the low four bits of one octet. Longer lists use the
                // formula below: 5 gives 2 octets, 12 gives 2 and 13 gives 3.
                return 1;
            }
            else {
                // 4 bits of unused bits followed by the boolean values, rounded up to whole bytes
                return (primitiveLength + 4 + 7) / 8;
            }
        }

        /// <summary>
        /// decode bolean data from the byte array
        /// </summary>
        /// <param name="">b the byte array</param>
        /// <param name="">start start position of the byte array</param>
        /// <param name="">length the length of the byte array</param>
        /// <returns>The data of the boolean.</returns>
        public override object decodeFromBytes(byte[] b, int start, int length) {
            // The first octet's high nibble holds the number of unused trailing bits, which fixes
            // the exact value count.
            int bLength = getPrimtiveLengthFromOctetLength(length, (int)b[start]);
            bool[] booleanArray = new bool[bLength];
            decodeFromBytesToBooleanArray(
                booleanArray,
                0,
                bLength,
                b,
                start,
                length);

            return booleanArray;
        }


        /// <summary>
        /// decode boolean data from the InputStream
        /// </summary>
        /// <param name="">s the input stream.</param>
        /// <returns>the boolean array.</returns>
        public override object decodeFromInputStream(Stream s) {
            // Reads to end of stream, so the stream must hold this one value and nothing after it.
            SupportClass.ListCollectionSupport booleanList = new SupportClass.ListCollectionSupport();
            int value_Renamed = s.ReadByte();
            // At least the header octet is required; an empty stream throws.
            if (value_Renamed == - 1) {
                throw new EndOfStreamException();
            }

            // The unused-bit count applies only to the final octet.
            int unused = (value_Renamed >> 4) & 0xFF;
            // Values in the first octet start after the 4 header bits.
            int i = 4;
            int endBit = 8;
            int topVal;
            // One-octet lookahead. An octet is emitted whole only once another follows it, so the
            // final octet is left for the trimmed loop below.
            while ((topVal = s.ReadByte()) != - 1) {
                for (; i < endBit; i++) {
                    booleanList.Add(((value_Renamed & BIT_TABLE[i]) > 0));
                }
                value_Renamed = topVal;
                i = 0;
                endBit = 8;
            }
            //only the last byte can be the unused bits.
            endBit -= unused;

            // With a single octet, i is still 4. Example: header 0x10 alone has 1 unused bit,
            // giving the 3 values at bits 4 to 6.
            for (; i < endBit; i++) {
                booleanList.Add(((value_Renamed & BIT_TABLE[i]) > 0));
            }


            return generateArrayFromList(booleanList);

        }

        /// <summary>
        /// encode boolean data to OutputStream
        /// </summary>
        /// <param name="">data the boolean array</param>
        /// <param name="">s the OuputStream</param>
        public override void encodeToOutputStream(Object data, Stream s) {
            // Checked before the cast so the caller gets an ArgumentException with a message
            // rather than an InvalidCastException.
            if (!(data is bool[])) {
                throw new ArgumentException(CommonResourceBundle.GetString("message_dataNotBoolean"));
            }
            bool[] booleanArray = (bool[])data;

            int dataLength = booleanArray.Length;
            // Header plus values take n + 4 bits, and diff pads that up to whole octets. n=5 gives
            // diff 7, n=4 gives 0 and n=0 gives 4.
            int unused = ((dataLength + 4) % 8);
            int diff = (unused == 0) ? 0 : (8 - unused);
            int boeleanIndex = 0;
            int bitIndex = 4;
            // The padding count goes in the high nibble, which the decoder reads back as unused
            // bits.
            int value_Renamed = (diff << 4);

            while (boeleanIndex < dataLength) {
                if (booleanArray[boeleanIndex++]) {
                    value_Renamed |= BIT_TABLE[bitIndex];
                }
                // A full octet is written at once and the next one starts at bit 0.
                if (++bitIndex == 8) {
                    s.WriteByte((byte)value_Renamed);
                    bitIndex = 0;
                    value_Renamed = 0;
                }
            }
            // Flushes a partial octet. For n=0 this writes the header octet alone; for n=4 the
            // header octet was already written inside the loop.
            if (bitIndex > 0) {
                //write the last byte.
                s.WriteByte((byte)value_Renamed);
            }
        }

        /// <summary>
        /// convert the character array into data.
        /// </summary>
        /// <param name="">ch the character array</param>
        /// <param name="">start the start position of the character array</param>
        /// <param name="">length the length of the character array</param>
        /// <returns>the data.</returns>
        public override object convertFromCharacters(char[] ch, int start, int length) {
            // Empty input returns an empty array without scanning.
            if (length == 0) {
                return new bool[0];
            }
            String value_Renamed = new String(ch, start, length);
            SupportClass.ListCollectionSupport booleanList = new SupportClass.ListCollectionSupport();

            // Each whitespace-delimited word adds exactly one value.
            matchWhiteSpaceDelimnatedWords(value_Renamed, new AnonymousClassWordListener(value_Renamed, start, booleanList, this));

            bool[] booleanArray = generateArrayFromList(booleanList);
            return booleanArray;
        }

        /// <summary>
        /// convert the data into character data,
        /// </summary>
        /// <param name="">data the data object</param>
        /// <param name="">s the String object of the character</param>
        public override void convertToCharacters(object data, StringBuilder s) {

            if (data == null) {
                return;
            }
            bool[] booleanArray = (bool[])data;
            if (booleanArray.Length == 0) {
                return;
            }

            // Five characters per value is the length of "false".
            s.EnsureCapacity(booleanArray.Length * 5);
            int last = booleanArray.Length - 1;
            for (int i = 0; i <= last; ++i) {
                if (booleanArray[i]) {
                    s.Append("true");
                }
                else {
                    s.Append("false");
                }
                // A single space between values and none trailing, which the whitespace splitting
                // reads back.
                if (i != last) {
                    s.Append(' ');
                }
            }
        }

        /// <summary>
        /// get the prime length from octet length and the first octet.
        /// </summary>
        /// <param name="">octetLength byte length</param>
        /// <param name="">firstOctet the first octet.</param>
        /// <returns>prime length</returns>
        public virtual int getPrimtiveLengthFromOctetLength(int octetLength, int firstOctet) {
            int unusedBits = (firstOctet >> 4) & 0xFF;
            if (octetLength == 1) {
                // A single octet holds only 4 value bits, so at most 3 unused bits are accepted,
                // leaving 1 to 4 values.
                if (unusedBits > 3) {
                    throw new EncodingAlgorithmException(CommonResourceBundle.GetString("message_unusedBits4"));
                }
                else {
                    return 4 - unusedBits;
                }
            }
            else {
                if (unusedBits > 7) {
                    throw new EncodingAlgorithmException(CommonResourceBundle.GetString("message_unusedBits8"));
                }
                else {
                    // Example: 2 octets with 3 unused bits give 16 - 4 - 3 = 9 values.
                    return (octetLength * 8) - 4 - unusedBits;
                }
            }
        }


        /// <summary>
        /// decode the byte array into boolean array
        /// </summary>
        /// <param name="">bdata boolean array.</param>
        /// <param name="">bstart boolean start position</param>
        /// <param name="">blength the length of boolean</param>
        /// <param name="">b the byte array</param>
        /// <param name="">start the start position of the byte array.</param>
        /// <param name="">length the length of the byte array.</param>
        public void decodeFromBytesToBooleanArray(
            bool[] bdata,
            int bstart,
            int blength,
            byte[] b,
            int start,
            int length) {
            // The header octet also carries the first values in its low four bits.
            int value_Renamed = b[start++] & 0xFF;
            int bitIndex = 4;
            // blength alone decides how many octets are read. From start, b must hold
            // getOctetLengthFromPrimitiveLength(blength) octets.
            int bstop = bstart + blength;
            while (bstart < bstop) {
                // The next octet is loaded only when another value is needed, so nothing past the
                // last octet is read.
                if (bitIndex == 8) {
                    value_Renamed = b[start++] & 0xFF;
                    bitIndex = 0;
                }
                bdata[bstart++] = (value_Renamed & BIT_TABLE[bitIndex++]) > 0;
            }
        }


        /// <summary>
        /// Encode the boolean array into byte array.
        /// </summary>
        /// <param name="">array the boolean array</param>
        /// <param name="">astart boolean start position</param>
        /// <param name="">alength the length of the boolean</param>
        /// <param name="">b the byte array</param>
        /// <param name="">start the start position of the byte array.</param>
        public override void encodeToBytes(Object array, int astart, int alength, byte[] b, int start) {
            if (!(array is bool[])) {
                throw new ArgumentException(
                    CommonResourceBundle.GetString("message_dataNotBoolean"));
            }
            encodeToBytesFromBooleanArray((bool[])array,
                astart,
                alength,
                b,
                start);
        }


        /// <summary>
        /// encode boolean array to the byte array.
        /// </summary>
        /// <param name="">array the boolean array</param>
        /// <param name="">astart boolean start position</param>
        /// <param name="">alength the length of the boolean</param>
        /// <param name="">b the byte array</param>
        /// <param name="">start the start position of the byte array.</param>
        public virtual void encodeToBytesFromBooleanArray(
            bool[] array,
            int astart,
            int alength,
            byte[] b,
            int start) {
            // Same padding rule as encodeToOutputStream. From start, b must have room for
            // getOctetLengthFromPrimitiveLength(alength) octets.
            int unused = ((alength + 4) % 8);
            int diff = (unused == 0) ? 0 : (8 - unused);
            int bitIndex = 4;
            int value_Renamed = (diff << 4);
            int bstop = astart + alength;
            while (astart < bstop) {
                if (array[astart++]) {
                    value_Renamed |= BIT_TABLE[bitIndex];
                }
                if (++bitIndex == 8) {
                    b[start++] = (byte)value_Renamed;
                    bitIndex = 0;
                    value_Renamed = 0;
                }
            }
            // the last byte write to buffer.
            if (bitIndex > 0) {
                // including 4 bits information
                b[start] = (byte)value_Renamed;
            }
        }

        private bool[] generateArrayFromList(SupportClass.ListCollectionSupport array) {
            bool[] returnArray = new bool[array.Count];
            for (int i = 0; i < returnArray.Length; i++) {
                // Every element must be a boxed bool or the cast throws.
                returnArray[i] = (bool)array.Get(i);
            }
            return returnArray;
        }

        /// <summary>
        /// Collects the boolean value of each whitespace delimited word.
        /// </summary>
        private class AnonymousClassWordListener : BuiltInEncodingAlgorithm.WordListener
        {
            private String cb;
            private int start;
            private SupportClass.ListCollectionSupport booleanList;
            private BooleanEncodingAlgorithm enclosingInstance;

            public AnonymousClassWordListener(String cb, int start, SupportClass.ListCollectionSupport booleanList, BooleanEncodingAlgorithm enclosingInstance) {
                InitBlock(cb, start, booleanList, enclosingInstance);
            }

            private void InitBlock(String cb, int start, SupportClass.ListCollectionSupport booleanList, BooleanEncodingAlgorithm enclosingInstance) {
                this.cb = cb;
                this.start = start;
                this.booleanList = booleanList;
                this.enclosingInstance = enclosingInstance;
            }

            public BooleanEncodingAlgorithm Enclosing_Instance {
                get { return enclosingInstance; }
            }

            public virtual void word(int start, int end) {
                // Only the first character decides. A word starting with lowercase 't' is true;
                // anything else, including "True" or "1", is false.
                if (cb[start] == 't') {
                    booleanList.Add(true);
                }
                else {
                    booleanList.Add(false);
                }
            }
        }
    }
}
