using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FastInfosetException = Sysalin.FastInfoset.FastInfosetException;
using EncodingConstants = Sysalin.FastInfoset.EncodingConstants;
using CommonResourceBundle = Sysalin.FastInfoset.CommonResourceBundle;

namespace Sysalin.FastInfoset
{
	internal class Encoder
	{
		public const int CHARACTER_CONTENT_CHUNK_SIZE_CONSTRAINT = 100;

		public const int ATTRIBUTE_VALUE_SIZE_CONSTRAINT = 100;

		public const string UTF_8 = "UTF-8";

		public const string UTF_16BE = "UTF-16BE";

		public const string CHARACTER_ENCODING_SCHEME_SYSTEM_PROPERTY = "Sysalin.FastInfoset.serializer.character-encoding-scheme";

		internal static string _characterEncodingSchemeSystemDefault = UTF_8;

		internal bool _encodingStringsAsUtf8 = true;

		internal int _nonIdentifyingStringOnThirdBitCES;

		internal int _nonIdentifyingStringOnFirstBitCES;

		internal System.Collections.IDictionary _registeredEncodingAlgorithms;

		internal SerializerVocabulary _v;

		internal bool _vIsInternal;

		internal bool _terminate;

		internal int _b; //1-byte

		internal System.IO.Stream _s;

		internal EncodingBufferOutputStream _encodingBufferOutputStream;

		internal char[] _charBuffer;

		// 4K buffer size
		private byte[] _octetBuffer;

		private int _octetBufferIndex;

		internal int attributeValueSizeConstraint = ATTRIBUTE_VALUE_SIZE_CONSTRAINT;

		internal int characterContentChunkSizeContraint = CHARACTER_CONTENT_CHUNK_SIZE_CONSTRAINT;

		// for encoding NBits chars
		internal int _bitsLeftInOctet; //1-byte

		// buffer to encode UTF-8
		internal byte[] _encodingBuffer;

		internal int _encodingBufferIndex;

		public Encoder()
		{
			InitBlock();
			setCharacterEncodingScheme(_characterEncodingSchemeSystemDefault);
		}
		private void InitBlock()
		{
			_encodingBuffer = new byte[512];
			_octetBuffer = new byte[4 * 1024];
			_charBuffer = new char[512];
			_registeredEncodingAlgorithms = new System.Collections.Hashtable();
			attributeValueSizeConstraint = ATTRIBUTE_VALUE_SIZE_CONSTRAINT;
			characterContentChunkSizeContraint = CHARACTER_CONTENT_CHUNK_SIZE_CONSTRAINT;
			_encodingBufferOutputStream = new EncodingBufferOutputStream(this);
		}

		/// <summary> Reset the state
		/// 
		/// </summary>
		public virtual void reset()
		{
			_terminate = false;
			if (_v != null && _vIsInternal)
			{
				_v.Clear();
			}
		}

		/// <summary> Set the character encoding scheme.
		/// <p>
		/// "UTF-8", is the default character encoding scheme.
		/// 
		/// </summary>
		/// <param name="characterEncodingScheme">
		/// For UTF-8 "UTF-8", otherwise "UTF-16BE"
		/// </param>
		/// <seealso cref="getCharacterEncodingScheme()">
		/// </seealso>
		/// <seealso cref="UTF_8">
		/// </seealso>
		/// <seealso cref="UTF_16BE">
		/// </seealso>
		public void setCharacterEncodingScheme(string characterEncodingScheme)
		{
			if (characterEncodingScheme.Equals(UTF_16BE))
			{
				_encodingStringsAsUtf8 = false;
				// These prefix bits mark the UTF-16 alphabet. The UTF-8 settings below leave those
				// bits clear.
				_nonIdentifyingStringOnThirdBitCES = 132;
				// 0x84
				_nonIdentifyingStringOnFirstBitCES = 16; // 0x10
				return ;
			}

			_encodingStringsAsUtf8 = true;
			_nonIdentifyingStringOnThirdBitCES = 128; // 0x80
			_nonIdentifyingStringOnFirstBitCES = 0; // 0x00
		}

		/// <summary>  Get the character encoding scheme.
		/// <p>
		/// 
		/// </summary>
		/// <returns> <code>UTF_8</code>, if the character encoding scheme is
		/// UTF-8.<br>
		/// <code>UTF_16BE</code>, if the character encoding scheme is
		/// UTF-16BE.
		/// 
		/// </returns>
		/// <seealso cref="UTF_8">
		/// </seealso>
		/// <seealso cref="UTF_16BE">
		/// </seealso>
		/// <seealso cref="setCharacterEncodingScheme(String)">
		/// </seealso>
		public string getCharacterEncodingScheme()
		{
			if (!_encodingStringsAsUtf8)
			{
				return UTF_16BE;
			}
			return UTF_8;
		}

		/// <summary> Set the registered encoding algorithms.
		/// 
		/// </summary>
		/// <param name="algorithms">
		/// The map of registered encoding algorithms.
		/// </param>
		/// <seealso cref="getRegisteredEncodingAlgorithms()">
		/// </seealso>
		public void setRegisteredEncodingAlgorithms(System.Collections.IDictionary algorithms)
		{
			_registeredEncodingAlgorithms = algorithms;
			if (_registeredEncodingAlgorithms == null)
			{
				_registeredEncodingAlgorithms = new System.Collections.Hashtable();
			}
		}

		/// <summary>  Get the registered encoding algorithms.
		/// 
		/// </summary>
		/// <returns> algorithms
		/// The map of registered encoding algorithms
		/// </returns>
		/// <seealso cref="setRegisteredEncodingAlgorithms(Map)">
		/// </seealso>
		public System.Collections.IDictionary getRegisteredEncodingAlgorithms()
		{
			return _registeredEncodingAlgorithms;
		}

		/// <summary> Set the external vocabulary for this parser.</summary>
		public void setExternalVocabulary(ReferencedVocabulary referencedVocabulary)
		{
			throw new System.NotSupportedException();
		}

		/// <summary> Set the initial vocabulary for this parser.</summary>
		public void setIntitialVocabulary(Vocabulary initialVocabulary)
		{
			throw new System.NotSupportedException();
		}

		/// <summary> Set the dynamic vocabulary.</summary>
		public void setDynamicVocabulary(Vocabulary dynamicVocabulary)
		{
			throw new System.NotSupportedException();
		}

		/// <summary> Get the dynamic vocabulary.</summary>
		public Vocabulary getDynamicVocabulary()
		{
			throw new System.NotSupportedException();
		}

		/// <summary> Get the final vocabulary.</summary>
		public Vocabulary getFinalVocabulary()
		{
			throw new System.NotSupportedException();
		}

		/// <summary>  Set the OutputStream to encode the FI document to.
		/// <p>
		/// If the stream is not null then the parser will begin to
		/// encode the document.
		/// </summary>
		public void setOutputStream(System.IO.Stream s)
		{
			// Discards any unflushed bytes meant for a previous stream.
			_octetBufferIndex = 0;
			_s = s;
			reset();
		}

		/// <summary> Set the vocabulary that this serializer is to use.</summary>
		public void setVocabulary(SerializerVocabulary vocabulary)
		{
			_v = vocabulary;
			_vIsInternal = false;
		}

		/// <summary>  Set the sizes (in characters) of a character content chunk,
		/// and of an attribute value, over which the processor should
		/// not add the the content or value respectively to the
		/// vocabulary.
		/// </summary>
		/// <param name="size">
		/// The contrained size
		/// </param>
		/// <seealso cref="getCharacterContentChunkSizeLimit()">
		/// </seealso>
		/// <seealso cref="setAttributeValueSizeLimit(int)">
		/// </seealso>
		public void setCharacterContentChunkSizeLimit(int size)
		{
			if (size < 0)
				size = 0;
			characterContentChunkSizeContraint = size;
			// This also sets the attribute limit. Call setAttributeValueSizeLimit afterwards to
			// choose a different one.
			attributeValueSizeConstraint = size;
		}

		/// <summary>  Get the size (in number of characters) of a character
		/// content chunk.
		/// </summary>
		/// <returns> The constraint.
		/// 
		/// </returns>
		/// <seealso cref="setCharacterContentChunkSizeLimit(int)">
		/// </seealso>
		public int getCharacterContentChunkSizeLimit()
		{
			return characterContentChunkSizeContraint;
		}

		/// <summary>  Set the size (in number of characters) of an
		/// attribute value.
		/// </summary>
		/// <param name="size">
		/// The contrained size
		/// </param>
		/// <seealso cref="getAttributeValueSizeLimit()">
		/// </seealso>
		public void setAttributeValueSizeLimit(int size)
		{
			if (size < 0)
				size = 0;
			attributeValueSizeConstraint = size;
		}

