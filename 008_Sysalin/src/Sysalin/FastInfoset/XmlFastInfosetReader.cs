/*
 * Exposes a FastInfoset pull parser (StAXDocumentParser) through the standard XmlReader API.
 * Factory methods and constructors create or re-point one parser, and Read advances it while
 * RefreshReaderState turns each parser event into an XmlNodeType, a qualified name, a has-value
 * flag and a depth offset. Attribute navigation places the reader on attributes of the current
 * start element by tracking an attribute index and a depth offset, without advancing the parser.
 * Data and Value decode the current text or attribute lazily and cache the result until the next
 * move. Typed, base64 and binHex readers build on these; base64 and binHex chunk reads keep
 * leftover bytes in _base64Block between calls, and WriteNode replays a subtree onto an XmlWriter.
 */
using System;
using System.IO;
using System.Collections;
using System.Resources;
using System.Reflection;

namespace Sysalin.FastInfoset {
    using System.Xml;

    /// <summary>
    /// Direct StAX support for FastInfoset data. 
    /// </summary>
    internal sealed class XmlFastInfosetReader : XmlReader {

        /// <summary>
        /// Rejects a null stream, then builds a reader with a fresh NameTable. Through the
        /// constructor chain closeInput ends up false, so Close leaves the caller's stream open.
        /// </summary>
        public static XmlReader Create(Stream input) {
            if (input == null) {
                throw new ArgumentNullException("input");
            }
            return new XmlFastInfosetReader(input);
        }

        /// <summary>
        /// A null settings object is replaced by defaults. Only NameTable and CloseInput are taken
        /// from the settings. When validation is requested, the reader is passed to the inherited
        /// XmlReader.Create(XmlReader, XmlReaderSettings), and the caller receives that wrapping
        /// reader rather than this one.
        /// </summary>
        public static XmlReader Create(Stream input, XmlReaderSettings settings) {
            if (input == null) {
                throw new ArgumentNullException("input");
            }
            if (settings == null) {
                settings = new XmlReaderSettings();
            }            
            XmlFastInfosetReader reader = new XmlFastInfosetReader(input, settings.NameTable, settings.CloseInput);
            if (settings.ValidationType != ValidationType.None) {
                return Create(reader, settings);
            }
            return reader;
        }

        public static XmlReader Create(string inputFileName, XmlReaderSettings settings) {
            if (inputFileName == null) {
                throw new ArgumentNullException("inputFileName");
            }
            if (settings == null) {
                settings = new XmlReaderSettings();
            }
            // The settings are cloned so that forcing CloseInput to true does not change the
            // caller's settings object.
            settings = settings.Clone();
            settings.CloseInput = true;
            // FileMode.Open requires an existing file. The reader owns this stream, and closing
            // the reader closes it.
            FileStream stream = new FileStream(inputFileName, FileMode.Open);
            try {
                return Create(stream, settings);
            }
            catch {
                stream.Close();
                throw;
            }
        }

        /// <summary>
        /// Same ownership rule as the settings overload: the opened file is handed over with
        /// closeInput set to true.
        /// </summary>
        public static XmlReader Create(string inputFileName) {
            if (inputFileName == null) {
                throw new ArgumentNullException("inputFileName");
            }
            FileStream stream = new FileStream(inputFileName, FileMode.Open);
            try {
                return new XmlFastInfosetReader(stream, true);
            }
            catch {
                stream.Close();
                throw;
            }
        }

        /// <summary>
        /// Every constructor ends in the four-argument constructor, so _closeInput is always set
        /// explicitly and its field initializer never survives construction.
        /// </summary>
        public XmlFastInfosetReader(Stream input)
            : this(input, new NameTable()) {
        }

        public XmlFastInfosetReader(Stream input, XmlNameTable nameTable)
            : this(input, nameTable, false) {
        }

        public XmlFastInfosetReader(Stream input, bool closeInput) :
            this(input, new NameTable(), closeInput) {
        }        

        /// <summary>
        /// _closeInput is set before Init because Init may create the parser, and Close later reads
        /// this flag.
        /// </summary>
        public XmlFastInfosetReader(Stream input, XmlNameTable nameTable, bool closeInput) {
            _closeInput = closeInput;
            Init(input, nameTable);
        }

        /// <summary>
        /// Builds a reader with no input yet. Init receives a null name table and creates a new
        /// NameTable, and the parser is constructed with a null stream, so an Init overload must
        /// supply input before reading.
        /// </summary>
        public XmlFastInfosetReader()
            : this((Stream)null, null, false) {
        }

        /// <summary>
        /// Reuses the current name table. Init(Stream, XmlNameTable) replaces a null table with a
        /// new one.
        /// </summary>
        public void Init(Stream input) {
            Init(input, _nameTable);
        }

        public void Init(Stream input, bool closeInput) {
            _closeInput = closeInput;
            Init(input, _nameTable);
        }

        /// <summary>
        /// The first call creates the parser bound to the stream and the name table. Later calls
        /// reuse that parser and pass it only the new stream through setInputStream. Reader state
        /// such as the node type and the caches is not reset here; ResetState or Clear does that.
        /// </summary>
        public void Init(Stream input, XmlNameTable nameTable) {
            _input = input;
            if (nameTable != null) {
                _nameTable = nameTable;
            }
            else {
                _nameTable = new NameTable();
            }
            if (_internalParser == null) {
                _internalParser = new StAXDocumentParser(input, _nameTable);
                return;
            }
            _internalParser.setInputStream(input);
        }

        public void Init(byte[] input, int offset, int length) {
            Init(input, offset, length, _nameTable);
        }

        /// <summary>
        /// _input becomes Stream.Null so Close always has an object to close when _closeInput is
        /// true. An existing parser is given the slice of length bytes starting at offset through
        /// setInput.
        /// </summary>
        public void Init(byte[] input, int offset, int length, XmlNameTable nameTable) {
            _input = Stream.Null;
            if (nameTable != null) {
                _nameTable = nameTable;
            }
            else {
                _nameTable = new NameTable();
            }
            if (_internalParser == null) {
                _internalParser = new StAXDocumentParser(_nameTable);
                return;
            }
            _internalParser.setInput(input, offset, length);
        }

        /// <summary>
        /// Drops the stream reference, resets the reader's own position fields, and then clears the
        /// parser. The parser must already exist, which every constructor ensures.
        /// </summary>
        public void Clear() {
            _input = null;
            this.privateResetState();
            _internalParser.clear();
        }

        /// <summary>
        /// The single parser that every navigation call delegates to. Init creates it once and
        /// reuses it for later inputs.
        /// </summary>
        StAXDocumentParser _internalParser;        
        /// <summary>
        /// The stream that Close shuts when _closeInput is true. It is Stream.Null for byte-array
        /// input and null after Clear.
        /// </summary>
        Stream _input;

        /// <summary>
        /// Name of the current node. It comes from the parser for elements, from the attribute
        /// table while on an attribute, is synthesized for DTD and PI nodes, and is __emptyQName at
        /// the end of the document or after a reset.
        /// </summary>
        QualifiedName _qName;
        /// <summary>
        /// Asked from the parser on every access, so it describes the parser's current event and
        /// not the attribute the reader is placed on.
        /// </summary>
        public override int AttributeCount => _internalParser.getAttributeCount();

