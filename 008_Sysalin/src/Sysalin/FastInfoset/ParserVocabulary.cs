/*
 * Holds the per-parse vocabulary: twelve tables, each reachable both by a named field and by a
 * slot in one array indexed by the integer constants on the base class. The size limits for the
 * string tables are read once from properties when the type is first used, and are then applied to
 * each new instance. A vocabulary can be linked, table by table, to another one that acts as
 * read-only content, either as an initial vocabulary or as an external one keyed by URI. The base
 * class records which of the two kinds is active.
 */
namespace Sysalin.FastInfoset {
  using System;
  using TalroTor.Common.FastInfoset;

  internal abstract class Vocabulary {
    /// <summary>
    /// Set by SetInitialVocabulary and cleared by SetReferencedVocabulary, so the two kinds of
    /// linked vocabulary exclude each other.
    /// </summary>
    protected bool _hasInitialReadOnlyVocabulary;

    protected string _referencedVocabularyURI;

    public bool HasInitialVocabulary() {
      return _hasInitialReadOnlyVocabulary;
    }

    protected void SetInitialReadOnlyVocabulary(bool hasInitialReadOnlyVocabulary) {
      _hasInitialReadOnlyVocabulary = hasInitialReadOnlyVocabulary;
    }

    public bool HasExternalVocabulary() {
      // A non-null URI is what marks an external vocabulary; no separate flag is kept.
      return _referencedVocabularyURI != null;
    }

    public string GetExternalVocabularyURI() {
      return _referencedVocabularyURI;
    }

    protected void SetExternalVocabularyURI(string referencedVocabularyURI) {
      _referencedVocabularyURI = referencedVocabularyURI;
    }

    /// <summary>
    /// Slot numbers into ParserVocabulary.tables; the constructor fills exactly these twelve
    /// indices 0 to 11.
    /// </summary>
    internal static int RESTRICTED_ALPHABET = 0;
    internal static int ENCODING_ALGORITHM = 1;
    internal static int PREFIX = 2;
    internal static int NAMESPACE_NAME = 3;
    internal static int LOCAL_NAME = 4;
    internal static int OTHER_NCNAME = 5;
    internal static int OTHER_URI = 6;
    internal static int ATTRIBUTE_VALUE = 7;
    internal static int OTHER_STRING = 8;
    internal static int CHARACTER_CONTENT_CHUNK = 9;
    internal static int ELEMENT_NAME = 10;
    internal static int ATTRIBUTE_NAME = 11;
  }

  internal class ParserVocabulary : Vocabulary {
    internal const string IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS_PEOPERTY = "Sysalin.FastInfoset.ParserVocabulary.IdentifyingStringTable.maximumItems";
    internal const string NON_IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS_PEOPERTY = "Sysalin.FastInfoset.ParserVocabulary.NonIdentifyingStringTable.maximumItems";
    internal const string NON_IDENTIFYING_STRING_TABLE_MAXIMUM_CHARACTERS_PEOPERTY = "Sysalin.FastInfoset.ParserVocabulary.NonIdentifyingStringTable.maximumCharacters";

    /// <summary>
    /// Computed once in the static constructor, so a property changed after the type is first used
    /// has no effect.
    /// </summary>
    internal static int IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS;
    internal static int NON_IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS;
    internal static int NON_IDENTIFYING_STRING_TABLE_MAXIMUM_CHARACTERS;

    internal CharArrayArray restrictedAlphabet;
    internal StringArray encodingAlgorithm;

    internal StringArray namespaceName;
    internal PrefixArray prefix;
    internal StringArray localName;

    internal StringArray otherNCName;
    internal StringArray otherURI;

    internal StringArray attributeValue;
    internal CharArrayArray otherString;
    internal ContiguousCharArrayArray characterContentChunk;

    internal QualifiedNameArray elementName;
    internal QualifiedNameArray attributeName;

    internal ValueArray[] tables;

    internal SerializerVocabulary _readOnlyVocabulary;

    static ParserVocabulary() {
      IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS = getIntegerValueFromProperty(IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS_PEOPERTY);
      NON_IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS = getIntegerValueFromProperty(NON_IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS_PEOPERTY);
      NON_IDENTIFYING_STRING_TABLE_MAXIMUM_CHARACTERS = getIntegerValueFromProperty(NON_IDENTIFYING_STRING_TABLE_MAXIMUM_CHARACTERS_PEOPERTY);
    }