		/// <summary>  Get the size (in number of characters) of an
		/// attribute value.
		/// </summary>
		/// <returns> The constraint.
		/// 
		/// </returns>
		/// <seealso cref="setAttributeValueSizeLimit(int)">
		/// </seealso>
		public int getAttributeValueSizeLimit()
		{
			return attributeValueSizeConstraint;
		}

		internal void encodeHeader(bool encodeXmlDecl)
		{
			byte[] b;

			if (encodeXmlDecl)
			{
				b = EncodingConstants.XML_DECLARATION_VALUES[0];
				// The XML declaration bytes go straight to the stream before the binary header,
				// bypassing the buffer. No buffered bytes may be pending at this point.
				_s.Write(b, 0, b.Length);
			}

			b = EncodingConstants.BINARY_HEADER;
			_s.Write(b, 0, b.Length);
		}

		internal void encodeInitialVocabulary()
		{
			// A vocabulary created here is owned by the encoder and is cleared on reuse. A
			// vocabulary from setVocabulary is never cleared here.
			if (_v == null)
			{
				_v = new SerializerVocabulary();
				_vIsInternal = true;
			}
			else if (_vIsInternal)
			{
				_v.Clear();
			}

			if (_v.HasInitialVocabulary())
			{
				// Initial vocabulary is being used
				_b = EncodingConstants.INITIAL_VOCABULARY_FLAG;
				// The flag byte announces that vocabulary fields follow. A zero after the external
				// flag means no other vocabularies are used.
				write(_b);
				SerializerVocabulary iv = _v.GetReadOnlyVocabulary();
				if (iv.HasExternalVocabulary())
				{
					// External vocabulary is being used
					_b = EncodingConstants.INITIAL_VOCABULARY_EXTERNAL_VOCABULARY_FLAG;
					write(_b);

					// Encode a zero to indicate that no other vocabularies are
					// being used
					write(0);
				}

				if (iv.HasExternalVocabulary())
				{
					encodeNonEmptyOctetStringOnSecondBit(_v.GetExternalVocabularyURI());
				}
				return ;
			}
			else if (_v.HasExternalVocabulary())
			{
				// External vocabulary is being used and no initial vocabulary
				// being used
				_b = EncodingConstants.INITIAL_VOCABULARY_FLAG;
				write(_b);
				_b = EncodingConstants.INITIAL_VOCABULARY_EXTERNAL_VOCABULARY_FLAG;
				write(_b);

				// Encode a zero to indicate that no other vocabularies are
				// being used
				write(0);
				encodeNonEmptyOctetStringOnSecondBit(_v.GetExternalVocabularyURI());
				return ;
			}
			// One zero byte means neither an initial nor an external vocabulary.
			write(0); // No initial and no external vocabularies
		}

		internal void encodeDocumentTypeDeclaration(string publicID, string systemID)
		{
			_b = 0xC4; // document type declaration
			if (!string.IsNullOrEmpty(systemID))
			{
				_b |= 0x02;
				// b32 of OtherStringIndex == 1
			}
			if (!string.IsNullOrEmpty(publicID))
			{
				_b |= 0x01; // b31 of OtherStringIndex == 1
			}
			write(_b);

			if (!string.IsNullOrEmpty(systemID))
			{
				encodeIdentifyingNonEmptyStringOnFirstBit(systemID, _v.otherURI);
			}
			if (!string.IsNullOrEmpty(publicID))
			{
				encodeIdentifyingNonEmptyStringOnFirstBit(publicID, _v.otherURI);
			}
		}

		internal void encodeDocumentTermination()
		{
			encodeElementTermination();
			encodeTermination();
			_flushBuffer();
		}

		/// <summary>  encodeElementTermination
		/// 
		/// 
		/// </summary>
		internal void encodeElementTermination()
		{
			_terminate = true;

			// 0xF0 marks one pending element end. A second end in a row becomes 0xFF, a combined
			// byte for both ends. A third end writes that 0xFF out and starts a new pending 0xF0.
			// The byte is only written by encodeTermination or by the next such step.
			if (_b == 0xF0)
			{
				_b = 0xFF;
				return ;
			}
			else if (_b == 0xFF)
			{
				write(0xFF);
			}

			_b = 0xF0;
		}

		internal void encodeTermination()
		{
			// Writes the pending termination byte from encodeElementTermination. Clearing _b and
			// _terminate stops it from being written twice.
			if (_terminate)
			{
				write(_b);
				_b = 0;
				_terminate = false;
			}
		}

		internal void encodeNamespaceAttribute(string prefix, string uri)
		{
			_b = EncodingConstants.NAMESPACE_ATTRIBUTE;
			if (prefix != null && prefix != string.Empty)
				_b |= 0x02;
			if (uri != null && uri != string.Empty)
				_b |= 0x01;
			write(_b);

			if (prefix != null && prefix != string.Empty)
			{
				encodeIdentifyingNonEmptyStringOnFirstBit(prefix, _v.prefix);
			}
			if (uri != null && uri != string.Empty)
			{
				encodeIdentifyingNonEmptyStringOnFirstBit(uri, _v.namespaceName);
			}
		}

		internal void encodeCharacters(char[] ch, int start, int length)
		{
			// Only chunks shorter than the limit go into the table. A limit of 0 keeps every chunk
			// out.
			bool addToTable = (length < characterContentChunkSizeContraint);
			encodeNonIdentifyingStringOnThirdBit(ch, start, length, _v.characterContentChunk, addToTable, true);
		}

		//No clone flag added
		internal void encodeCharactersNoClone(char[] ch, int start, int length)
		{
			bool addToTable = (length < characterContentChunkSizeContraint);
			encodeNonIdentifyingStringOnThirdBit(ch, start, length, _v.characterContentChunk, addToTable, false);
		}

		internal void encodeFourBitCharacters(int id, int[] table, char[] ch, int start, int length)
		{
			// The flag bit 0x10 in 0x98 tells whether the chunk is short enough to be added to the
			// table. The id is shifted two bits so its low bits sit above the two-bit length field
			// written next.
			_b = (length < characterContentChunkSizeContraint) ? 0x98 : 0x88;
			write(_b);

			_b = id << 2;

			encodeNonEmptyFourBitCharacterStringOnSeventhBit(table, ch, start, length);
		}

		//Alphabet
		internal void encodeAlphabetCharacters(string alphabet, char[] ch, int start, int length)
		{
			int id = _v.restrictedAlphabet.Get(alphabet);
			if (id == - 1)
			{
				throw new FastInfosetException(CommonResourceBundle.GetString("message_restrictedAlphabetNotPresent"));
			}
			id += EncodingConstants.RESTRICTED_ALPHABET_APPLICATION_START;

			_b = (length < characterContentChunkSizeContraint) ? 0x98 : 0x88;
			// The id is split across two bytes: its top two bits end this byte, and its low six
			// bits lead the next byte, above the two-bit length field.
			_b |= (id & 0xC0) >> 6;
			write(_b);

			_b = (id & 0x3F) << 2;

			encodeNonEmptyNBitCharacterStringOnSeventhBit(alphabet, ch, start, length);
		}

		internal void encodeProcessingInstruction(string target, string data)
		{
			write(EncodingConstants.PROCESSING_INSTRUCTION);
			encodeIdentifyingNonEmptyStringOnFirstBit(target, _v.otherNCName);

			bool addToTable = (data.Length < characterContentChunkSizeContraint);
			encodeNonIdentifyingStringOnFirstBit(data, _v.otherString, addToTable);
		}

		internal void encodeComment(char[] ch, int start, int length)
		{
			write(EncodingConstants.COMMENT);
			bool addToTable = length < characterContentChunkSizeContraint;
			encodeNonIdentifyingStringOnFirstBit(ch, start, length, _v.otherString, addToTable, true);
		}

		//No clone flag added
		internal void encodeCommentNoClone(char[] ch, int start, int length)
		{
			write(EncodingConstants.COMMENT);
			bool addToTable = length < characterContentChunkSizeContraint;
			encodeNonIdentifyingStringOnFirstBit(ch, start, length, _v.otherString, addToTable, false);
		}

		internal void encodeElementQualifiedNameOnThirdBit(string namespaceURI, string prefix, string localName)
		{
			// Lookup the local name

			LocalNameQualifiedNamesMap.Entry entry;
			// The name is checked in the table before the lookup. When it is missing,
			// lastAssignedIndex is the index just added for it, and localNameIndex stays -1, so
			// the literal name is written out.
			int localNameIndex = _v.localName.obtainIndex(localName);
			if (localNameIndex != - 1)
			{
				// Local name was found
				// Iterate over qualified names to find a mapping a name to this
				// local name
				entry = _v.elementName.obtainEntry(localNameIndex);
				if (entry._valueIndex > 0)
				{
					QualifiedName[] names = entry._value;
					for (int i = 0; i < entry._valueIndex; i++)
					{
						// Uses reference or value equality through the string == operator, so null
						// prefixes match null.
						if (prefix == names[i].prefix && namespaceURI == names[i].namespaceName)
						{
							// Found the element name so write out it's index
							encodeNonZeroIntegerOnThirdBit(names[i].index);
							return ;
						}
					}
				}
			}
			else
			{
				// No entry was found, add a new entry
				entry = _v.elementName.addEntry(_v.localName.lastAssignedIndex);
			}

			encodeLiteralElementQualifiedNameOnThirdBit(namespaceURI, prefix, localName, localNameIndex, entry);
		}