        /// <summary>
        /// -1 while the reader is on the node itself, and otherwise the index of the attribute
        /// being visited. Value, Data and the typed readers test it to decide whether to advance
        /// past content afterwards.
        /// </summary>
        int _currentAttributeIndex = -1;

        public override string BaseURI => string.Empty;

        public override bool CanReadBinaryContent =>

                                        // Built-in capabilities of reader...
                                        true;

        public override bool CanResolveEntity =>

                                    // reader cannot resolve DTD entities.
                                    false;

        /// <summary>
        /// Cached decoded value of the current node or attribute. Null means not yet computed, and
        /// every move clears it.
        /// </summary>
        private object _data;

        /// <summary>
        /// Returns the cached object if there is one. On an attribute that has not been read yet,
        /// it first decodes the attribute via ReadAttributeValue. For a node, algorithm-encoded
        /// text becomes the parser's decoded object (for example an array), plain text is cached as
        /// both string and object, and a node without text caches an empty string but returns null.
        /// </summary>
        internal object Data {
            get {
                if (_data != null) {
                    return _data;
                }
                else if (_currentAttributeIndex >= 0) {
                    // Decoding happens only while still on the Attribute node. After
                    // ReadAttributeValue the node type is Text and its results are already cached.
                    if (_nodeType == XmlNodeType.Attribute) {
                        ReadAttributeValue();
                    }
                    // A null decoded object falls back to the attribute's string form.
                    return _data ?? _dataAsString;
                }
                else {
                    if (_internalParser.getTextAlgorithmBytes() != null) {
                        _data = _internalParser.convertEncodingAlgorithmDataToObject();
                    }
                    else if (_internalParser.hasText()) {
                        _dataAsString = _internalParser.getText();
                        _data = _dataAsString;
                        _hasValue = true;
                    }
                    else {
                        _dataAsString = string.Empty;
                    }
                    return _data;
                }
            }
        }

        /// <summary>
        /// Backs HasValue. It is set per event by RefreshReaderState, set to true when an attribute
        /// is selected, and also set to true when Data reads plain text.
        /// </summary>
        bool _hasValue;
        /// <summary>
        /// Added to the parser's stack count to form Depth: 0 on an element, 1 on an attribute,
        /// text-like node, PI, DTD or end element, and 2 on an attribute's value. For example, with
        /// _stackCount 3, an element reports 3, its first attribute 4, and that attribute's value
        /// 5.
        /// </summary>
        int _depthIncrement;
        public override int Depth => _internalParser._stackCount + _depthIncrement;

        private bool _closeInput = true;

        public bool CloseInput {
            get => _closeInput;
            set => _closeInput = value;
        }

        /// <summary>
        /// True once the parser reports that no further event is available.
        /// </summary>
        public override bool EOF {
            get {
                return (!_internalParser.hasNext());
            }
        }

        XmlNodeType _nodeType;
        public override bool HasValue => _hasValue;

        public override bool IsDefault => false;

        /// <summary>
        /// Because this is always false, ReadElementContentAs always reads into the element and
        /// then requires a text node followed by an end tag.
        /// </summary>
        public override bool IsEmptyElement =>

                                // Reader does not support fragments, so no
                                // elements can be empty by definition!
                                false;
        public override string LocalName => _qName.localName;

        /// <summary>
        /// Passes straight through to the parser's block-length limit; the reader keeps no copy of
        /// the value.
        /// </summary>
        public int MaxNodeContentLength {
            get {
                return _internalParser.getMaxBlockLength();
            }
            set {
                _internalParser.setMaxBlockLength(value);
            }
        }

        /// <summary>
        /// Passes straight through to the parser's depth limit, so the value can be changed between
        /// Init calls without rebuilding the parser.
        /// </summary>
        public int MaxDepth {
            get {
                return _internalParser.getMaxDepth();
            }
            set {
                _internalParser.setMaxDepth(value);
            }
        }

        /// <summary>
        /// Computed on every access from _qName, with the reader's name table passed to build the
        /// qualified string.
        /// </summary>
        public override string Name {
            get {
                return _qName.getQNameString(_nameTable);
            }
        }

        public override string NamespaceURI => _qName.namespaceName;

        XmlNameTable _nameTable;
        public override XmlNameTable NameTable => _nameTable;

        /// <summary>
        /// Indexed directly by the parser's event code in RefreshReaderState, so the order of
        /// entries must match the parser's event constants. END_DOCUMENT maps to None, which is
        /// also what stops WriteNode's loop.
        /// </summary>
        private XmlNodeType[] __eventNodeTypeMap = new XmlNodeType[] {

                                           // START_ELEMENT
                                           XmlNodeType.Element,

                                           // END_ELEMENT
                                           XmlNodeType.EndElement,

                                           // PROCESSING_INSTRUCTION
                                           XmlNodeType.ProcessingInstruction,

                                           // CHARACTERS
                                           XmlNodeType.Text,

                                           // COMMENT
                                           XmlNodeType.Comment,

                                           // START_DOCUMENT
                                           XmlNodeType.Document,

                                           // END_DOCUMENT
                                           XmlNodeType.None,

                                           // ENTITY_REFERENCE
                                           XmlNodeType.EntityReference,

                                           // ATTRIBUTE
                                           XmlNodeType.Attribute,

                                           // DTD
                                           XmlNodeType.DocumentType,

                                           // CDATA
                                           XmlNodeType.CDATA,

                                           // SPACE
                                           XmlNodeType.Whitespace
                                       };

        public override XmlNodeType NodeType => _nodeType;

        public override string Prefix => _qName.prefix;

        public override char QuoteChar => '\"';

        public override ReadState ReadState => _readState;

        /// <summary>
        /// Reads the attribute by position without moving the reader, unlike MoveToAttribute.
        /// </summary>
        public override string this[int i] {
            get {
                return _internalParser.getAttributeText(i);
            }
        }

        public override string this[string localname, string namespaceURI] {
            get {
                return _internalParser.getAttributeText(namespaceURI, localname);
            }
        }

        /// <summary>
        /// Passes a null namespace, whereas GetAttribute(string) passes an empty string, so the
        /// parser decides how each of them matches.
        /// </summary>
        public override string this[string name] {
            get {
                return _internalParser.getAttributeText(null, name);
            }
        }

        /// <summary>
        /// String form of the current value. Null means not yet computed; it starts out empty.
        /// </summary>
        string _dataAsString = string.Empty;
        /// <summary>
        /// Returns empty when the node has no value, and otherwise the cached string. On an
        /// attribute, it decodes through ReadAttributeValue. Otherwise it fetches the parser's
        /// text, turning null into an empty string, and caches it until the next move.
        /// </summary>
        public override string Value {
            get {
                if (!_hasValue) {
                    return string.Empty;
                }
                if (_dataAsString != null) {
                    return _dataAsString;
                }
                if (_currentAttributeIndex >= 0) {
                    ReadAttributeValue();
                    return _dataAsString;
                }
                if ((_dataAsString = _internalParser.getText()) == null) {
                    _dataAsString = string.Empty;
                }
                return _dataAsString;
            }
        }