    private void InitBlock() {
      tables = new ValueArray[12];
      // The alphabet and algorithm tables get a fixed 256 as their second argument instead of a
      // property-driven limit.
      restrictedAlphabet = new CharArrayArray(10, 256);
      encodingAlgorithm = new StringArray(10, 256);
    }

    /// <summary>
    /// A missing or non-numeric value means no limit (int.MaxValue); a parsed value is raised to at
    /// least 10, so "5" gives 10 and "300" gives 300.
    /// </summary>
    private static int getIntegerValueFromProperty(String property) {
      String intLimit = System_Renamed.getProperty(property);
      if (intLimit == null) {
        return int.MaxValue;
      }

      try {
        return Math.Max(int.Parse(intLimit), 10);
      } catch (FormatException) {
        return int.MaxValue;
      }
    }

    public ParserVocabulary() {
      // Must run first, because it allocates the tables array that the slot assignments below
      // write into.
      InitBlock();

      // The second argument is the configured limit: identifying tables share one limit,
      // non-identifying tables another.
      namespaceName = new StringArray(10, IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS);
      prefix = new PrefixArray(10, IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS);
      localName = new StringArray(10, IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS);
      otherNCName = new StringArray(10, IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS);
      otherURI = new StringArray(10, IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS);
      attributeValue = new StringArray(10, NON_IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS);
      otherString = new CharArrayArray(10, NON_IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS);
      // Unlike the other tables, the chunk table also takes the separate character limit,
      // alongside 512.
      characterContentChunk = new ContiguousCharArrayArray(10, NON_IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS,
          512, NON_IDENTIFYING_STRING_TABLE_MAXIMUM_CHARACTERS);
      elementName = new QualifiedNameArray(10, IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS);
      attributeName = new QualifiedNameArray(10, IDENTIFYING_STRING_TABLE_MAXIMUM_ITEMS);

      tables[RESTRICTED_ALPHABET] = restrictedAlphabet;
      tables[ENCODING_ALGORITHM] = encodingAlgorithm;
      tables[PREFIX] = prefix;
      tables[NAMESPACE_NAME] = namespaceName;
      tables[LOCAL_NAME] = localName;
      tables[OTHER_NCNAME] = otherNCName;
      tables[OTHER_URI] = otherURI;
      tables[ATTRIBUTE_VALUE] = attributeValue;
      tables[OTHER_STRING] = otherString;
      tables[CHARACTER_CONTENT_CHUNK] = characterContentChunk;
      tables[ELEMENT_NAME] = elementName;
      tables[ATTRIBUTE_NAME] = attributeName;
    }

    public ParserVocabulary(SerializerVocabulary vocab) : this() {
    }

    // It is assumed that it is known in advance that the tables
    // are exactly the same size
    internal virtual void SetReadOnlyVocabulary(ParserVocabulary readOnlyVocabulary, bool clear) {
      // Pairs tables purely by index, so both vocabularies must have been built with the same slot
      // layout.
      for (int i = 0; i < tables.Length; i++) {
        tables[i].setReadOnlyArray(readOnlyVocabulary.tables[i], clear);
      }
    }

    public virtual void SetInitialVocabulary(ParserVocabulary initialVocabulary, bool clear) {
      // Clearing the URI before linking makes HasExternalVocabulary report false for an initial
      // vocabulary.
      SetExternalVocabularyURI(null);
      SetInitialReadOnlyVocabulary(true);

      SetReadOnlyVocabulary(initialVocabulary, clear);
    }

    public virtual void SetReferencedVocabulary(string referencedVocabularyURI, ParserVocabulary referencedVocabulary, bool clear) {
      // Linking again to the URI already held does nothing, including no clearing. A null URI
      // throws here. The first call proceeds because the current URI starts as null.
      if (!referencedVocabularyURI.Equals(GetExternalVocabularyURI())) {
        SetInitialReadOnlyVocabulary(false);
        SetExternalVocabularyURI(referencedVocabularyURI);

        SetReadOnlyVocabulary(referencedVocabulary, clear);
      }
    }

    public virtual void Clear() {
      // Empties every table but leaves the initial or external vocabulary flags and the URI as
      // they were.
      for (int i = 0; i < tables.Length; i++) {
        tables[i].Clear();
      }
    }
  }
}