		internal void encodeLiteralElementQualifiedNameOnThirdBit(string namespaceURI, string prefix, string localName, int localNameIndex, LocalNameQualifiedNamesMap.Entry entry)
		{
			// Add the new name
			QualifiedName qn = new QualifiedName(prefix, namespaceURI, localName, string.Empty, _v.elementName.getNextIndex());
			entry.addQualifiedName(qn);

			// Lookup the namespace and prefix from the vocabulary
			int namespaceNameIndex = - 1;
			int prefixIndex = - 1;
			if (namespaceURI != null && namespaceURI != string.Empty)
			{
				namespaceNameIndex = _v.namespaceName.Get(namespaceURI);
				if (namespaceNameIndex == - 1)
				{
					throw new System.IO.IOException(CommonResourceBundle.GetString("message_namespaceURINotIndexed", new System.Object[]{namespaceURI}));
				}

				if (prefix != null && prefix != string.Empty)
				{
					prefixIndex = _v.prefix.Get(prefix);
					if (prefixIndex == - 1)
					{
						throw new System.IO.IOException(CommonResourceBundle.GetString("message_prefixNotIndexed", new System.Object[]{prefix}));
					}
				}
			}

			// ORs onto the caller's prefix bits in _b. The 0x01 bit marks a namespace and 0x02 a
			// prefix, and the prefix is only flagged when a namespace is present.
			_b |= EncodingConstants.ELEMENT_LITERAL_QNAME_FLAG;
			if (namespaceNameIndex >= 0)
			{
				_b |= 0x01;
				if (prefixIndex >= 0)
				{
					_b |= 0x02;
				}
			}
			write(_b);

			if (namespaceNameIndex >= 0)
			{
				if (prefixIndex >= 0)
				{
					encodeNonZeroIntegerOnSecondBitFirstBitOne(prefixIndex);
				}

				encodeNonZeroIntegerOnSecondBitFirstBitOne(namespaceNameIndex);
			}

			if (localNameIndex >= 0)
			{
				encodeNonZeroIntegerOnSecondBitFirstBitOne(localNameIndex);
			}
			else
			{
				encodeNonEmptyOctetStringOnSecondBit(localName);
			}
		}

		internal void encodeAttributeQualifiedNameOnSecondBit(string namespaceURI, string prefix, string localName)
		{
			// Lookup the local name

			LocalNameQualifiedNamesMap.Entry entry;
			int localNameIndex = _v.localName.obtainIndex(localName);
			if (localNameIndex != - 1)
			{
				// Local name was found
				// Iterate over qualified names to find a mapping a name to this
				// local name
				entry = _v.attributeName.obtainEntry(localNameIndex);
				if (entry._valueIndex > 0)
				{
					QualifiedName[] names = entry._value;
					for (int i = 0; i < entry._valueIndex; i++)
					{
						if (prefix == names[i].prefix && namespaceURI == names[i].namespaceName)
						{
							// Found the attribute name so write out it's index
							encodeNonZeroIntegerOnSecondBitFirstBitZero(names[i].index);
							return ;
						}
					}
				}
			}
			else
			{
				// No entry was found, add a new entry
				entry = _v.attributeName.addEntry(_v.localName.lastAssignedIndex);
			}

			encodeLiteralAttributeQualifiedNameOnSecondBit(namespaceURI, prefix, localName, localNameIndex, entry);
		}

		internal bool encodeLiteralAttributeQualifiedNameOnSecondBit(string namespaceURI, string prefix, string localName, int localNameIndex, LocalNameQualifiedNamesMap.Entry entry)
		{
			// Lookup namespace and prefix in vocabulary
			int namespaceNameIndex = - 1;
			int prefixIndex = - 1;
			if (namespaceURI != null && namespaceURI != string.Empty)
			{
				namespaceNameIndex = _v.namespaceName.Get(namespaceURI);
				if (namespaceNameIndex == - 1)
				{
					// An xmlns namespace that is not in the table returns false, so the caller can
					// handle it. Any other namespace that is not indexed throws.
					if (namespaceURI == EncodingConstants.XMLNS_NAMESPACE_NAME)
					{
						return false;
					}
					else
						throw new System.IO.IOException(CommonResourceBundle.GetString("message_namespaceURINotIndexed", new System.Object[]{namespaceURI}));
				}

				if (prefix != string.Empty && prefix != null)
				{
					prefixIndex = _v.prefix.Get(prefix);
					if (prefixIndex == - 1)
					{
						throw new System.IO.IOException(CommonResourceBundle.GetString("message_prefixNotIndexed", new System.Object[]{prefix}));
					}
				}
			}

			// Add the new name
			QualifiedName qn = new QualifiedName(prefix, namespaceURI, localName, string.Empty, _v.attributeName.getNextIndex());
			entry.addQualifiedName(qn);

			// Encode as a literal
			_b = EncodingConstants.ATTRIBUTE_LITERAL_QNAME_FLAG;
			if (namespaceURI != string.Empty && namespaceURI != null)
			{
				_b |= 0x01;
				if (prefix != null && prefix != string.Empty)
				{
					_b |= 0x02;
				}
			}
			write(_b);

			if (namespaceNameIndex >= 0)
			{
				if (prefixIndex >= 0)
				{
					encodeNonZeroIntegerOnSecondBitFirstBitOne(prefixIndex);
				}

				encodeNonZeroIntegerOnSecondBitFirstBitOne(namespaceNameIndex);
			}
			else if (namespaceURI != null && namespaceURI != string.Empty)
			{
				encodeNonEmptyOctetStringOnSecondBit("xml");
				encodeNonEmptyOctetStringOnSecondBit("http://www.w3.org/XML/1998/namespace");
			}

			if (localNameIndex >= 0)
			{
				encodeNonZeroIntegerOnSecondBitFirstBitOne(localNameIndex);
			}
			else
			{
				encodeNonEmptyOctetStringOnSecondBit(localName);
			}

			return true;
		}

		/// <summary> Encode a non-empty string index that can be non-identifying of
		/// a vocabulary string.
		/// 
		/// <p>
		/// 
		/// If the string is not found in the vocabulary and it is identifying
		/// then this method encodes the string an octet string literal.
		/// </summary>
		/// <param name="s">
		/// The string to encode.
		/// </param>
		/// <param name="map">
		/// The map to use in encoding.
		/// </param>
		/// <param name="addToTable">
		/// If true the string is added to the vocabulary.
		/// </param>
		internal void encodeNonIdentifyingStringOnFirstBit(string s, StringIntMap map, bool addToTable)
		{
			// Encode the string as an index of a non-identifying string
			if (s == null || s.Length == 0)
			{
				// 0xFF marks an empty or null string.
				write(0xFF);
				return ;
			}

			if (addToTable)
			{
				int i = map.obtainIndex(s);
				if (i == - 1)
				{
					// When obtainIndex returns -1 the string has just been added, and 0x40 tells
					// the reader to add it too. A found string is sent as its index instead.
					_b = 0x40 | _nonIdentifyingStringOnFirstBitCES;
					encodeNonEmptyCharacterStringOnFifthBit(s);
					return ;
				}
				encodeNonZeroIntegerOnSecondBitFirstBitOne(i);
			}
			else
			{
				_b = _nonIdentifyingStringOnFirstBitCES;
				encodeNonEmptyCharacterStringOnFifthBit(s);
			}
		}

		internal void encodeNonIdentifyingStringOnFirstBit(string s, CharArrayIntMap map, bool addToTable)
		{
			if (s == null || s.Length == 0)
			{
				write(0xFF);
				return ;
			}

			if (addToTable)
			{
				char[] ch = s.ToCharArray();
				int l = s.Length;
				int i = map.obtainIndex(ch, 0, l, false);
				if (i == - 1)
				{
					_b = 0x40 | _nonIdentifyingStringOnFirstBitCES;
					encodeNonEmptyCharacterStringOnFifthBit(ch, 0, l);
					return ;
				}
				encodeNonZeroIntegerOnSecondBitFirstBitOne(i);
			}
			else
			{
				_b = _nonIdentifyingStringOnFirstBitCES;
				encodeNonEmptyCharacterStringOnFifthBit(s);
			}
		}