        /// <summary>
        /// Resolved by asking the parser's getURI for the literal key "xml:lang".
        /// </summary>
        public override string XmlLang => _internalParser.getURI("xml:lang");

        /// <summary>
        /// Matched without regard to case, so "Preserve" yields XmlSpace.Preserve. Any other value,
        /// or no value at all, yields None.
        /// </summary>
        public override XmlSpace XmlSpace {
            get {
                string space = _internalParser.getURI("xml:space");
                if (space == null) {
                    return XmlSpace.None;
                }
                if (space.ToLower() == "preserve") {
                    return XmlSpace.Preserve;
                }
                else if (space.ToLower() == "default") {
                    return XmlSpace.Default;
                }
                return XmlSpace.None;
            }
        }

        /// <summary>
        /// Adds fixed strings to the name table, so later lookups of these names return the same
        /// atomized instances.
        /// </summary>
        private void InitializeNameTable() {
            _nameTable.Add("xml");
            _nameTable.Add("xml:space");
            _nameTable.Add("default");
            _nameTable.Add("preserve");
            _nameTable.Add("xmlns");
        }

        /// <summary>
        /// Runs at most once: after the state becomes Closed, further calls do nothing. The
        /// underlying stream is closed only when this reader owns it.
        /// </summary>
        public override void Close() {
            if (_readState != ReadState.Closed) {
                _readState = ReadState.Closed;
                if (_closeInput) {
                    _input.Close();
                }
            }
        }

        public override string GetAttribute(int i) {
            return _internalParser.getAttributeText(i);
        }



        /// <summary>
        /// Passes an empty namespace to the parser, which takes the namespace first and the local
        /// name second.
        /// </summary>
        public override string GetAttribute(string name) {
            return _internalParser.getAttributeText(string.Empty, name);
        }



        /// <summary>
        /// The argument order is swapped on purpose: the parser's lookup takes the namespace before
        /// the name.
        /// </summary>
        public override string GetAttribute(string name, string namespaceURI) {
            return _internalParser.getAttributeText(namespaceURI, name);
        }
        


        /// <summary>
        /// Prefix resolution is delegated entirely to the parser's in-scope bindings.
        /// </summary>
        public override string LookupNamespace(string prefix) {
            return _internalParser.getURI(prefix);
        }

