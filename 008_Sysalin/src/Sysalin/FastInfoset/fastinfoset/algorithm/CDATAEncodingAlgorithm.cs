using System;
using System.Text;
using System.IO;
using SupportClass = Support.SupportClass;

namespace Sysalin.FastInfoset.fastinfoset.algorithm
{
	/// <summary>
	/// CDATAEncodingAlgorithm is an EncondingAlgorithm
	/// which converts character content to UTF-8 bytes
	/// and back.
	/// </summary>
	internal class CDATAEncodingAlgorithm:BuiltInEncodingAlgorithm
	{

		/// <summary>
		/// decode the byte array into data.
		/// </summary>
		/// <param name="">b the byte array.</param>
		/// <param name="">start the start position of the byte array</param>
		/// <param name="">length the length of the bytearray.</param>
		/// <returns>the data decoded from bytearray.</returns>
		public override object decodeFromBytes(byte[] b, int start, int length)
		{
			// Returns a char[], not a string, so callers cast the result accordingly.
			return Encoding.UTF8.GetChars(b, start, length);
		}

		/// <summary>
		/// decode the byte array from the input stream and
		/// return the data.
		/// </summary>
		/// <param name="">s the input stream</param>
		/// <returns>the data</returns>
		public override object decodeFromInputStream(Stream s)
		{
			// Decoding from a stream is unsupported; only byte arrays are decoded.
			throw new NotSupportedException(CommonResourceBundle.GetString("message_notImplemented"));
		}

		/// <summary>
		/// encode the data into byte array
		/// </summary>
		/// <param name="">data</param>
		/// <param name="">s</param>
		public override void encodeToOutputStream(Object data, Stream s) {
			if (!(data is char[])) {
				throw new ArgumentException(CommonResourceBundle.GetString("message_dataNotCharArray"));
			}
			char[] ch = (char[]) data;
			// The whole char array is encoded; there is no offset or count here.
			byte[] b = Encoding.UTF8.GetBytes(ch, 0, ch.Length);
			s.Write(b, 0, b.Length);
		}

		/// <summary>
		/// convert the character array into data.
		/// </summary>
		/// <param name="">ch the character array.</param>
		/// <param name="">start the start position of the array</param>
		/// <param name="">length the length of the array</param>
		/// <returns>the data byte array.</returns>
		public override object convertFromCharacters(char[] ch, int start, int length)
		{
			// Empty input returns an empty byte array without calling the encoder.
			if (length == 0)
			{
				return new byte[0];
			}
			// Despite the name, the result is UTF-8 bytes, for example "é" gives 2 bytes.
			return Encoding.UTF8.GetBytes(ch, start, length);
		}

		/// <summary>
		/// convert the data to the StringBuilder of character
		/// </summary>
		/// <param name="">data the data</param>
		/// <param name="">s the StringBuiler of the character</param>
		public override void convertToCharacters(object data, StringBuilder s)
		{
			if (data == null)
			{
				return ;
			}
			// data must be a byte[] or the cast throws InvalidCastException.
			byte[] bdata = (byte[]) data;
			if (bdata.Length == 0)
			{
				return ;
			}
			convertToCharacters(bdata, 0, bdata.Length, s);
		}

		/// <summary>
		/// convert the byte array into character
		/// </summary>
		/// <param name="">data the byte array.</param>
		/// <param name="">offset the start position of the byte array.</param>
		/// <param name="">count the length of the byte array.</param>
		/// <param name="">s the StringBuilder to hold the characters.</param>
		public void convertToCharacters(byte[] data, int offset, int count, StringBuilder s)
		{
			// Bytes are decoded as UTF-8 and appended after whatever s already holds.
			char[] c = Encoding.UTF8.GetChars(data, offset, count);
			s.Append(c);
		}

		/// <summary>
		/// get prime length.
		/// </summary>
		/// <param name="">octetLength the byte length</param>
		/// <returns>the prime length</returns>
		public override int getPrimtiveLengthFromOctetLength(int octetLength)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// get the length of byte
		/// </summary>
		/// <param name="">primitiveLength the primitive length</param>
		/// <returns>the length of byte.</returns>
		public override int getOctetLengthFromPrimitiveLength(int primitiveLength)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// encode the data into byte arrray.
		/// </summary>
		/// <param name="">array the data array</param>
		/// <param name="">astart the start position of from data</param>
		/// <param name="">alength the length of the data array.</param>
		/// <param name="">b the byte array</param>
		/// <param name="">start start position</param>
		public override void  encodeToBytes(Object array, int astart, int alength, byte[] b, int start)
		{
            if (!(array is char[]))
            {
				throw new ArgumentException(CommonResourceBundle.GetString("message_dataNotCharArray"));
			}
            
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            // From start, b must have room for the UTF-8 form of the chars; GetBytes throws
            // ArgumentException if it does not.
            Encoding.UTF8.GetBytes((char[])array, astart, alength, b, start);
		}
	}
}