		internal void encodeNonIdentifyingStringOnFirstBit(char[] array, int start, int length, CharArrayIntMap map, bool addToTable, bool clone)
		{
			if (length == 0)
			{
				write(0xFF);
				return ;
			}

			if (addToTable)
			{
				int idx = map.obtainIndex(array, start, length, clone);
				if (idx == - 1)
				{
					_b = 0x40 | _nonIdentifyingStringOnFirstBitCES;
					encodeNonEmptyCharacterStringOnFifthBit(array, start, length);
					return ;
				}

				// This branch sets 0x80 directly before the index write, unlike the string
				// overload.
				_b = 0x80;
				encodeNonZeroIntegerOnSecondBitFirstBitOne(idx);
			}
			else
			{
				_b = _nonIdentifyingStringOnFirstBitCES;
				encodeNonEmptyCharacterStringOnFifthBit(array, start, length);
			}
		}

		internal void encodeNonIdentifyingStringOnFirstBit(string URI, int id, System.Object data)
		{
			if (URI != null)
			{
				id = _v.encodingAlgorithm.Get(URI);
				if (id == - 1)
				{
					throw new EncodingAlgorithmException(CommonResourceBundle.GetString("message_EncodingAlgorithmURI", new System.Object[]{URI}));
				}
				// Table indexes are offset into the application range of algorithm ids.
				id += EncodingConstants.ENCODING_ALGORITHM_APPLICATION_START;

				// A registered algorithm encodes objects. Without one, only raw byte[] data can be
				// written for the id.
				EncodingAlgorithm ea = (EncodingAlgorithm) _registeredEncodingAlgorithms[URI];
				if (ea != null)
				{
					encodeAIIObjectAlgorithmData(URI, id, data, ea);
				}
				else
				{
					if (data is byte[])
					{
						byte[] b = (byte[]) data;
						encodeAIIOctetAlgorithmData(id, b, 0, b.Length);
						return ;
					}

					throw new EncodingAlgorithmException(CommonResourceBundle.GetString("message_nullEncodingAlgorithmURI"));
				}

				return ;
			}

			// Built-in ids up to CDATA choose the array type from the id. Ids between the
			// built-ins and the application start are reserved and throw.
			if (id <= BuiltInEncodingAlgorithmFactory.CDATA_ALGORITHM_ID)
			{
				EncodingAlgorithm ea = BuiltInEncodingAlgorithmFactory.table[id];

				int length = 0;
				switch (id)
				{
					case BuiltInEncodingAlgorithmFactory.HEXADECIMAL_ALGORITHM_ID: 
						length = ((byte[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.BASE64_ALGORITHM_ID: 
						length = ((byte[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.SHORT_ALGORITHM_ID: 
						length = ((short[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.INT_ALGORITHM_ID: 
						length = ((int[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.LONG_ALGORITHM_ID: 
						length = ((long[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.BOOLEAN_ALGORITHM_ID: 
						length = ((bool[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.FLOAT_ALGORITHM_ID: 
						length = ((float[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.DOUBLE_ALGORITHM_ID: 
						length = ((double[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.UUID_ALGORITHM_ID: 
						length = ((long[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.CDATA_ALGORITHM_ID: 
						throw new System.NotSupportedException(CommonResourceBundle.GetString("message_CDATA"));
					default: 
						throw new EncodingAlgorithmException(CommonResourceBundle.GetString("message_UnsupportedBuiltInAlgorithm", new System.Object[]{id}));
				}
				encodeAIIBuiltInAlgorithmData(id, data, 0, length);
			}
			else if (id >= EncodingConstants.ENCODING_ALGORITHM_APPLICATION_START)
			{
				if (data is byte[])
				{
					byte[] b = (byte[]) data;
					encodeAIIOctetAlgorithmData(id, b, 0, b.Length);
					return ;
				}
				throw new EncodingAlgorithmException(CommonResourceBundle.GetString("message_nullEncodingAlgorithmURI"));
			}
			else
			{
				throw new EncodingAlgorithmException(CommonResourceBundle.GetString("message_identifiers10to31Reserved"));
			}
		}

		internal void encodeAIIOctetAlgorithmData(int id, byte[] d, int start, int length)
		{
			// The id is split across two bytes: its high nibble goes into this byte, and its low
			// nibble sits above the four-bit length field written next.
			write(0x30 | ((id & 0xF0) >> 4));
			_b = (id & 0x0F) << 4;

			encodeNonZeroOctetStringLengthOnFifthBit(length);
			write(d, start, length);
		}

		internal void encodeAIIObjectAlgorithmData(string URI, int id, System.Object data, EncodingAlgorithm ea)
		{
			write(0x30 | ((id & 0xF0) >> 4));
			_b = (id & 0x0F) << 4;

			_encodingBufferOutputStream.Reset();
			// The algorithm writes into _encodingBuffer through the wrapper stream.
			// _encodingBufferIndex then holds the encoded byte count, so the Reset before it must
			// not be removed.
			ea.encodeToOutputStream(data, _encodingBufferOutputStream);

			encodeNonZeroOctetStringLengthOnFifthBit(_encodingBufferIndex);
			write(_encodingBuffer, 0, _encodingBufferIndex);
		}

		internal void encodeAIIBuiltInAlgorithmData(int id, System.Object o, int start, int length)
		{
			write(0x30 | ((id & 0xF0) >> 4));
			_b = (id & 0x0F) << 4;

			int octetLength = BuiltInEncodingAlgorithmFactory.table[id].getOctetLengthFromPrimitiveLength(length);
			encodeNonZeroOctetStringLengthOnFifthBit(octetLength);
			// The built-in algorithm writes directly into _octetBuffer, so space must be reserved
			// first. The index is then advanced by the precomputed octet length.
			ensureSize(octetLength);
			BuiltInEncodingAlgorithmFactory.table[id].encodeToBytes(o, start, length, _octetBuffer, _octetBufferIndex);
			_octetBufferIndex += octetLength;
		}

		internal void encodeNonIdentifyingStringOnThirdBit(char[] array, int start, int length, CharArrayIntMap map, bool addToTable, bool clone)
		{
			if (addToTable)
			{
				int idx = map.obtainIndex(array, start, length, clone);
				if (idx == - 1)
				{
					// 0x10 tells the reader to add the chunk to the table, and the encoding-scheme
					// bits come from the setter.
					_b = 0x10 | _nonIdentifyingStringOnThirdBitCES;
					encodeNonEmptyCharacterStringOnSeventhBit(array, start, length);
					return ;
				}

				// 0xA0 sets the index form. The index then fills the bits from the fourth bit
				// down.
				_b = 0xA0;
				encodeNonZeroIntegerOnFourthBit(idx);
			}
			else
			{
				_b = _nonIdentifyingStringOnThirdBitCES;
				encodeNonEmptyCharacterStringOnSeventhBit(array, start, length);
			}
		}

		internal void encodeNonIdentifyingStringOnThirdBit(string URI, int id, System.Object data)
		{
			if (URI != null)
			{
				id = _v.encodingAlgorithm.Get(URI);
				if (id == - 1)
				{
					throw new EncodingAlgorithmException(CommonResourceBundle.GetString("message_EncodingAlgorithmURI", new System.Object[]{URI}));
				}
				id += EncodingConstants.ENCODING_ALGORITHM_APPLICATION_START;

				EncodingAlgorithm ea = (EncodingAlgorithm) _registeredEncodingAlgorithms[URI];
				if (ea != null)
				{
					encodeCIIObjectAlgorithmData(URI, id, data, ea);
				}
				else
				{
					if (data is byte[])
					{
						byte[] b = (byte[]) data;
						encodeCIIOctetAlgorithmData(id, b, 0, b.Length);
						return ;
					}

					throw new EncodingAlgorithmException(CommonResourceBundle.GetString("message_nullEncodingAlgorithmURI"));
				}

				return ;
			}

			if (id <= BuiltInEncodingAlgorithmFactory.CDATA_ALGORITHM_ID)
			{
				int length = 0;
				switch (id)
				{
					case BuiltInEncodingAlgorithmFactory.HEXADECIMAL_ALGORITHM_ID: 
						length = ((byte[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.BASE64_ALGORITHM_ID: 
						length = ((byte[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.SHORT_ALGORITHM_ID: 
						length = ((short[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.INT_ALGORITHM_ID: 
						length = ((int[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.LONG_ALGORITHM_ID: 
						length = ((long[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.BOOLEAN_ALGORITHM_ID: 
						length = ((bool[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.FLOAT_ALGORITHM_ID: 
						length = ((float[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.DOUBLE_ALGORITHM_ID: 
						length = ((double[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.UUID_ALGORITHM_ID: 
						length = ((long[]) data).Length;
						break;

					case BuiltInEncodingAlgorithmFactory.CDATA_ALGORITHM_ID: 
						throw new System.NotSupportedException(CommonResourceBundle.GetString("message_CDATA"));
					default: 
						throw new EncodingAlgorithmException(CommonResourceBundle.GetString("message_UnsupportedBuiltInAlgorithm", new System.Object[]{id}));
				}
				encodeCIIBuiltInAlgorithmData(id, data, 0, length);
			}
			else if (id >= EncodingConstants.ENCODING_ALGORITHM_APPLICATION_START)
			{
				if (data is byte[])
				{
					byte[] b = (byte[]) data;
					encodeCIIOctetAlgorithmData(id, b, 0, b.Length);
					return ;
				}
				throw new EncodingAlgorithmException(CommonResourceBundle.GetString("message_nullEncodingAlgorithmURI"));
			}
			else
			{
				throw new EncodingAlgorithmException(CommonResourceBundle.GetString("message_identifiers10to31Reserved"));
			}
		}

		internal void encodeNonIdentifyingStringOnThirdBit(string URI, int id, byte[] b, int start, int length)
		{
			if (URI != null)
			{
				id = _v.encodingAlgorithm.Get(URI);
				if (id == - 1)
				{
					throw new EncodingAlgorithmException(CommonResourceBundle.GetString("message_EncodingAlgorithmURI", new System.Object[]{URI}));
				}
				id += EncodingConstants.ENCODING_ALGORITHM_APPLICATION_START;
			}

			encodeCIIOctetAlgorithmData(id, b, start, length);
		}

		internal void encodeCIIOctetAlgorithmData(int id, byte[] d, int start, int length)
		{
			// The top two bits of the id go here and the low six bits lead the next byte. This
			// only works for ids below 256.
			write(0x8C | ((id & 0xC0) >> 6));
			_b = (id & 0x3F) << 2;

			encodeNonZeroOctetStringLengthOnSenventhBit(length);
			write(d, start, length);
		}

		internal void encodeCIIObjectAlgorithmData(string URI, int id, System.Object data, EncodingAlgorithm ea)
		{
			write(0x8C | ((id & 0xC0) >> 6));
			_b = (id & 0x3F) << 2;

			_encodingBufferOutputStream.Reset();
			ea.encodeToOutputStream(data, _encodingBufferOutputStream);

			encodeNonZeroOctetStringLengthOnSenventhBit(_encodingBufferIndex);
			write(_encodingBuffer, 0, _encodingBufferIndex);
		}

		internal void encodeCIIBuiltInAlgorithmData(int id, System.Object o, int start, int length)
		{
			write(0x8C | ((id & 0xC0) >> 6));
			_b = (id & 0x3F) << 2;

			int octetLength = BuiltInEncodingAlgorithmFactory.table[id].getOctetLengthFromPrimitiveLength(length);
			encodeNonZeroOctetStringLengthOnSenventhBit(octetLength);
			ensureSize(octetLength);
			BuiltInEncodingAlgorithmFactory.table[id].encodeToBytes(o, start, length, _octetBuffer, _octetBufferIndex);
			_octetBufferIndex += octetLength;
		}

		internal void encodeCIIBuiltInAlgorithmDataAsCDATA(char[] c, int start, int length)
		{
			write(0x8C);
			// The CDATA id is small enough that its high bits are zero, so the first byte stays
			// 0x8C.
			_b = BuiltInEncodingAlgorithmFactory.CDATA_ALGORITHM_ID << 2;

			// CDATA text is always sent as UTF-8, whatever encoding scheme is set.
			length = encodeUTF8String(c, start, length);
			encodeNonZeroOctetStringLengthOnSenventhBit(length);
			write(_encodingBuffer, 0, length);
		}

		/// <summary> Encode a non-empty string index that is identifying of a vocabulary
		/// string.
		/// 
		/// 
		/// </summary>
		/// <param name="s">
		/// The string to encode.
		/// </param>
		/// <param name="map">
		/// The map to use in encoding.
		/// </param>
		internal void encodeIdentifyingNonEmptyStringOnFirstBit(string s, StringIntMap map)
		{
			int i = map.obtainIndex(s);
			if (i == - 1)
			{
				encodeNonEmptyOctetStringOnSecondBit(s);
				return ;
			}
			encodeNonZeroIntegerOnSecondBitFirstBitOne(i);
		}

		/// <summary>  Encode a non-empty octet string.
		/// <p>
		/// The minimum length is one and the <code>length - 1</code> is
		/// encoded.
		/// 
		/// 
		/// </summary>
		/// <param name="s">
		/// The octet encoded value of a string to encode.
		/// </param>
		internal void encodeNonEmptyOctetStringOnSecondBit(string s)
		{
			int length = encodeUTF8String(s);
			encodeNonZeroOctetStringLengthOnSecondBit(length);
			write(_encodingBuffer, 0, length);
		}

		/// <summary> Encode a non-zero octet string value.
		/// 
		/// <p>
		/// 
		/// If the non-zero octet string value is greater than 64 then a number
		/// of bits are written to the encoder stream such that the remaining
		/// number of octets to be read is encoded in the subsequent 4 octets.
		/// 
		/// </summary>
		/// <param name="length">
		/// The non-zero octet string value
		/// </param>
		internal void encodeNonZeroOctetStringLengthOnSecondBit(int length)
		{
			// The length is sent as length - 1 in one byte for 1..64. For 65..320 a 64 marker is
			// followed by length - 65. Above that, 0x60 is followed by four big-endian bytes of
			// length - 321. Example: 300 gives 64, 235.
			if (length < 65)
			{
				write(length - 1);
			}
			else if (length < 321)
			{
				write(64);
				write(length - 65);
			}
			else
			{
				write(0x60);
				length -= 321;
				write(SupportClass.URShift(length, 24));
				write((length >> 16) & 0xFF);
				write((length >> 8) & 0xFF);
				write((length >> 0) & 0xFF);
			}
		}

		internal void encodeNonEmptyCharacterStringOnFifthBit(string s)
		{
			int length = _encodingStringsAsUtf8?encodeUTF8String(s):encodeUtf16String(s);
			encodeNonZeroOctetStringLengthOnFifthBit(length);
			write(_encodingBuffer, 0, length);
		}

		internal void encodeNonEmptyCharacterStringOnFifthBit(char[] array, int start, int length)
		{
			length = _encodingStringsAsUtf8?encodeUTF8String(array, start, length):encodeUtf16String(array, start, length);
			encodeNonZeroOctetStringLengthOnFifthBit(length);
			write(_encodingBuffer, 0, length);
		}


		internal void encodeNonZeroOctetStringLengthOnFifthBit(int length)
		{
			// The low four bits are added onto the prefix already in _b. For 1..8, the low bits
			// carry length - 1. For 9..264, the 8 flag is followed by length - 9. Otherwise the 12
			// flag is followed by four bytes of length - 265. Example: 20 gives _b|8, 11.
			if (length < 9)
			{
				write(_b | (length - 1));
			}
			else if (length < 265)
			{
				write(_b | 8);
				write(length - 9);
			}
			else
			{
				write(_b | 12);
				length -= 265;
				write(SupportClass.URShift(length, 24));
				write((length >> 16) & 0xFF);
				write((length >> 8) & 0xFF);
				write((length >> 0) & 0xFF);
			}
		}

		internal void encodeNonEmptyCharacterStringOnSeventhBit(char[] array, int start, int length)
		{
			length = _encodingStringsAsUtf8?encodeUTF8String(array, start, length):encodeUtf16String(array, start, length);
			encodeNonZeroOctetStringLengthOnSenventhBit(length);
			write(_encodingBuffer, 0, length);
		}

		internal void encodeNonEmptyFourBitCharacterStringOnSeventhBit(int[] table, char[] ch, int start, int length)
		{
			int charPairs = length / 2;
			int charSingle = length % 2;
			encodeNonZeroOctetStringLengthOnSenventhBit(charPairs + charSingle);
			ensureSize(charPairs + charSingle);

			int encodedChar = 0;
			for (int c = 0; c < charPairs; c++)
			{
				// Packs two table entries per byte, with the first in the high nibble. A negative
				// table entry marks a character outside the set, and it makes the combined value
				// negative.
				encodedChar = (table[ch[start++]] << 4 | table[ch[start++]]);
				if (encodedChar < 0)
				{
					throw new FastInfosetException(CommonResourceBundle.GetString("message_characterOutofAlphabetRange"));
				}
				_octetBuffer[_octetBufferIndex++] = (byte) encodedChar;
			}

			if (charSingle == 1)
			{
				// An odd final character is padded with 0x0F in the low nibble.
				encodedChar = (table[ch[start]] << 4 | 0x0F);
				if (encodedChar < 0)
				{
					throw new FastInfosetException(CommonResourceBundle.GetString("message_characterOutofAlphabetRange"));
				}
				_octetBuffer[_octetBufferIndex++] =(byte) encodedChar;
			}
		}

		internal void encodeNonEmptyNBitCharacterStringOnSeventhBit(string alphabet, char[] ch, int start, int length)
		{
			// Compute the number of bits per character
			int bitsPerCharacter = 1;
			// Chooses the smallest bit width whose range is larger than the alphabet size.
			// Example: 10 characters need 4 bits, since 2^4 = 16 > 10.
			while ((1 << bitsPerCharacter) <= alphabet.Length)
			{
				bitsPerCharacter++;
			}

			// Compute the number of octets required
			int totalBits = length * bitsPerCharacter;
			int octetsTotal = totalBits / 8;
			int octetsRemainder = totalBits % 8;
			// Rounds up to whole octets. Example: 5 characters at 4 bits = 20 bits, so 3 octets
			// with 4 bits left over.
			int octets = octetsTotal + ((octetsRemainder > 0) ? 1 : 0);

			encodeNonZeroOctetStringLengthOnSenventhBit(octets);
			// This must follow the length write, which used _b for its prefix. The packed bits
			// then start from an empty octet.
			resetBits();
			ensureSize(octets);

			// For each character find in the alphabet, starting at the
			// highest bit, the sequence of bits
			int j = 0;
			for (int i = 0; i < length; i++)
			{
				char c = ch[start + i];
				for (j = 0; j < alphabet.Length; j++)
				{
					if (c == alphabet[j])
						break;
				}
				if (j == alphabet.Length)
				{
					throw new FastInfosetException(CommonResourceBundle.GetString("message_characterOutofAlphabetRange"));
				}
				writeBits(bitsPerCharacter, j);
			}

			if (octetsRemainder > 0)
			{
				// Fills the unused low bits of the last partial octet with ones before writing it.
				// Example: 4 bits used means 0x0F is ORed in.
				_b |= ((1 << (8 - octetsRemainder)) - 1);
				write(_b);
			}
		}

		public void resetBits()
		{
			_bitsLeftInOctet = 8;
			_b = 0;
		}

		internal void writeBits(int bits, int v)
		{
			while (bits > 0)
			{
				// Takes the bits of v from high to low, places each at the next free bit of _b,
				// and writes out every full octet.
				int bit = ((v & (1 << (--bits))) > 0) ? 1 : 0;
				_b |= (bit << (--_bitsLeftInOctet));
				if (_bitsLeftInOctet == 0)
				{
					write(_b);
					_bitsLeftInOctet = 8;
					_b = 0;
				}
			}
		}

		internal void encodeNonZeroOctetStringLengthOnSenventhBit(int length)
		{
			// The two-bit field is added onto _b. For 1..2 it carries length - 1. For 3..258,
			// value 2 is followed by length - 3. Otherwise value 3 is followed by four bytes of
			// length - 259.
			if (length < 3)
			{
				write(_b | (length - 1));
			}
			else if (length < 259)
			{
				write(_b | 2);
				write(length - 3);
			}
			else
			{
				write(_b | 3);
				length -= 259;
				write(SupportClass.URShift(length, 24));
				write((length >> 16) & 0xFF);
				write((length >> 8) & 0xFF);
				write((length >> 0) & 0xFF);
			}
		}

		/// <summary> Encoder a non-zero integer value on the second bit with the first
		/// bit set to one..
		/// 
		/// <p>
		/// 
		/// If the value is greater than 64 then a number of bits are written to
		/// the encoder stream such that value is encoded in the subsequent 2 or
		/// 4 octets.
		/// 
		/// </summary>
		/// <param name="value">
		/// The non-zero int value
		/// </param>
		internal void encodeNonZeroIntegerOnSecondBitFirstBitOne(int i)
		{
			// Index 1..63 fits in one byte under the 0x80 flag. Up to 8255, the value minus 64
			// fills 13 bits over two bytes. Otherwise the value minus 8256 uses the 0xE0 form over
			// three bytes. Example: 100 gives C0 24.
			if (i < 64)
			{
				write(0x80 | i);
			}
			else if (i < 8256)
			{
				i -= 64;
				_b = 0xC0 | (i >> 8);
				write(_b);
				write(i & 0xFF);
			}
			else
			{
				i -= 8256;
				_b = 0xE0 | (i >> 16);
				write(_b);
				write((i >> 8) & 0xFF);
				write(i & 0xFF);
			}
		}

		/// <summary> Encoder a non-zero integer value on the second bit or higher with
		/// the first bit set to zero..
		/// 
		/// <p>
		/// 
		/// If the value is greater than 64 then a number of bits are written to
		/// the encoder stream such that value is encoded in the subsequent 2 or
		/// 4 octets.
		/// 
		/// </summary>
		/// <param name="value">
		/// The non-zero int value
		/// </param>
		internal void encodeNonZeroIntegerOnSecondBitFirstBitZero(int i)
		{
			if (i < 64)
			{
				write(i);
			}
			else if (i < 8256)
			{
				i -= 64;
				_b = 0x40 | (i >> 8);
				write(_b);
				write(i & 0xFF);
			}
			else
			{
				i -= 8256;
				_b = 0x60 | (i >> 16);
				write(_b);
				write((i >> 8) & 0xFF);
				write(i & 0xFF);
			}
		}

		/// <summary> Encode a non-zero integer value on the third bit, or higher.
		/// 
		/// 
		/// If the value is greater than 32 then a number of bits are written to
		/// the encoder stream such that value is encoded in the subsequent 1, 2
		/// or 3 octets.
		/// 
		/// </summary>
		/// <param name="value">
		/// The non-zero int value
		/// </param>
		internal void encodeNonZeroIntegerOnThirdBit(int i)
		{
			// The ranges stack as 32, 32 + 2048, then 2080 + 2^18. Each form is ORed onto the
			// prefix in _b, so _b must hold only the caller's high bits before the call.
			if (i < 32)
			{
				write(_b | i);
			}
			else if (i < 2080)
			{
				i -= 32;
				_b |= 0x20 | (i >> 8);
				write(_b);
				write(i & 0xFF);
			}
			else if (i < 526368)
			{
				i -= 2080;
				_b |= 0x28 | (i >> 16);
				write(_b);
				write((i >> 8) & 0xFF);
				write(i & 0xFF);
			}
			else
			{
				i -= 526368;
				_b |= 0x30;
				write(_b);
				write(i >> 16);
				write((i >> 8) & 0xFF);
				write(i & 0xFF);
			}
		}

		/// <summary> Encode a non-zero integer value on the fourth bit, of higher.
		/// 
		/// <p>
		/// 
		/// If the value is greater than 16 then a number of bits are written to
		/// the encoder stream such that value is encoded in the subsequent 1, 2
		/// or 3 octets.
		/// 
		/// </summary>
		/// <param name="value">
		/// The non-zero int value
		/// </param>
		internal void encodeNonZeroIntegerOnFourthBit(int i)
		{
			// These are the same steps as the third-bit form shifted one bit: 16, then 16 + 1024,
			// then 1040 + 2^18, with the flags 0x10, 0x14 and 0x18.
			if (i < 16)
			{
				write(_b | i);
			}
			else if (i < 1040)
			{
				i -= 16;


				_b |= (0x10 | (i >> 8));
				write(_b);
				write(i & 0xFF);
			}
			else if (i < 263184)
			{
				i -= 1040;
				_b |= (0x14 | (i >> 16));
				write(_b);
				write((i >> 8) & 0xFF);
				write(i & 0xFF);
			}
			else
			{
				i -= 263184;
				_b |= 0x18;
				write(_b);
				write(i >> 16);
				write((i >> 8) & 0xFF);
				write(i & 0xFF);
			}
		}

		/// <summary>  Encode a non-empty UTF-8 string as an octet string
		/// with a prefix.
		/// <p>
		/// The minimum length is one and the length - 1 is encoded.
		/// 
		/// </summary>
		/// <param name="b">
		/// The byte used to prefix the octet string for
		/// lengths < 0B01**[8][4].
		/// 
		/// </param>
		/// <param name="s">
		/// The string value to encode.
		/// 
		/// </param>
		/// <param name="constants">
		/// An array of integers containing the constants used to
		/// determine the
		/// encoding. The array contains, in order, integers for the
		/// small string size (e.g, 65), large string size (e.g.,
		/// 257) and the bits to be prefixed to the string for
		/// medium and large strings.
		/// 
		/// </param>
		internal void encodeNonEmptyUTF8StringAsOctetString(int b, string s, int[] constants)
		{
			char[] ch = (s).ToCharArray();
			encodeNonEmptyUTF8StringAsOctetString(b, ch, 0, ch.Length, constants);
		}

		internal void encodeNonEmptyUTF8StringAsOctetString(int b, char[] ch, int start, int length, int[] constants)
		{
			length = encodeUTF8String(ch, start, length);
			encodeNonZeroOctetStringLength(b, length, constants);
			write(_encodingBuffer, 0, length);
		}

		internal void encodeNonZeroOctetStringLength(int b, int length, int[] constants)
		{
			// constants[0] and constants[1] are the small and medium size limits. constants[2] and
			// constants[3] are the flags for the medium and large forms.
			if (length < constants[0])
			{
				write(b | (length - 1));
			}
			else if (length < constants[1])
			{
				write(b | constants[2]);
				write(length - constants[0]);
			}
			else
			{
				write(b | constants[3]);
				length -= constants[1];
				write(SupportClass.URShift(length, 24));
				write((length >> 16) & 0xFF);
				write((length >> 8) & 0xFF);
				write((length >> 0) & 0xFF);
			}
		}

		/// <summary> Encode a non-zero integer value.
		/// 
		/// <p>
		/// 
		/// If the value is greater than some constant the number of octets and
		/// octet marked with a prefix as indicated by the constants.
		/// 
		/// </summary>
		/// <param name="b">
		/// the prefix.
		/// </param>
		/// <param name="value">
		/// the integer value.
		/// </param>
		/// <param name="constants">
		/// The constants to use to encode the value.
		/// </param>
		/// <seealso cref="encodeNonZeroInteger(int,int,int[])">
		/// </seealso>
		internal void encodeNonZeroInteger(int b, int i, int[] constants)
		{
			// constants[0..2] are the range limits and constants[3..5] are the flag bits for the
			// two-, three- and four-byte forms. Values at or above 0x100000 are rejected.
			if (i < constants[0])
			{
				write(b | i);
			}
			else if (i < constants[1])
			{
				i -= constants[0];

				write(b | constants[3] | (i >> 8));
				write(i & 0xFF);
			}
			else if (i < constants[2])
			{
				i -= constants[1];
				write(b | constants[4] | (i >> 16));
				write((i >> 8) & 0xFF);
				write(i & 0xFF);
			}
			else if (i < 0x00100000)
			{
				i -= constants[2];
				write(b | constants[5]);
				write(i >> 16);
				write((i >> 8) & 0xFF);
				write(i & 0xFF);
			}
			else
			{
				throw new System.IO.IOException(CommonResourceBundle.GetString("message_integerMaxSize", new System.Object[]{0x00100000}));
			}
		}

		/// <summary> Encode a string as UTF-8 characters.
		/// 
		/// 
		/// </summary>
		/// <param name="s">
		/// The string value to encode.
		/// 
		/// </param>
		/// <returns> the length of the UTF-8 encoded string.
		/// </returns>
		protected int encodeUTF8String(string s)
		{
			int length = s.Length;
			if (length < _charBuffer.Length)
			{
				for (int i = 0; i < length; i++)
				{
					_charBuffer[i] = s[i];
				}

				return encodeUTF8String(_charBuffer, 0, length);
			}
			else
			{
				char[] ch = (s).ToCharArray();
				return encodeUTF8String(ch, 0, length);
			}
		}

		/// <summary>  Encode an array of characters as UTF-8 characters.
		/// <p>
		/// The encoded value is stored in _encodingBuffer.
		/// 
		/// </summary>
		/// <param name="ch">
		/// The characters to encode.
		/// 
		/// </param>
		/// <param name="start">
		/// The start position within the characters to encode.
		/// 
		/// </param>
		/// <param name="length">
		/// The length of characters to encode.
		/// 
		/// </param>
		/// <returns> The length of the encode UTF-8 string
		///
		///
		///
		/// 3.2 Character Encoding Algorithm
		///
		/// The translation from characters to UTF-8 encoded characters is a
		/// transliteration. Within this algorithm, an output byte is a byte in
		/// the encoded output. The algorithm does not modify any surrogates as
		/// they are treated as characters.
		///
		///For each character do
		///
		///1. If the character value is less than or equal to 7F[16], then
		///output a byte that has the same value as the specified character.
		///
		///2. Else, if the character value is less than or equal to 7FF[16],
		///then output two bytes using the following algorithm.
		///
		///   2.1 Let X denote the character value
		///   2.2 Set the first output byte to the logical OR of C0[16] and the
		///       four most significant bits of X. X must not be greater than
		///       7FF[16]
		///   2.3 Set the second output byte to the logical OR of 80[16] and the
		///       six least significant bits of X.
		///
		///3. Else, if the character value is less than or equal to FFFF[16],
		///then output three bytes using the following algorithm.
		///
		///   3.1 Let X denote the character value
		///   3.2 Set the first output byte to the logical OR of E0[16] and the
		///       four most significant bits of X. X must not be greater than
		///       FFFF[16]
		///   3.3 Set the second output byte to the logical OR of 80[16] and the
		///       six following four-bit partition of X.
		///   3.4 Set the third output byte to the logical OR of 80[16] and the
		///       six least significant bits of X.
		///
		///4. Else, output four bytes pair of characters using the following
		///algorithm.
		///
		///   4.1 Let X denote the three bytes resulting from the subtraction of
		///       10000[16] from the character value, then
		///   4.2 Set the surrogate pair S = D800 0000 + XH + XL where XH and XL
		///       are the high and low parts of X, respectively.
		///   4.3 Set the first output byte to the logical OR of 80[16] and the
		///       highest four bits of the three most significant octet of the
		///       high surrogate, SH. SH must not be greater than 1F[16].
		///   4.4 Set the second output byte to the logical OR of 80[16] and the
		///       sixth least significant bits of the three most significant
		///       octet of the high surrogate, SH.
		///   4.5 Set the second output byte to the logical OR of 80[16] and the
		///       four most significant bits of SL where and the two least
		///       significant bits of the three most significant octet of the
		///       low surrogate, SL.
		///   4.6 Set the second output byte to the logical OR of 80[16] and the
		///       sixth least significant bits of SL.
		///
		///End for each
		///
		/// </returns>
		protected int encodeUTF8String(char[] ch, int start, int length)
		{
			ensureEncodingBufferSizeForUtf8String(length);
			int bpos = 0;
			int end = start + length;
			// Walks ch[start..start+length) into _encodingBuffer and returns the byte count. A
			// surrogate char takes the four-byte branch and consumes the next char as its pair, so
			// the caller must supply both halves inside the range.
			while (end != start)
			{
				int c = ch[start++];
				if (c < 0x80)
				{
					_encodingBuffer[bpos++] = (byte) c;
				}
				else if (c < 0x800)
				{
					_encodingBuffer[bpos++] = (byte) (0xC0 | (c >> 6));
					_encodingBuffer[bpos++] = (byte) (0x80 | (c & 0x3F));
				}
				else if (c <= 0xFFFF)
				{
					if (!char.IsHighSurrogate((char) c) && !char.IsLowSurrogate((char) c))
					{
						_encodingBuffer[bpos++] = (byte) (0xE0 | c >> 12);
						_encodingBuffer[bpos++] = (byte) (0x80 | ((c >> 6) & 0x3F));
						_encodingBuffer[bpos++] = (byte) (0x80 | (c & 0x3F));
					}
					else
					{
						// The helper reads ch[start] as the low half, and start already points
						// past the high half. Advancing start once more skips the low half, and
						// bpos moves by the four bytes written.
						encodeCharacterAsUtf8FourByte(c, ch, start, end, bpos);
						bpos += 4;
						start++;
					}
            	}
            }
            return bpos;
        }

        private void encodeCharacterAsUtf8FourByte(int c, char[] ch, int chpos, int chend, int bpos)
        {
            char lowSurrogateCharacter = ch[chpos];
            // Combines the two 10-bit halves and adds 0x10000. Example: D83D DE00 gives (0x3D <<
            // 10 | 0x200) + 0x10000 = 0x1F600, written as F0 9F 98 80.
            int uPrime = ((((c & 0x03ff) << 10) | (lowSurrogateCharacter & 0x03ff)) + 0x10000);
            if (uPrime < 0 || uPrime >= 0x200000)
                throw new EncoderFallbackException();
            
		    _encodingBuffer[bpos++] = (byte) (0xF0 | uPrime >> 18);
            _encodingBuffer[bpos++] = (byte) (0x80 | ((uPrime >> 12) & 0x3F));
            _encodingBuffer[bpos++] = (byte) (0x80 | ((uPrime >> 6) & 0x3F));
            _encodingBuffer[bpos++] = (byte) (0x80 | (uPrime & 0x3F));
        }

        internal int encodeUtf16String(string s)
        {
            int length = s.Length;
            if (length < _charBuffer.Length)
            {
                s.CopyTo(0, _charBuffer, 0, length);
                return encodeUtf16String(_charBuffer, 0, length);
            }
            else
            {
                char[] ch = ((string)s).ToCharArray();
                return encodeUtf16String(ch, 0, length);
            }
        }


		/// <summary>  Write out an integer value.
		/// 
		/// <p>
		/// 
		/// When the number of octets in the buffer exceeds a threshold the
		/// content of the buffer will be be flushed to the output stream.
		/// 
		/// </summary>
		/// <param name="i">
		/// The integer value to be written
		/// </param>
		protected void write(int i)
		{
			// When the buffer is full, the whole buffer is flushed before storing the byte, so the
			// index restarts at 1. Bytes written through ensureSize/resize can push the buffer
			// beyond 4K, and this check still uses the current length.
			if (_octetBufferIndex < _octetBuffer.Length)
			{
				_octetBuffer[_octetBufferIndex++] = (byte)i;
			}
			else
			{
				_s.Write(_octetBuffer, 0, _octetBuffer.Length);
				_octetBufferIndex = 1;
				_octetBuffer[0] = (byte) i;
			}
		}

		/// <summary>  Write out the content of a byte array
		/// 
		/// <p>
		/// 
		/// The content of the buffer will be be flushed to the output stream.
		/// 
		/// </summary>
		/// <param name="b">
		/// The byte array
		/// </param>
		/// <param name="start">
		/// The start position of the byte array to write
		/// </param>
		/// <param name="length">
		/// The length of bytes to write
		/// </param>
		private void write(byte[] b, int start, int length)
		{
			int newIndex = _octetBufferIndex + length;
			// Copies into the buffer only when the data fits strictly below its end. Otherwise the
			// pending bytes go out first and then the data is written straight to the stream,
			// which keeps the output order.
			if (newIndex < _octetBuffer.Length)
			{
				System.Buffer.BlockCopy(b, start, _octetBuffer, _octetBufferIndex, length);
				_octetBufferIndex = newIndex;
			}
			else
			{
				if (_octetBufferIndex > 0)
				{
					_s.Write(_octetBuffer, 0, _octetBufferIndex);
				}

				_s.Write(b, start, length);
				_octetBufferIndex = 0;
			}
		}


		/// <summary> Flush the octet stream buffer.</summary>
		internal void flush()
		{
			_flush();
		}

		internal void writeToBuffer(byte[] b, int length)
		{
			ensureSize(length);
			System.Buffer.BlockCopy(b, 0, _octetBuffer, _octetBufferIndex, length);
			_octetBufferIndex += length;
		}

		private void ensureSize(int length)
		{
			if (_octetBufferIndex + length > _octetBuffer.Length)
			{
				// Grows to 1.5 times the needed size plus one. Example: index 4000 with 200 more
				// bytes gives (4200 * 3) / 2 + 1 = 6301.
				resize(((_octetBufferIndex + length) * 3) / 2 + 1);
			}
		}

		private void resize(int length)
		{
			byte[] newBuffer = new byte[length];
			System.Buffer.BlockCopy(_octetBuffer, 0, newBuffer, 0, _octetBufferIndex);
			_octetBuffer = newBuffer;
		}

		private void _flushBuffer()
		{
			if (_octetBufferIndex > 0)
			{
				_s.Write(_octetBuffer, 0, _octetBufferIndex);
				_octetBufferIndex = 0;
			}
		}

		private void _flush()
		{
			_flushBuffer();
			_s.Flush();
		}

		internal void ensureEncodingBufferSizeForUtf8String(int length)
		{
			// One UTF-16 char never yields more than four UTF-8 bytes: a surrogate pair is two
			// chars giving four bytes, and a BMP char gives at most three. So length * 4 is a safe
			// upper bound. The buffer is replaced, not grown, so earlier contents are not kept.
			int neededLength = length*4; //maxmimum is 4-times
			if (_encodingBuffer.Length < neededLength)
			{
				_encodingBuffer = new byte[neededLength];

			}
		}

		internal void ensureEncodingBufferSizeForUtf16String(int length)
		{
			// Every char becomes exactly two bytes, high byte first.
			int neededLength = length*2; //maxmimum is 2-times
			if (_encodingBuffer.Length < neededLength)
			{
				_encodingBuffer = new byte[neededLength];
			}
		}

		/// <summary> Encode a string as UTF-16 characters.
		/// 
		/// 
		/// </summary>
		/// <param name="ch">
		/// The characters to encode.
		/// 
		/// </param>
		/// <param name="start">
		/// The start position within the characters to encode.
		/// 
		/// </param>
		/// <param name="length">
		/// The length of characters to encode.
		/// 
		/// </param>
		/// <returns> the length of the encode UTF-16 string
		/// </returns>
		internal int encodeUtf16String(char[] ch, int start, int length)
		{
			int bpos = 0;
			ensureEncodingBufferSizeForUtf16String(length);
			for (int end = start + length; start < end; start++)
			{
				int c = ch[start];
				// Big-endian
				_encodingBuffer[bpos++] = (byte)(c >> 8);
				_encodingBuffer[bpos++] = (byte)c;
			}

			return bpos;
		}

		public static string getPrefixFromQualifiedName(string qName)
		{
			// With no colon the prefix is empty. Only the first colon counts.
			int colonIndex = qName.IndexOf(':');
			string prefix = string.Empty;
			if (colonIndex != - 1)
			{
				prefix = qName.Substring(0, colonIndex);
			}
			return prefix;
		}

		static Encoder()
		{
			string scheme = System_Renamed.getProperty(CHARACTER_ENCODING_SCHEME_SYSTEM_PROPERTY, _characterEncodingSchemeSystemDefault);
			// Only an exact UTF-16BE value changes the default. Any other value leaves UTF-8.
			if (scheme.Equals(UTF_16BE))
			{
				_characterEncodingSchemeSystemDefault = UTF_16BE;
			}
		}

		internal sealed class EncodingBufferOutputStream : System.IO.Stream
		{
			private void  InitBlock(Encoder enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private Encoder enclosingInstance;
			public Encoder Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}

			public override bool CanRead
			{
				get { return false; }
			}

			public override bool CanWrite
			{
				get { return true; }
			}

			public override bool CanSeek
			{
				get { return false; }
			}

			public override int Read(byte[] buffer, int offset, int count)
			{
				throw new System.NotSupportedException();
			}

			public override void Close()
			{
				base.Close();
			}

			public override long Length
			{
				get { return Enclosing_Instance._encodingBufferIndex; }
			}

			public override void Flush()
			{
			}

			public override void SetLength(long value)
			{
				throw new System.NotSupportedException();
			}

			public override long Position
			{
				get
				{
					throw new System.NotSupportedException();
				}
				set
				{
					throw new System.NotSupportedException();
				}
			}

			public override long Seek(long offset, System.IO.SeekOrigin origin)
			{
				throw new System.NotSupportedException();
			}

			public EncodingBufferOutputStream(Encoder enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}

			public void WriteByte(int b)
			{
				if (Enclosing_Instance._encodingBufferIndex < Enclosing_Instance._encodingBuffer.Length)
				{
					Enclosing_Instance._encodingBuffer[Enclosing_Instance._encodingBufferIndex++] = (byte) b;
				}
				else
				{
					// Grows by doubling. The Max keeps the new size at least as large as the
					// current index.
					byte[] newBuffer = new byte[System.Math.Max(Enclosing_Instance._encodingBuffer.Length << 1, Enclosing_Instance._encodingBufferIndex)];
					System.Buffer.BlockCopy(Enclosing_Instance._encodingBuffer, 0, newBuffer, 0, Enclosing_Instance._encodingBufferIndex);
					Enclosing_Instance._encodingBuffer = newBuffer;
					Enclosing_Instance._encodingBuffer[Enclosing_Instance._encodingBufferIndex++] = (byte) b;
				}
			}

		    public override void WriteByte(byte value) 
		    {
		        WriteByte((int)value);
		    }

		    public override void Write(byte[] b, int off, int len)
		    {
		        // Check for arraystoreexception, illegalargumentexception
			    // and nullpointerexceptions as 0K operations
				if (off < 0 || off > b.Length ||
					len < 0 || off + len > b.Length || off + len < 0) 
				{
		            throw new System.IndexOutOfRangeException();
				}

				if (len == 0)
				{
					return;
				}
			       
		        int lengthNeeded = Enclosing_Instance._encodingBufferIndex + len;
		        if (lengthNeeded > Enclosing_Instance._encodingBuffer.Length)
		        {
				    // Grows to whichever is larger, double the size or the exact length needed.
				    byte[] newBuffer = new byte[System.Math.Max(Enclosing_Instance._encodingBuffer.Length<<1,lengthNeeded)];
		            System.Buffer.BlockCopy(Enclosing_Instance._encodingBuffer, 0, newBuffer, 0, Enclosing_Instance._encodingBufferIndex);
		            Enclosing_Instance._encodingBuffer = newBuffer;
		        }
		        
		        System.Buffer.BlockCopy(b, off, Enclosing_Instance._encodingBuffer, Enclosing_Instance._encodingBufferIndex, len);
		        Enclosing_Instance._encodingBufferIndex = lengthNeeded;
		    }

		    public void Reset()
			{
                Enclosing_Instance._encodingBufferIndex = 0;
			}
		}
	}
}