        /// <summary>
        /// A valid index places the reader on that attribute and clears both caches, so Data and
        /// Value decode this attribute lazily. -1 returns to the element by rebuilding state from
        /// the parser. Any other value throws. With two attributes, 1 is accepted, 2 throws, and -1
        /// goes back to the element.
        /// </summary>
        public override void MoveToAttribute(int i) {

            if (i < AttributeCount && i >= 0) {
                _currentAttributeIndex = i;
                _qName = _internalParser.getAttributeQName(i);
                _hasValue = true;
                _nodeType = XmlNodeType.Attribute;
                _depthIncrement = 1;
                _data = null;
                _dataAsString = null;
            }
            else if (i == -1) {
                _depthIncrement = 0;
                RefreshReaderState();
            }
            else {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Linear search by the parser's attribute name with ordinal string equality. The first
        /// match wins, and on failure the position is unchanged.
        /// </summary>
        public override bool MoveToAttribute(string name) {
            for (int i = 0; i < AttributeCount; ++i) {
                if (_internalParser.getAttributeName(i) == name) {
                    this.MoveToAttribute(i);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Both the local name and the namespace must match. A null ns matches only an attribute
        /// whose namespace compares equal to null.
        /// </summary>
        public override bool MoveToAttribute(string name, string ns) {
            for (int i = 0; i < AttributeCount; ++i) {
                if (_internalParser.getAttributeLocalName(i) == name &&
                   _internalParser.getAttributeNamespace(i) == ns) {
                    this.MoveToAttribute(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Succeeds only while the parser sits on START_ELEMENT. It then drops the attribute
        /// position and depth offset and rebuilds state from the parser, so it works from an
        /// attribute or from an attribute's value.
        /// </summary>
        public override bool MoveToElement() {
            if (_internalParser.getEventType() != StAXDocumentParser.START_ELEMENT) {
                return false;
            }
            _currentAttributeIndex = -1;
            _depthIncrement = 0;
            RefreshReaderState();
            return true;
        }

        /// <summary>
        /// Shares MoveToAttribute(int), so the caches are cleared and Depth becomes the element's
        /// depth plus one.
        /// </summary>
        public override bool MoveToFirstAttribute() {
            if (AttributeCount > 0) {
                this.MoveToAttribute(0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// From the element (index -1) this moves to attribute 0. From the last attribute it
        /// returns false and stays put: with 3 attributes, index 2 fails because 3 &lt; 3 is false.
        /// </summary>
        public override bool MoveToNextAttribute() {
            if (AttributeCount > 0 && _currentAttributeIndex + 1 < AttributeCount) {
                _currentAttributeIndex++;
                this.MoveToAttribute(_currentAttributeIndex);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Turns the current attribute into a Text node one level below it (depth offset 2).
        /// Algorithm-encoded data is decoded through the parser's attribute table, and a decoded
        /// string is reused as Value; otherwise the plain attribute text is used. Once the node
        /// type is Text, a second call returns false.
        /// </summary>
        public override bool ReadAttributeValue() {
            if (_nodeType != XmlNodeType.Attribute) {
                return false;
            }
            if ((_currentAttributeIndex < 0) || (_currentAttributeIndex > AttributeCount)) {
                return false;
            }
            // Cleared so that a non-string decoded value, such as an array, falls through to the
            // attribute's text for Value, while _data keeps the decoded object.
            _dataAsString = null;
            if (_internalParser.getAttributeData(_currentAttributeIndex) != null) {
                _data = _internalParser._attributes.decodeAlgorithmData(_currentAttributeIndex);
                if (_data is string) {
                    _dataAsString = (string)_data;
                }
            }
            if (_dataAsString == null) {
                _dataAsString = _internalParser.getAttributeText(_currentAttributeIndex);
            }
            _nodeType = XmlNodeType.Text;
            _depthIncrement = 2;
            return true;
        }

        /// <summary>
        /// Resets the reader's fields and then the parser, so the same instance can be given new
        /// input through Init.
        /// </summary>
        public void ResetState() {
            this.privateResetState();
            _internalParser.reset();
        }

        /// <summary>
        /// Restores the state a new reader starts with: Initial, no attribute selected, the shared
        /// empty name, no cached value and no depth offset.
        /// </summary>
        private void privateResetState() {
            _readState = ReadState.Initial;
            _currentAttributeIndex = -1;
            _qName = __emptyQName;
            _data = null;
            _dataAsString = null;
            _hasValue = false;
            _nodeType = XmlNodeType.None;
            _depthIncrement = 0;
        }

        /// <summary>
        /// Returns base64 data as bytes.
        /// </summary>
        public byte[] ReadBase64() {
            // Steps from an element into its content and from an attribute to its value; anything
            // that is then not text or CDATA yields null. Bytes the parser already decoded are
            // returned as they are. Otherwise Value is base64-decoded, and a malformed string is
            // reported as an XmlException that wraps the FormatException.
            if (_nodeType == XmlNodeType.Element && !this.Read()) {
                return null;
            }
            if (_nodeType == XmlNodeType.Attribute && !this.ReadAttributeValue()) {
                return null;
            }
            if (_nodeType != XmlNodeType.Text && _nodeType != XmlNodeType.CDATA) {
                return null;
            }
            byte[] ret = null;
            object data = this.Data;
            if (data is byte[]) {
                ret = (byte[])data;
            }
            else {
                string publicId = this.Value;
                if (publicId != null) {
                    try {
                        ret = Convert.FromBase64String(publicId);
                    }
                    catch (FormatException e) {
                        throw new XmlException(e.Message, e);
                    }
                }
            }
            // Element content is consumed, so the reader ends up after the text node. Attribute
            // values leave the reader on the attribute's value.
            if (_currentAttributeIndex < 0) {
                this.Read();
            }
            return ret;
        }

        /// <summary>
        /// Returns binHex data as bytes.
        /// </summary>
        public byte[] ReadBinHex() {
            // Same positioning rules as ReadBase64: element content is entered, attribute values
            // are read, and other node types return null.
            if (_nodeType == XmlNodeType.Element && !this.Read()) {
                return null;
            }
            if (_nodeType == XmlNodeType.Attribute && !this.ReadAttributeValue()) {
                return null;
            }
            if (_nodeType != XmlNodeType.Text && _nodeType != XmlNodeType.CDATA) {
                return null;
            }
            byte[] ret = null;
            // Already-decoded bytes are returned straight away, and element content is still
            // advanced past the text.
            if (this.Data is byte[]) {
                ret = (byte[])this.Data;
                if (ret != null) {
                    if (_currentAttributeIndex < 0) {
                        this.Read();
                    }
                    return ret;
                }
            }
            // Text that was not already decoded to bytes is converted from its characters below.
            string value = this.Value;
            if (value == null) {
                return null;
            }
            // The result of the first entry in the built-in algorithm table is cast to byte[], so
            // that entry must produce bytes.
            EncodingAlgorithm algorithm = BuiltInEncodingAlgorithmFactory.table[0];
            char[] charData = value.ToCharArray();
            ret = (byte[])algorithm.convertFromCharacters(charData, 0, charData.Length);
            // As in ReadBase64, only element content advances the reader past the text.
            if (_currentAttributeIndex < 0) {
                this.Read();
            }
            return ret;
        }

        /// <summary>
        /// The unboxing cast needs the exact runtime type. InternalReadNodeAs unwraps one-element
        /// arrays for scalar targets, so T must match the converted element type.
        /// </summary>
        public T ReadAs<T>() {
            return (T)InternalReadNodeAs(typeof(T));
        }

        /// <summary>
        /// Returns data as array of ints.
        /// </summary>
        public int[] ReadAsInt() {
            // Because int[] is an array type, a decoded array is kept whole rather than unwrapped.
            // Text is converted through the Int32 algorithm when the decoded object is not already
            // assignable.
            return (int[])this.InternalReadNodeAs(typeof(int[]));
        }

        /// <summary>
        /// Returns data as array of shorts.
        /// </summary>
        public short[] ReadAsShort() {
            return (short[])this.InternalReadNodeAs(typeof(short[]));
        }

        /// <summary>
        /// Returns data as array of longs.
        /// </summary>
        public long[] ReadAsLong() {
            return (long[])InternalReadNodeAs(typeof(long[]));
        }

        /// <summary>
        /// Returns data as array of floats.
        /// </summary>
        public float[] ReadAsFloat() {
            return (float[])InternalReadNodeAs(typeof(float[]));
        }

        /// <summary>
        /// Returns data as array of doubles.
        /// </summary>
        public double[] ReadAsDouble() {
            return (double[])InternalReadNodeAs(typeof(double[]));
        }

        /// <summary>
        /// Returns data as array of booleans.
        /// </summary>
        public bool[] ReadAsBoolean() {
            return (bool[])InternalReadNodeAs(typeof(bool[]));
        }

        /// <summary>
        /// Goes through ReadElementContentAs(Type), which converts with the base
        /// XmlReader.ReadContentAs. The unboxing cast requires that call to return exactly an int.
        /// </summary>
        public override int ReadElementContentAsInt() {
            return (int)ReadElementContentAs(typeof(int));
        }

        /// <summary>
        /// Same path as the Int32 overload; the conversion must produce a boxed short for the cast
        /// to succeed.
        /// </summary>
        public short ReadElementContentAsShort() {
            return (short)ReadElementContentAs(typeof(short));
        }

        public override long ReadElementContentAsLong() {
            return (long)ReadElementContentAs(typeof(long));
        }

        public override double ReadElementContentAsDouble() {
            return (double)ReadElementContentAs(typeof(double));
        }

        public override float ReadElementContentAsFloat() {
            return (float)ReadElementContentAs(typeof(float));
        }

        public override bool ReadElementContentAsBoolean() {
            return (bool)ReadElementContentAs(typeof(bool));
        }



        /// <summary>
        /// Checks the element's qualified name before reading. A mismatch throws an XmlException
        /// naming the element actually found.
        /// </summary>
        public int ReadElementContentAsInt(string name) {
            return (int)ReadElementContentAs(name, typeof(int));
        }

        public short ReadElementContentAsShort(string name) {
            return (short)ReadElementContentAs(name, typeof(short));
        }

        public long ReadElementContentAsLong(string name) {
            return (long)ReadElementContentAs(name, typeof(long));
        }

        public double ReadElementContentAsDouble(string name) {
            return (double)ReadElementContentAs(name, typeof(double));
        }

        public float ReadElementContentAsFloat(string name) {
            return (float)ReadElementContentAs(name, typeof(float));
        }

        public bool ReadElementContentAsBoolean(string name) {
            return (bool)ReadElementContentAs(name, typeof(bool));
        }

        /// <summary>
        /// Checks the local name and namespace rather than the qualified name, then reads as the
        /// unnamed overload does.
        /// </summary>
        public override int ReadElementContentAsInt(string localname, string namespaceURI) {
            return (int)ReadElementContentAs(localname, namespaceURI, typeof(int));
        }

        public short ReadElementContentAsShort(string localname, string namespaceURI) {
            return (short)ReadElementContentAs(localname, namespaceURI, typeof(short));
        }

        public override long ReadElementContentAsLong(string localname, string namespaceURI) {
            return (long)ReadElementContentAs(localname, namespaceURI, typeof(long));
        }

        public override double ReadElementContentAsDouble(string localname, string namespaceURI) {
            return (double)ReadElementContentAs(localname, namespaceURI, typeof(double));
        }

        public override float ReadElementContentAsFloat(string localname, string namespaceURI) {
            return (float)ReadElementContentAs(localname, namespaceURI, typeof(float));
        }

        public override bool ReadElementContentAsBoolean(string localname, string namespaceURI) {
            return (bool)ReadElementContentAs(localname, namespaceURI, typeof(bool));
        }

        /// <summary>
        /// MoveToContent skips non-content nodes first. Name is compared ordinally with the full
        /// qualified name, so a prefixed element must be named with its prefix.
        /// </summary>
        private object ReadElementContentAs(string name, Type type) {
            if (MoveToContent() != XmlNodeType.Element) {
                throw new XmlException(CommonResourceBundle.GetString("message.invalidNodeType"));
            }
            if (Name != name) {
                throw new XmlException(CommonResourceBundle.GetString("message.unexpectedTag", new String[] { Name, NamespaceURI }));
            }
            return ReadElementContentAs(type);
        }

        /// <summary>
        /// Both the local name and the namespace must match exactly; the error message reports the
        /// local name and namespace that were found.
        /// </summary>
        private object ReadElementContentAs(string localname, string namespaceURI, Type type) {
            if (MoveToContent() != XmlNodeType.Element) {
                throw new XmlException(CommonResourceBundle.GetString("message.invalidNodeType"));
            }
            if (LocalName != localname || NamespaceURI != namespaceURI) {
                throw new XmlException(CommonResourceBundle.GetString("message.unexpectedTag", new String[] { LocalName, NamespaceURI }));
            }
            return ReadElementContentAs(type);
        }

        /// <summary>
        /// Passes no namespace resolver, which is enough for the numeric and boolean types used by
        /// the wrappers above.
        /// </summary>
        public object ReadElementContentAs(Type returnType) {
            return ReadElementContentAs(returnType, null);
        }

        /// <summary>
        /// Overload added to support description of typed processing.
        /// </summary>
        public override Object ReadElementContentAs(Type returnType, IXmlNamespaceResolver namespaceResolver) {
            // From the spec: "Position the XmlReader at the content of the element, or if the element is empty, position it on the following node."
            if (MoveToContent() != XmlNodeType.Element) {
                throw new XmlException(CommonResourceBundle.GetString("message.invalidNodeType"));
            }
            // IsEmptyElement is always false, so the first branch runs: it reads into the element,
            // requires a text node, converts it, requires the end tag and reads past it. For
            // <a>5</a> this reads to "5", converts it, checks </a> and leaves the reader on the
            // following node.
            Object ret = null;
            if (!this.IsEmptyElement) {
                this.Read();
                if (MoveToContent() != XmlNodeType.Text) {
                    throw new XmlException(CommonResourceBundle.GetString("message.invalidNodeType"));
                }
                ret = ReadContentAs(returnType);
                if (MoveToContent() != XmlNodeType.EndElement) {
                    throw new XmlException(CommonResourceBundle.GetString("message.invalidNodeType"));
                }
                this.Read();
            }
            else {
                this.Read();
            }
            return ret;
        }

        /// <summary>
        /// Generic form of the named check. T must match the boxed type that the conversion
        /// returns.
        /// </summary>
        public T ReadElementContentAs<T>(string name) {
            return (T)this.ReadElementContentAs(name, typeof(T));
        }

        public T ReadElementContentAs<T>(string localname, string namespaceURI) {
            return (T)this.ReadElementContentAs(localname, namespaceURI, typeof(T));
        }

        public T ReadElementContentAs<T>() {
            return (T)this.ReadElementContentAs(typeof(T));
        }

        /// <summary>
        /// Convenience form with no namespace resolver.
        /// </summary>
        internal Object ReadContentAs(Type type) {
            return this.ReadContentAs(type, null);
        }

        public T ReadContentAs<T>() {
            return (T)this.ReadContentAs(typeof(T));
        }

        public T ReadContentAs<T>(IXmlNamespaceResolver namespaceResolver) {
            return (T)this.ReadContentAs(typeof(T), namespaceResolver);
        }

        /// <summary>
        /// Overload added to support description of supporing infrastructure only.
        /// </summary>
        public override Object ReadContentAs(Type returnType, IXmlNamespaceResolver namespaceResolver) {
            // Conversion is handed to the base XmlReader implementation, which reads the current
            // content through this reader's Value and Read members.
            return base.ReadContentAs(returnType, namespaceResolver);
        }

        /// <summary>
        /// Gathers consecutive text and CDATA pieces until an element boundary is reached. A scalar
        /// target accepts one piece, and array targets concatenate the pieces. On an attribute it
        /// defers to InternalReadNodeAs. The loop advances with Read when the parser reports no
        /// attributes, and with ReadAttributeValue otherwise.
        /// </summary>
        internal object InternalReadContentAs(Type returnType, IXmlNamespaceResolver namespaceResolver) {
            bool isArray = returnType.IsArray;
            int size = 0;
            ArrayList list = new ArrayList();
            do {
                if (this.NodeType == XmlNodeType.EndElement || this.NodeType == XmlNodeType.Element) {
                    break;
                }
                switch (this.NodeType) {
                    case XmlNodeType.Attribute:
                        return this.InternalReadNodeAs(returnType);
                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                        // A second text piece cannot be combined into a scalar, so this throws.
                        if (!isArray && size > 0) {
                            throw new InvalidCastException(CommonResourceBundle.GetString("message_unsupportedType"));
                        }
                        Object data = this.Data;
                        if (data != null) {
                            // A decoded one-element array is unwrapped for a scalar target: [7]
                            // becomes 7 for int, while a two-element array throws.
                            if (data is Array && !isArray) {
                                Array dataAsArray = (Array)data;
                                if (dataAsArray.Length == 1) {
                                    data = dataAsArray.GetValue(0);
                                }
                                else {
                                    throw new InvalidCastException(CommonResourceBundle.GetString("message_unsupportedType"));
                                }

                            }
                            // When the decoded type differs from the target, the value is
                            // converted through ReadContentAs instead.
                            if (data.GetType() != returnType) {
                                data = this.ReadContentAs(returnType, namespaceResolver);
                            }
                        }
                        list.Add(data);
                        // The size counts elements, not pieces: decoded pieces [1,2] and [3] give
                        // a size of 3.
                        if (isArray) {
                            Array array = (Array)data;
                            size += array.Length;
                        }
                        else {
                            size++;
                        }
                        break;
                    case XmlNodeType.EntityReference:
                        break;
                    case XmlNodeType.Entity:
                        break;
                    case XmlNodeType.ProcessingInstruction:
                        break;
                    case XmlNodeType.Comment:
                        break;
                    case XmlNodeType.Document:
                        break;
                    case XmlNodeType.DocumentType:
                        break;
                    case XmlNodeType.DocumentFragment:
                        break;
                    case XmlNodeType.Notation:
                        break;
                    case XmlNodeType.Whitespace:
                        break;
                    case XmlNodeType.SignificantWhitespace:
                        break;
                    case XmlNodeType.EndElement:
                        break;
                    case XmlNodeType.EndEntity:
                        break;
                }
            } while (this.AttributeCount == 0 ? this.Read() : this.ReadAttributeValue());

            // A single piece is returned as it is, without copying.
            if (list.Count == 1) {
                return list[0];
            }
            // Reached with several pieces, or with none. An array target with no pieces yields a
            // zero-length array.
            if (isArray) {
                //Combine all objects into single array
                Object ret = Array.CreateInstance(returnType.GetElementType(), size);
                int offset = 0;
                for (int i = 0; i < list.Count; i++) {
                    Array item = (Array)list[i];
                    Array.Copy(item, 0, (Array)ret, offset, item.Length);
                    offset += item.Length;
                }
                return ret;
            }

            // A scalar target that found no content ends here.
            throw new InvalidCastException(CommonResourceBundle.GetString("message_unsupportedType"));
        }

        /// <summary>
        /// Positions the reader on content (element to its text, attribute to its value) and
        /// requires text. It then takes Data, and when that is not already assignable to the target
        /// it re-parses Value according to the target's type code. Built-in algorithms handle bool,
        /// double, short, int, long and float, and XmlConvert handles the other numeric and date
        /// types. Element content is then consumed.
        /// </summary>
        internal Object InternalReadNodeAs(Type type) {
            object rawData = null;
            object ret = null;
            if (_nodeType == XmlNodeType.Element && !this.Read()) {
                throw (new XmlException(CommonResourceBundle.GetString("message_invalidNodeType")));
            }
            if (_nodeType == XmlNodeType.Attribute && !this.ReadAttributeValue()) {
                throw (new XmlException(CommonResourceBundle.GetString("message_invalidNodeType")));
            }
            // The standard MoveToContent skips comments, PIs, doctype and whitespace, so these may
            // sit in front of the text.
            MoveToContent();
            // On an element, reaching an attribute here is impossible; the Attribute test lets
            // attribute paths that did not turn into Text pass through.
            if (_nodeType != XmlNodeType.Text && _nodeType != XmlNodeType.Attribute) {
                throw new XmlException(CommonResourceBundle.GetString("message_invalidNodeType"));
            }
            rawData = this.Data;
            // A decoded one-element array is unwrapped for a scalar target; any other length
            // cannot be narrowed to one value.
            if (rawData is Array && !type.IsArray) {
                Array dataAsArray = (Array)rawData;
                if (dataAsArray.Length == 1) {
                    rawData = dataAsArray.GetValue(0);
                }
                else {
                    throw new InvalidCastException(CommonResourceBundle.GetString("message_unsupportedType"));
                }
            }
            // Example: Data is the string "42" and the target is int. The string is not assignable
            // to int, so the Int32 algorithm converts the characters, and a one-element array
            // result is then unwrapped to 42.
            if (!(type.IsAssignableFrom(rawData.GetType()))) {
                rawData = this.Value;
                TypeCode typeCode;
                // Array targets pick the algorithm by element type: int[] uses Int32, and the
                // result is kept as an array because the target is an array.
                if (type.HasElementType) {
                    typeCode = Type.GetTypeCode(type.GetElementType());
                }
                else {
                    typeCode = Type.GetTypeCode(type);
                }
                EncodingAlgorithm algorithm;
                char[] charData = ((string)rawData).ToCharArray();
                switch (typeCode) {
                    case TypeCode.String:
                        ret = rawData;
                        break;
                    case TypeCode.Boolean:
                        algorithm = BuiltInEncodingAlgorithmFactory.booleanEncodingAlgorithm;
                        ret = algorithm.convertFromCharacters(charData, 0, charData.Length);
                        break;
                    case TypeCode.Byte:
                        ret = XmlConvert.ToByte((string)rawData);
                        break;
                    case TypeCode.Char:
                        ret = XmlConvert.ToChar((string)rawData);
                        break;
                    case TypeCode.DateTime:
                        // Parsed with Unspecified mode, so no time-zone adjustment is applied to
                        // the text.
                        ret = XmlConvert.ToDateTime((string)rawData, XmlDateTimeSerializationMode.Unspecified);
                        break;
                    case TypeCode.Decimal:
                        ret = XmlConvert.ToDecimal((string)rawData);
                        break;
                    case TypeCode.Double:
                        algorithm = BuiltInEncodingAlgorithmFactory.doubleEncodingAlgorithm;
                        ret = algorithm.convertFromCharacters(charData, 0, charData.Length);
                        break;
                    case TypeCode.Int16:
                        algorithm = BuiltInEncodingAlgorithmFactory.shortEncodingAlgorithm;
                        ret = algorithm.convertFromCharacters(charData, 0, charData.Length);
                        break;
                    case TypeCode.Int32:
                        algorithm = BuiltInEncodingAlgorithmFactory.intEncodingAlgorithm;
                        ret = algorithm.convertFromCharacters(charData, 0, charData.Length);
                        break;
                    case TypeCode.Int64:
                        algorithm = BuiltInEncodingAlgorithmFactory.longEncodingAlgorithm;
                        ret = algorithm.convertFromCharacters(charData, 0, charData.Length);
                        break;
                    case TypeCode.SByte:
                        ret = XmlConvert.ToSByte((string)rawData);
                        break;

                    case TypeCode.Single:
                        algorithm = BuiltInEncodingAlgorithmFactory.floatEncodingAlgorithm;
                        ret = algorithm.convertFromCharacters(charData, 0, charData.Length);
                        break;
                    case TypeCode.UInt16:
                        ret = XmlConvert.ToUInt16((string)rawData);
                        break;
                    case TypeCode.UInt32:
                        ret = XmlConvert.ToUInt32((string)rawData);
                        break;
                    case TypeCode.UInt64:
                        ret = XmlConvert.ToUInt64((string)rawData);
                        break;
                    // Type codes with no case here, such as Object, are rejected.
                    default: throw new InvalidCastException(CommonResourceBundle.GetString("message_unsupportedType"));
                }
                // Algorithms may return arrays. A scalar target accepts exactly one element, so "1
                // 2" read as int throws if it decodes to two values.
                if (ret is Array && !type.IsArray) {
                    Array arrayResult = (Array)ret;
                    if (arrayResult.Length == 1) {
                        ret = arrayResult.GetValue(0);
                    }
                    else {
                        throw new InvalidCastException(CommonResourceBundle.GetString("message_unsupportedType"));
                    }
                }
            }
            else {
                ret = rawData;
            }
            // Only element content advances the reader; attribute reads leave it on the
            // attribute's value.
            if (_currentAttributeIndex < 0) {
                this.Read();
            }
            return ret;
        }

        /// <summary>
        /// Leftover decoded bytes shared by the base64 and binHex chunk readers, plus the position
        /// of the next unread byte. Mixing the two readers on one node would therefore hand over
        /// bytes from the other format.
        /// </summary>
        byte[] _base64Block;
        int _blockOffset;
        /// <summary>
        /// Fills the buffer from decoded blocks and keeps any partial block for the next call. With
        /// a 10-byte block, count 4 copies 4 and keeps the block; a later count of 8 copies the
        /// remaining 6, drops the block and fetches the next one for 2 more. It returns fewer than
        /// count once ReadBinHex yields null.
        /// </summary>
        public override int ReadContentAsBinHex(byte[] buffer, int index, int count) {
            int numBytesRead = 0;
            do {
                if (_base64Block == null) {
                    _base64Block = ReadBinHex();
                    _blockOffset = 0;
                    if (_base64Block == null) {
                        return numBytesRead;
                    }
                }
                // The copy size is the smaller of what is left in the block and what the caller
                // still wants.
                int umBytes = _base64Block.Length - _blockOffset;
                if (umBytes > count) {
                    umBytes = count;
                }
                Buffer.BlockCopy(_base64Block, _blockOffset, buffer, index, umBytes);
                _blockOffset += umBytes;
                numBytesRead += umBytes;
                index += umBytes;
                count -= umBytes;
                // A fully consumed block is dropped so the next pass fetches a fresh one.
                if (_blockOffset >= _base64Block.Length) {
                    _base64Block = null;
                    _blockOffset = 0;
                }
            } while (count > 0);
            return numBytesRead;
        }

        /// <summary>
        /// Delegates to the base implementation, which checks the element name and then converts
        /// its content.
        /// </summary>
        public override object ReadElementContentAs(Type returnType, IXmlNamespaceResolver namespaceResolver, string localName, string namespaceURI) {
            return base.ReadElementContentAs(returnType, namespaceResolver, localName, namespaceURI);
        }

        /// <summary>
        /// Same chunking as ReadContentAsBinHex, but blocks come from ReadBase64. Because the loop
        /// body runs before count is tested, a call with count 0 still fetches and holds a block.
        /// </summary>
        public override int ReadContentAsBase64(byte[] buffer, int index, int count) {
            int numBytesRead = 0;
            do {
                if (_base64Block == null) {
                    _base64Block = ReadBase64();
                    _blockOffset = 0;
                    if (_base64Block == null) {
                        return numBytesRead;
                    }
                }
                int umBytes = _base64Block.Length - _blockOffset;
                if (umBytes > count) {
                    umBytes = count;
                }
                Buffer.BlockCopy(_base64Block, _blockOffset, buffer, index, umBytes);
                _blockOffset += umBytes;
                numBytesRead += umBytes;
                index += umBytes;
                count -= umBytes;
                if (_blockOffset >= _base64Block.Length) {
                    _base64Block = null;
                    _blockOffset = 0;
                }
            } while (count > 0);
            return numBytesRead;
        }

        /// <summary>
        /// These overloads go through ReadContentAs&lt;T&gt;, so the base conversion must return
        /// exactly the requested primitive type.
        /// </summary>
        public override double ReadContentAsDouble() {
            return ReadContentAs<double>();
        }

        public override bool ReadContentAsBoolean() {
            return ReadContentAs<bool>();
        }

        public override float ReadContentAsFloat() {
            return ReadContentAs<float>();
        }

        public override int ReadContentAsInt() {
            return ReadContentAs<int>();
        }

        public override long ReadContentAsLong() {
            return ReadContentAs<long>();
        }

        public short ReadContentAsShort() {
            return ReadContentAs<short>();
        }

        /// <summary>
        /// Reads the first block (stepping into the element if the reader is on it). If the end tag
        /// follows, it reads past it and returns that block. Otherwise it appends each further text
        /// or CDATA block until the end tag or a null block.
        /// </summary>
        public byte[] ReadElementContentAsBase64() {
            byte[] ret = ReadBase64();
            MoveToContent();
            XmlNodeType nt = this.NodeType;
            if (nt == XmlNodeType.EndElement) {
                Read();
                return ret;
            }
            int size = ret.Length;
            byte[] retBytes = ret;
            while (nt == XmlNodeType.Text || nt == XmlNodeType.CDATA) {
                ret = ReadBase64();
                if (ret == null) {
                    break;
                }
                // Grows by allocating an array of the combined length and copying both parts:
                // blocks of 3 and then 5 bytes give an 8-byte result.
                int newLength = size + ret.Length;
                byte[] newRet = new byte[newLength];
                Buffer.BlockCopy(retBytes, 0, newRet, 0, size);
                retBytes = newRet;
                Buffer.BlockCopy(ret, 0, retBytes, size, ret.Length);
                size = newLength;
                if (MoveToContent() == XmlNodeType.EndElement) {
                    Read();
                    break;
                }
            }
            return retBytes;
        }

        /// <summary>
        /// An end tag with no leftover bytes is consumed and reported as 0 bytes. Otherwise the
        /// bytes come from ReadContentAsBase64, and the end tag is consumed only on a later call
        /// that finds nothing left.
        /// </summary>
        public override int ReadElementContentAsBase64(byte[] buffer, int index, int count) {
            if (MoveToContent() == XmlNodeType.EndElement) {
                if (_base64Block == null) {
                    Read();
                    return 0;
                }
            }
            int size = ReadContentAsBase64(buffer, index, count);
            return size;
        }

        /// <summary>
        /// Unlike the base64 version, this consumes the end tag as soon as the last leftover block
        /// has been drained.
        /// </summary>
        public override int ReadElementContentAsBinHex(byte[] buffer, int index, int count) {
            if (MoveToContent() == XmlNodeType.EndElement && _base64Block == null) {
                Read();
                return 0;
            }
            int size = ReadContentAsBinHex(buffer, index, count);
            if (_base64Block == null && this.MoveToContent() == XmlNodeType.EndElement) {
                this.Read();
            }
            return size;
        }
        /// <summary>
        /// Backs ReadState. Read, RefreshReaderState, Close and the reset helpers change it.
        /// </summary>
        ReadState _readState;

        /// <summary>
        /// Once the parser's current event is END_DOCUMENT, it returns false without touching the
        /// parser. Otherwise it advances, clears the attribute position and depth offset, and
        /// rebuilds state. Any exception sets the Error state before it is rethrown. Reaching
        /// END_DOCUMENT sets EndOfFile and returns false.
        /// </summary>
        public override bool Read() {
            if (_internalParser._eventType == StAXDocumentParser.END_DOCUMENT) {
                return false;
            }
            int next;
            try {
                next = _internalParser.next();
                _currentAttributeIndex = -1;
                _depthIncrement = 0;
                RefreshReaderState();
            }
            catch {
                _readState = ReadState.Error;
                throw;
            }
            if (next == StAXDocumentParser.END_DOCUMENT) {
                _readState = ReadState.EndOfFile;
                return false;
            }
            _readState = ReadState.Interactive;
            return true;
        }

        /// <summary>
        /// Clears both caches, then maps the parser's event to a node type. A negative event code,
        /// or one above the map's length, sets None and Error. The branches below set the name, the
        /// has-value flag and the depth offset per event. Events not listed keep the previous name
        /// and has-value flag.
        /// </summary>
        internal void RefreshReaderState() {
            int eventType = _internalParser._eventType;
            _dataAsString = null;
            _data = null;
            if ((eventType < 0) || (eventType > __eventNodeTypeMap.Length)) {
                _nodeType = XmlNodeType.None;
                _readState = ReadState.Error;
                return;
            }
            _nodeType = __eventNodeTypeMap[eventType];
            // The depth offset is left as the caller set it; Read and MoveToElement both set it to
            // 0 first.
            if (eventType == StAXDocumentParser.START_ELEMENT) {
                _qName = _internalParser._qualifiedName;                
                _hasValue = false;
            }
            else if (eventType == StAXDocumentParser.END_ELEMENT) {
                _qName = _internalParser._qualifiedName;
                _hasValue = false;
                _depthIncrement = 1;
            }
            else if (eventType == StAXDocumentParser.CHARACTERS ||
                eventType == StAXDocumentParser.COMMENT ||
                eventType == StAXDocumentParser.CDATA ||
                eventType == StAXDocumentParser.SPACE) {

                // Text-like nodes sit one level below their element, and whether they carry a
                // value is asked from the parser.
                _depthIncrement = 1;
                _hasValue = _internalParser.hasValue();
            }
            else if (eventType == StAXDocumentParser.END_DOCUMENT) {
                // The end of the document also clears the name, so Name and LocalName become
                // empty.
                _qName = __emptyQName;
                _readState = ReadState.EndOfFile;
                _hasValue = false;
            }
            else if (eventType == StAXDocumentParser.DTD) {
                // The DTD is given the fixed local name "dtd" and no value.
                _qName = new QualifiedName(string.Empty, string.Empty, "dtd");
                _data = _dataAsString = null;
                _hasValue = false;
                _depthIncrement = 1;
            }
            else if (eventType == StAXDocumentParser.PROCESSING_INSTRUCTION) {
                // The PI target becomes the node's name and the PI data its value; null data means
                // the node has no value.
                _qName = new QualifiedName(string.Empty, string.Empty, _internalParser._piTarget);
                _data = _dataAsString = _internalParser._piData;
                _hasValue = (null != _dataAsString);
                _depthIncrement = 1;
            }
        }

        /// <summary>
        /// Consistent with CanResolveEntity returning false.
        /// </summary>
        public override void ResolveEntity() {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The vocabulary is held by the parser; the reader keeps no copy.
        /// </summary>
        public void SetVocabulary(ParserVocabulary vocabulary) {
            _internalParser.setVocabulary(vocabulary);
        }

        /// <summary>
        /// Write the current node of this document onto a writer.
        /// </summary>
        public void WriteNode(XmlWriter writer) {

            // Copies nodes from the current position until the depth drops below the start depth
            // or the node type becomes None. Each handled case reads forward directly or through
            // its helper, so the loop progresses. An end tag at the start depth stops copying
            // without reading past it.
            int startDepth = this.Depth;

            // Loop thru contents of node until done w/ the node
            do {
                switch (this.NodeType) {

                    case XmlNodeType.Element:

                        WriteStartElementNode(writer);
                        break;
                    case XmlNodeType.CDATA:

                        // CDATA is written back as a CDATA section rather than as escaped text.
                        writer.WriteCData(this.Value);

                        //call Read to get to the next node
                        Read();

                        break;

                    case XmlNodeType.Text:

                        WriteTextNode(writer);
                        break;

                    case XmlNodeType.Whitespace:

                        // Whitespace and significant whitespace are both written unchanged.
                        writer.WriteWhitespace(this.Value);

                        //call Read to get to the next node
                        Read();

                        break;

                    case XmlNodeType.SignificantWhitespace:

                        writer.WriteWhitespace(this.Value);

                        //call Read to get to the next node
                        Read();

                        break;

                    case XmlNodeType.EntityReference:

                        writer.WriteEntityRef(this.Name);
                        //call Read to get to the next node
                        Read();

                        break;


                    case XmlNodeType.ProcessingInstruction:
                    case XmlNodeType.XmlDeclaration:

                        // The node's name is the PI target and its value is the PI data, both
                        // taken from RefreshReaderState.
                        writer.WriteProcessingInstruction(this.Name, this.Value);

                        //call Read to get to the next node
                        Read();

                        break;

                    case XmlNodeType.Comment:

                        writer.WriteComment(this.Value);

                        //call Read to get to the next node
                        Read();

                        break;

                    case XmlNodeType.DocumentType:

                        // The doctype is written with the fixed name "dtd" and PUBLIC and SYSTEM
                        // looked up as attributes; no internal subset is written.
                        writer.WriteDocType("dtd", GetAttribute("PUBLIC"), GetAttribute("SYSTEM"), null);

                        //call Read to get to the next node
                        Read();

                        break;

                    case XmlNodeType.EndElement:

                        writer.WriteFullEndElement();

                        // The end tag matching the starting depth ends the copy, and the reader is
                        // left on that end tag.
                        if (this.Depth == startDepth
                            && NodeType == XmlNodeType.EndElement) {
                            return;
                        }
                            // deal w/ odd circumstance where EndElement element is
                            // outside the desired scope, if cursor does read outside desired scope
                        else
                            Read();

                        break;

                }
            } while ((this.Depth >= startDepth) && this.NodeType != XmlNodeType.None);
        }

        /// <summary>
        /// Algorithm-encoded text is written in binary form by WriteEAData, which also reads
        /// forward; plain text is written as a string.
        /// </summary>
        internal void WriteTextNode(XmlWriter writer) {
            if (_internalParser._algorithmData != null) {
                WriteEAData(writer, _internalParser._algorithmId);
                return;
            }
            writer.WriteString(Value);
            Read();

        }

        /// <summary>
        /// Base64 and hexadecimal algorithm data are decoded to bytes and written with the matching
        /// XmlWriter method; null or empty bytes write nothing. Other algorithms fall back to the
        /// text form. Every branch reads forward afterwards.
        /// </summary>
        internal void WriteEAData(XmlWriter writer, int algorithmId) {
            byte[] data;
            byte[] data2;
            switch (algorithmId) {
                case (int)EncodingAlgorithmIndexes.Base64:
                    data = (byte[])_internalParser.convertEncodingAlgorithmDataToObject();
                    if (data != null && data.Length > 0) {
                        writer.WriteBase64(data,0,data.Length);
                    }
                    Read();
                    break;
                // Hexadecimal data is written to the writer as hexadecimal text.
                case (int)EncodingAlgorithmIndexes.HexadecimalHandler:
                    data2 = (byte[])_internalParser.convertEncodingAlgorithmDataToObject();
                    if (data2 != null && data2.Length > 0) {
                        writer.WriteBinHex(data2, 0, data2.Length);
                    }
                    Read();
                    break;
                default:
                    writer.WriteString(Value);
                    Read();
                    break;

            }
        }

        /// <summary>
        /// Writes the start tag from the element's name, then each attribute. Prefix, LocalName and
        /// NamespaceURI all come from _qName, which MoveToAttribute replaces with the attribute's
        /// name. The final Read resets the attribute index, so no MoveToElement is needed.
        /// </summary>
        internal void WriteStartElementNode(XmlWriter writer) {
            writer.WriteStartElement(Prefix, LocalName, NamespaceURI);
            //handle attributes
            if (MoveToFirstAttribute()) {

                do {
                    writer.WriteStartAttribute(Prefix, this.LocalName, this.NamespaceURI);
                    writer.WriteString(this.Value);
                    writer.WriteEndAttribute();

                } while (MoveToNextAttribute());
            }
            Read();
        }
       /// <summary>
       /// Shared empty name used after a reset and at the end of the document, so the name
       /// properties return empty strings rather than failing.
       /// </summary>
       private static QualifiedName __emptyQName =  
                           new QualifiedName(string.Empty, string.Empty,
                               string.Empty, string.Empty);
    }
}
