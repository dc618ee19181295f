using System;
using System.IO;
using GoldParser;


namespace EqlParser
{
	/// <summary>
	/// Base class for query parsers. A subclass supplies one CreateRule_ hook per grammar rule, and
	/// each hook turns the rule's tokens into its own reduction object. Parsing is bottom-up, so by
	/// the time a rule's hook runs, the hooks for its child rules have already replaced those
	/// children's reductions.
	/// </summary>
	public abstract class EqlParserTemplate : Parser
	{
		/// <summary>
		/// These values must equal the rule indices in the loaded compiled grammar. CreateNewObject
		/// casts ParentRule.TableIndex straight to this enum, so if the grammar is rebuilt and its
		/// rules are renumbered or reordered, every rule goes to the wrong hook with no error
		/// raised.
		/// </summary>
		private enum RuleConstants : int
		{
			Rule_Query  = 0,	// <Query> ::= <Select2> <Fromexpr> <Where2> <Orderby2>
			Rule_Query2  = 1,	// <Query> ::= <Fromexpr> <Where2> <Orderby2>
			Rule_Query3  = 2,	// <Query> ::= <Fromexpr> <Probably Where2> <Orderby2>
			Rule_Query4  = 3,	// <Query> ::= <Fromexpr> <Where> <Orderby> <Top2>
			Rule_Select_Select  = 4,	// <Select2> ::= Select <Selectexpr>
			Rule_Select_Select2  = 5,	// <Select2> ::= Select <Top2> <Selectexpr>
			Rule_Top_Top_Integer  = 6,	// <Top2> ::= Top Integer
			Rule_Top_Top_Integer_Backward  = 7,	// <Top2> ::= Top Integer Backward
			Rule_Top_Top_Integer_Forward  = 8,	// <Top2> ::= Top Integer Forward
			Rule_Where_Where  = 9,	// <Where2> ::= Where <Identifiedexpr>
			Rule_Orderby_Orderby  = 10,	// <Orderby2> ::= Orderby <Orderbyseq>
			Rule_Orderbyseq  = 11,	// <Orderbyseq> ::= <Orderbyexpr>
			Rule_Orderbyseq_Comma  = 12,	// <Orderbyseq> ::= <Orderbyexpr> Comma <Orderbyseq>
			Rule_Orderbyexpr  = 13,	// <Orderbyexpr> ::= <Objectpath>
			Rule_Orderbyexpr_Descending  = 14,	// <Orderbyexpr> ::= <Objectpath> Descending
			Rule_Orderbyexpr_Ascending  = 15,	// <Orderbyexpr> ::= <Objectpath> Ascending
			Rule_Orderbyexpr_Desc  = 16,	// <Orderbyexpr> ::= <Objectpath> Desc
			Rule_Orderbyexpr_Asc  = 17,	// <Orderbyexpr> ::= <Objectpath> Asc
			Rule_Selectexpr  = 18,	// <Selectexpr> ::= <Identifiedpathseq>
			Rule_Identifiedpathseq  = 19,	// <Identifiedpathseq> ::= <Identifiedpath>
			Rule_Identifiedpathseq_As_Identifier  = 20,	// <Identifiedpathseq> ::= <Identifiedpath> As Identifier
			Rule_Identifiedpathseq_Comma  = 21,	// <Identifiedpathseq> ::= <Identifiedpath> Comma <Identifiedpathseq>
			Rule_Identifiedpathseq_As_Identifier_Comma  = 22,	// <Identifiedpathseq> ::= <Identifiedpath> As Identifier Comma <Identifiedpathseq>
			Rule_From_From  = 23,	// <From2> ::= From
			Rule_From_From2  = 24,	// <From2> ::= From Forward
			Rule_From_From3  = 25,	// <From2> ::= From Backward
			Rule_Fromexpr  = 26,	// <Fromexpr> ::= <From2> <Fromehr>
			Rule_Fromexpr2  = 27,	// <Fromexpr> ::= <From2> <Fromehr>,<Fromexpr>
			Rule_Fromehr_Ehr  = 28,	// <Fromehr> ::= Ehr
			Rule_Fromehr_Ehr_Identifier  = 29,	// <Fromehr> ::= Ehr Identifier
			Rule_Fromehr_Ehr_Identifier2  = 30,	// <Fromehr> ::= Ehr Identifier <Predicate>
			Rule_Identifiedexpr  = 31,	// <Identifiedexpr> ::= <Identifiedequality>
			Rule_Identifiedexpr2  = 32,	// <Identifiedexpr> ::= <Identifiedexprboolean>
			Rule_Identifiedexpr_Lparan_Rparan  = 33,	// <Identifiedexpr> ::= Lparan <Identifiedexpr> Rparan
			Rule_Identifiedexprboolean_Or  = 34,	// <Identifiedexprboolean> ::= <Identifiedexpr> Or <Identifiedexpr>
			Rule_Identifiedexprboolean_And  = 35,	// <Identifiedexprboolean> ::= <Identifiedexpr> And <Identifiedexpr>
			Rule_Identifiedexprboolean_Xor  = 36,	// <Identifiedexprboolean> ::= <Identifiedexpr> Xor <Identifiedexpr>
			Rule_Identifiedexprboolean_Not_Lparan_Rparan  = 37,	// <Identifiedexprboolean> ::= Not Lparan <Identifiedexpr> Rparan
			Rule_Identifiedexprboolean_Not  = 38,	// <Identifiedexprboolean> ::= Not <Identifiedexpr>
			Rule_Identifiedequality_Comparableoperator  = 39,	// <Identifiedequality> ::= <Identifiedpathseq> Comparableoperator <Identifiedoperand>
			Rule_Identifiedequality_Matches_Lbrace_Rbrace  = 40,	// <Identifiedequality> ::= <Identifiedpathseq> Matches Lbrace <Valuelistitems> Rbrace
			Rule_Identifiedequality_Matches_Regexpattern  = 41,	// <Identifiedequality> ::= <Identifiedpathseq> Matches Regexpattern
			Rule_Identifiedequality_Exists  = 42,	// <Identifiedequality> ::= <Identifiedpathseq> Exists
			Rule_Identifiedoperand  = 43,	// <Identifiedoperand> ::= <Predicateoperand3>
			Rule_Identifiedoperand2  = 44,	// <Identifiedoperand> ::= <Identifiedpathseq>
			Rule_Identifiedpath_Identifier  = 45,	// <Identifiedpath> ::= Identifier <Pathpart>
			Rule_Identifiedpath_Identifier2  = 46,	// <Identifiedpath> ::= Identifier
			Rule_Identifiedpath_Identifier_Div  = 47,	// <Identifiedpath> ::= Identifier Div <Objectpath>
			Rule_Identifiedpath_Identifier_Div2  = 48,	// <Identifiedpath> ::= Identifier Div <Pathpart>
			Rule_Predicate  = 49,	// <Predicate> ::= <Archetypepredicate> <Standardpredicate>
			Rule_Nodepredicate_Lbracket_Rbracket  = 50,	// <Nodepredicate> ::= Lbracket <Nodepredicateor> Rbracket
			Rule_Nodepredicateor  = 51,	// <Nodepredicateor> ::= <Nodepredicateand>
			Rule_Nodepredicateor_Or  = 52,	// <Nodepredicateor> ::= <Nodepredicateand> Or <Nodepredicateor>
			Rule_Nodepredicateand  = 53,	// <Nodepredicateand> ::= <Nodepredicatecomparable>
			Rule_Nodepredicateand_And  = 54,	// <Nodepredicateand> ::= <Nodepredicatecomparable> And <Nodepredicateand>
			Rule_Nodepredicatecomparable_Comparableoperator  = 55,	// <Nodepredicatecomparable> ::= Nodeid Comparableoperator String
			Rule_Nodepredicatecomparable_Nodeid  = 56,	// <Nodepredicatecomparable> ::= Nodeid Comparableoperator Identifiedpathseq
			Rule_Nodepredicatecomparable_Nodeid_Comma_String  = 57,	// <Nodepredicatecomparable> ::= Nodeid Comma String
			Rule_Nodepredicatecomparable_Nodeid_Comma_Parameter  = 58,	// <Nodepredicatecomparable> ::= Nodeid Comma Parameter
			Rule_Nodepredicatecomparable  = 59,	// <Nodepredicatecomparable> ::= <Nodepredicateregex>
			Rule_Nodepredicatecomparable_Archetypeid  = 60,	// <Nodepredicatecomparable> ::= Archetypeid Comparableoperator String
			Rule_Nodepredicatecomparable_Archetypeid_Comma_String  = 61,	// <Nodepredicatecomparable> ::= Archetypeid Comma String
			Rule_Nodepredicatecomparable_Archetypeid_Comma_Parameter  = 62,	// <Nodepredicatecomparable> ::= Archetypeid Comma Parameter
			Rule_Nodepredicateregex_Regexpattern  = 63,	// <Nodepredicateregex> ::= Matches Regexpattern
			Rule_Nodepredicateregex_Matches_Regexpattern  = 64,	// <Nodepredicateregex> ::= Matches Matches Regexpattern
			Rule_Matchesoperand  = 65,	// <Matchesoperand> ::= <Uri>
			Rule_Matchesoperand_Urivalue  = 66,	// <Matchesoperand> ::= Urivalue
			Rule_Valuelistitems  = 67,	// <Valuelistitems> ::= <Matchesoperand>
			Rule_Valuelistitems_Comma  = 68,	// <Valuelistitems> ::= <Matchesoperand> Comma <Valuelistitems>
			Rule_Uri_Lbrace_Urivalue_Rbrace  = 69,	// <Uri> ::= Lbrace Urivalue Rbrace
			Rule_Archetypepredicate_Lbracket_Archetypeid_Rbracket  = 70,	// <Archetypepredicate> ::= Lbracket Archetypeid Rbracket
			Rule_Archetypepredicate_Lbracket_Parameter_Rbracket  = 71,	// <Archetypepredicate> ::= Lbracket Parameter Rbracket
			Rule_Archetypepredicate_Lbracket_Regexpattern_Rbracket  = 72,	// <Archetypepredicate> ::= Lbracket Regexpattern Rbracket
			Rule_Versionpredicate_Lbracket_Rbracket  = 73,	// <Versionpredicate> ::= Lbracket <Versionpredicateoptions> Rbracket
			Rule_Versionpredicateoptions_Latest_version  = 74,	// <Versionpredicateoptions> ::= Latest_version
			Rule_Versionpredicateoptions_All_versions  = 75,	// <Versionpredicateoptions> ::= All_versions
			Rule_Standardpredicate_Lbracket_Rbracket  = 76,	// <Standardpredicate> ::= Lbracket <Predicateand> Rbracket
			Rule_Predicateexpr  = 77,	// <Predicateexpr> ::= <Predicateequality>
			Rule_Predicateor  = 78,	// <Predicateor> ::= <Predicateand>
			Rule_Predicateor_Or  = 79,	// <Predicateor> ::= <Predicateand> Or <Predicateor>
			Rule_Predicateand  = 80,	// <Predicateand> ::= <Predicateequality>
			Rule_Predicateand_And  = 81,	// <Predicateand> ::= <Predicateequality> And <Predicateand>
			Rule_Predicateequality_Comparableoperator  = 82,	// <Predicateequality> ::= <Predicateoperand> Comparableoperator <Predicateoperand>
			Rule_Predicateoperand  = 83,	// <Predicateoperand> ::= Lparan <Predicateoperand> Rparan
			Rule_Predicateoperand2  = 84,	// <Predicateoperand> ::= <Predicateoperand3>
			Rule_Predicateoperand3  = 85,	// <Predicateoperand> ::= <Objectpath>
			Rule_Operand_String  = 86,	// <Predicateoperand3> ::= String
			Rule_Operand_Integer  = 87,	// <Predicateoperand3> ::= Integer
			Rule_Operand_Float  = 88,	// <Predicateoperand3> ::= Float
			Rule_Operand_Date  = 89,	// <Predicateoperand3> ::= Date
			Rule_Operand_Parameter  = 90,	// <Predicateoperand3> ::= Parameter
			Rule_Operand_Boolean  = 91,	// <Predicateoperand3> ::= Boolean
			Rule_Objectpath  = 92,	// <Objectpath> ::= Identifier <Pathpart>
			Rule_Objectpath_Div  = 93,	// <Objectpath> ::= Identifier Div <Objectpath>
			Rule_Pathpart_Identifier  = 94,	// <Pathpart> ::= Div Identifier <Pathpart>
			Rule_Pathpart_Identifier2  = 95,	// <Pathpart> ::= Div Identifier
			Rule_Containsexpr_Contains  = 96,	// <Containsexpr> ::= <Simpleclassexpr> Contains <Containsexpression-1>
			Rule_Containsexpression  = 97,	// <Containsexpression> ::= <Containsexpression2>
			Rule_Containsexpression2  = 98,	// <Containsexpression> ::= <Containexpressionboolean>
			Rule_Containsexpression_Lparan_Rparan  = 99,	// <Containsexpression> ::= Lparan <Containsexpression> Rparan
			Rule_Containexpressionboolean_Or  = 100,	// <Containexpressionboolean> ::= <Containsexpression> Or <Containsexpression>
			Rule_Containexpressionboolean_And  = 101,	// <Containexpressionboolean> ::= <Containsexpression> And <Containsexpression>
			Rule_Containexpressionboolean_Xor  = 102,	// <Containexpressionboolean> ::= <Containsexpression> Xor <Containsexpression>
			Rule_Classexpr  = 103,	// <Classexpr> ::= <Versionedclassexpr>
			Rule_Classexpr_Lparan_Rparan  = 104,	// <Classexpr> ::= Lparan <Classexpr> Rparan
			Rule_Classexpr2  = 105,	// <Classexpr> ::= <Containsexpr>
			Rule_Simpleclassexpr_Identifier  = 106,	// <Simpleclassexpr> ::= Identifier
			Rule_Simpleclassexpr_Identifier_Identifier  = 107,	// <Simpleclassexpr> ::= Identifier Identifier
			Rule_Simpleclassexpr  = 108,	// <Simpleclassexpr> ::= <Archetypedclassexpr>
			Rule_Simpleclassexpr2  = 109,	// <Simpleclassexpr> ::= <Nodepredicate>
			Rule_Simpleclassexpr3  = 110,	// <Simpleclassexpr> ::= <Uniqueid>
			Rule_Archetypedclassexpr_Identifier  = 111,	// <Archetypedclassexpr> ::= Identifier <Predicate>
			Rule_Archetypedclassexpr_Identifier_Identifier  = 112,	// <Archetypedclassexpr> ::= Identifier Identifier <Predicate>
			Rule_Versionedclassexpr_Versioned_object  = 113,	// <Versionedclassexpr> ::= Versioned_object <Versionpredicate> <Versionclassexpr>
			Rule_Versionedclassexpr_Versioned_object_Identifier  = 114,	// <Versionedclassexpr> ::= Versioned_object Identifier <Versionpredicate> <Versionclassexpr>
			Rule_Versionedclassexpr_Versioned_object2  = 115,	// <Versionedclassexpr> ::= Versioned_object <Archetypedclassexpr>
			Rule_Versionedclassexpr_Versioned_object_Identifier2  = 116,	// <Versionedclassexpr> ::= Versioned_object Identifier <Archetypedclassexpr>
			Rule_Versionclassexpr_Version  = 117,	// <Versionclassexpr> ::= Version <Archetypedclassexpr>
			Rule_Versionclassexpr_Version_Identifier  = 118,	// <Versionclassexpr> ::= Version Identifier <Archetypedclassexpr>
			Rule_Versionclassexpr_Version2  = 119,	// <Versionclassexpr> ::= Version <Simpleclassexpr>
			Rule_Versionclassexpr_Version_Identifier2  = 120,	// <Versionclassexpr> ::= Version Identifier <Simpleclassexpr>
			Rule_Versionclassexpr_Version3  = 121,	// <Versionclassexpr> ::= Version
			Rule_Versionclassexpr_Version_Identifier3  = 122,	// <Versionclassexpr> ::= Version Identifier
		}

		/// <summary>
		/// These values mirror the symbol table of the compiled grammar and must be renumbered
		/// whenever that grammar is regenerated.
		/// </summary>
		private enum SymbolConstants : int
		{
			Symbol_Eof  = 0, // (EOF)
			Symbol_Error  = 1, // (Error)
			Symbol_Whitespace  = 2, // Whitespace
			Symbol_Commentend  = 3, // 'commentend'
			Symbol_Commentline  = 4, // 'commentline'
			Symbol_Commentstart  = 5, // 'commentstart'
			Symbol_Lparan  = 6, // '('
			Symbol_Rparan  = 7, // ')'
			Symbol_Comma  = 8, // ','
			Symbol_Div  = 9, // '/'
			Symbol_Lbracket  = 10, // '['
			Symbol_Rbracket  = 11, // ']'
			Symbol_Lbrace  = 12, // '{'
			Symbol_Rbrace  = 13, // '}'
			Symbol_All_versions  = 14, // All_versions
			Symbol_And  = 15, // And
			Symbol_Archetypeid  = 16, // Archetypeid
			Symbol_As  = 17, // As
			Symbol_Asc  = 18, // Asc
			Symbol_Ascending  = 19, // Ascending
			Symbol_Backward  = 20, // Backward
			Symbol_Boolean  = 21, // Boolean
			Symbol_Comparableoperator  = 22, // Comparableoperator
			Symbol_Contains  = 23, // Contains
			Symbol_Date  = 24, // Date
			Symbol_Desc  = 25, // Desc
			Symbol_Descending  = 26, // Descending
			Symbol_Ehr  = 27, // Ehr
			Symbol_Exists  = 28, // Exists
			Symbol_Float  = 29, // Float
			Symbol_Forward  = 30, // Forward
			Symbol_From  = 31, // From
			Symbol_Identifier  = 32, // Identifier
			Symbol_Integer  = 33, // Integer
			Symbol_Latest_version  = 34, // Latest_version
			Symbol_Matches  = 35, // Matches
			Symbol_Nodeid  = 36, // Nodeid
			Symbol_Not  = 37, // Not
			Symbol_Or  = 38, // Or
			Symbol_Orderby  = 39, // Orderby
			Symbol_Parameter  = 40, // Parameter
			Symbol_Regexpattern  = 41, // Regexpattern
			Symbol_Select  = 42, // Select
			Symbol_String  = 43, // String
			Symbol_Top  = 44, // Top
			Symbol_Uniqueid  = 45, // Uniqueid
			Symbol_Urivalue  = 46, // Urivalue
			Symbol_Version  = 47, // Version
			Symbol_Versioned_object  = 48, // Versioned_object
			Symbol_Where  = 49, // Where
			Symbol_Xor  = 50, // Xor
			Symbol_Archetypedclassexpr  = 51, // <Archetypedclassexpr>
			Symbol_Archetypepredicate  = 52, // <Archetypepredicate>
			Symbol_Classexpr  = 53, // <Classexpr>
			Symbol_Containexpressionboolean  = 54, // <Containexpressionboolean>
			Symbol_Containsexpr  = 55, // <Containsexpr>
			Symbol_Containsexpression  = 56, // <Containsexpression>
			Symbol_From2  = 57, // <From2>
			Symbol_Fromehr  = 58, // <Fromehr>
			Symbol_Fromexpr  = 59, // <Fromexpr>
			Symbol_Identifiedequality  = 60, // <Identifiedequality>
			Symbol_Identifiedexpr  = 61, // <Identifiedexpr>
			Symbol_Identifiedexprboolean  = 62, // <Identifiedexprboolean>
			Symbol_Identifiedoperand  = 63, // <Identifiedoperand>
			Symbol_Identifiedpath  = 64, // <Identifiedpath>
			Symbol_Identifiedpathseq  = 65, // <Identifiedpathseq>
			Symbol_Matchesoperand  = 66, // <Matchesoperand>
			Symbol_Nodepredicate  = 67, // <Nodepredicate>
			Symbol_Nodepredicateand  = 68, // <Nodepredicateand>
			Symbol_Nodepredicatecomparable  = 69, // <Nodepredicatecomparable>
			Symbol_Nodepredicateor  = 70, // <Nodepredicateor>
			Symbol_Nodepredicateregex  = 71, // <Nodepredicateregex>
			Symbol_Objectpath  = 72, // <Objectpath>
			Symbol_Operand  = 73, // <Operand>
			Symbol_Orderby2  = 74, // <Orderby2>
			Symbol_Orderbyexpr  = 75, // <Orderbyexpr>
			Symbol_Orderbyseq  = 76, // <Orderbyseq>
			Symbol_Pathpart  = 77, // <Pathpart>
			Symbol_Predicate  = 78, // <Predicate>
			Symbol_Predicateand  = 79, // <Predicateand>
			Symbol_Predicateequality  = 80, // <Predicateequality>
			Symbol_Predicateexpr  = 81, // <Predicateexpr>
			Symbol_Predicateoperand  = 82, // <Predicateoperand>
			Symbol_Predicateor  = 83, // <Predicateor>
			Symbol_Query  = 84, // <Query>
			Symbol_Select2  = 85, // <Select2>
			Symbol_Selectexpr  = 86, // <Selectexpr>
			Symbol_Simpleclassexpr  = 87, // <Simpleclassexpr>
			Symbol_Standardpredicate  = 88, // <Standardpredicate>
			Symbol_Top2  = 89, // <Top2>
			Symbol_Uri  = 90, // <Uri>
			Symbol_Valuelistitems  = 91, // <Valuelistitems>
			Symbol_Versionclassexpr  = 92, // <Versionclassexpr>
			Symbol_Versionedclassexpr  = 93, // <Versionedclassexpr>
			Symbol_Versionpredicate  = 94, // <Versionpredicate>
			Symbol_Versionpredicateoptions  = 95, // <Versionpredicateoptions>
			Symbol_Where2  = 96, // <Where2>
		}


		/// <summary>
		/// Loads the compiled grammar tables from a stream. They must be loaded before parsing, or
		/// Parse reports NotLoadedError.
		/// </summary>
		public EqlParserTemplate(System.IO.Stream input) : base(input) {  }

		/// <summary>
		/// Loads the compiled grammar tables from the named file.
		/// </summary>
		public EqlParserTemplate(string GrammarFilename) : base(GrammarFilename) {  }

		/// <summary>
		/// Convenience entry for in-memory query text. It always builds context, so the subclass
		/// hooks run on every reduction. A null QueryString makes the StringReader constructor
		/// throw before any parsing starts.
		/// </summary>
		public ParseMessage ParseQuery(string QueryString)
		{
			StringReader oStringReader = new StringReader(QueryString);

			return DoParse(oStringReader, true);
		}

		/// <summary>Parses the input using the loaded grammar.</summary>
		/// <param name="Source">A TextReader object containing the input.</param>
		/// <param name="GenerateContext">Whether reductions are replaced by the objects the rule handlers create.</param>
		/// <returns>A value from the ParseMessage enumeration.</returns>
		public ParseMessage DoParse(System.IO.TextReader Source, bool GenerateContext)
		{
			// Starts as an error value, so the method never returns Accept unless the parser
			// actually accepted the input.
			ParseMessage Result = ParseMessage.GroupError;
			bool Done = false;	// Controls when we leave the loop

			// Opens the source for the engine. Each call restarts parsing on the new reader, so
			// one instance should not parse two inputs at the same time.
			this.OpenStream(Source);
			// With trimming on, the engine skips reductions for rules whose right side is a single
			// nonterminal. The hooks for those pass-through rules may therefore never be called.
			this.TrimReductions = true;

			// The loop runs until an accept or an error message ends it. The value returned is the
			// message that stopped it.
			while (!Done)
			{
				// Get the next parsing event
				Result = this.Parse();

				switch (Result)
				{
					case ParseMessage.Accept:		// Shift/reduce actions taken; done parsing
						Done = true;
						break;

					// Tokens are only consumed here. The work of building objects happens on
					// reductions.
					case ParseMessage.TokenRead :	// A token was read; keep parsing
						break;
                                                
					// Replacing CurrentReduction here is what lets a parent rule's hook see its
					// children's objects in place of the raw reductions.
					case ParseMessage.Reduction:	// Reduction completed, execute if requested
						// Need a "shared" reduction for the semantic action to set values in. The new class type
						// will be dumped into this after the action gets done.
						if (GenerateContext == true)
							this.CurrentReduction = CreateNewObject(this.CurrentReduction);
						break;

					// LexicalError, SyntaxError, NotLoadedError and GroupError each stop the loop
					// and are returned to the caller as they are, with no exception thrown.
					// Callers must check the result for Accept.
					case ParseMessage.LexicalError:	// Cannot recognize token
						Done = true;
						break;

					case ParseMessage.SyntaxError:	// Token is not expected
						Done = true;
						break;

					case ParseMessage.NotLoadedError:	// CGT is not loaded
						Done = true;
						break;

					case ParseMessage.GroupError:	// End of input reached inside a group
						Done = true;
						break;
				} //switch
			} //while

			return Result;
		} //DoParse


		/// <summary>
		/// Sends a reduction to the hook that matches its rule index. If the hook returns null, or
		/// the rule has no case here, the engine's reduction is kept unchanged, so returning null
		/// is the way a hook declines to replace it.
		/// </summary>
		private Reduction CreateNewObject(Reduction TheReduction)
		{
			// Stays null for rule indices that have no case, which makes them fall through to
			// keeping the original reduction.
			Reduction	CreatedReduction = null;
			// This relies on the enum values matching the grammar's rule indices exactly; see
			// RuleConstants.
			RuleConstants	TheRuleConstant = (RuleConstants)TheReduction.ParentRule.TableIndex;

			switch (TheRuleConstant)
			{
				case RuleConstants.Rule_Query:  // <Query> ::= <Select2> <Fromexpr> <Where2> <Orderby2>
					CreatedReduction = CreateRule_Query(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Query2:  // <Query> ::= <Fromexpr> <Where2> <Orderby2>
					CreatedReduction = CreateRule_Query2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Query3:  // <Query> ::= <Fromexpr> <Probably Where2> <Orderby2>
					CreatedReduction = CreateRule_Query3(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Query4:  // <Query> ::= <Fromexpr> <Where> <Orderby> <Top2>
					CreatedReduction = CreateRule_Query4(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Select_Select:  // <Select2> ::= Select <Selectexpr>
					CreatedReduction = CreateRule_Select_Select(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Select_Select2:  // <Select2> ::= Select <Top2> <Selectexpr>
					CreatedReduction = CreateRule_Select_Select2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Top_Top_Integer:  // <Top2> ::= Top Integer
					CreatedReduction = CreateRule_Top_Top_Integer(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Top_Top_Integer_Backward:  // <Top2> ::= Top Integer Backward
					CreatedReduction = CreateRule_Top_Top_Integer_Backward(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Top_Top_Integer_Forward:  // <Top2> ::= Top Integer Forward
					CreatedReduction = CreateRule_Top_Top_Integer_Forward(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Where_Where:  // <Where2> ::= Where <Identifiedexpr>
					CreatedReduction = CreateRule_Where_Where(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Orderby_Orderby:  // <Orderby2> ::= Orderby <Orderbyseq>
					CreatedReduction = CreateRule_Orderby_Orderby(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Orderbyseq:  // <Orderbyseq> ::= <Orderbyexpr>
					CreatedReduction = CreateRule_Orderbyseq(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Orderbyseq_Comma:  // <Orderbyseq> ::= <Orderbyexpr> Comma <Orderbyseq>
					CreatedReduction = CreateRule_Orderbyseq_Comma(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Orderbyexpr:  // <Orderbyexpr> ::= <Objectpath>
					CreatedReduction = CreateRule_Orderbyexpr(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Orderbyexpr_Descending:  // <Orderbyexpr> ::= <Objectpath> Descending
					CreatedReduction = CreateRule_Orderbyexpr_Descending(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Orderbyexpr_Ascending:  // <Orderbyexpr> ::= <Objectpath> Ascending
					CreatedReduction = CreateRule_Orderbyexpr_Ascending(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Orderbyexpr_Desc:  // <Orderbyexpr> ::= <Objectpath> Desc
					CreatedReduction = CreateRule_Orderbyexpr_Desc(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Orderbyexpr_Asc:  // <Orderbyexpr> ::= <Objectpath> Asc
					CreatedReduction = CreateRule_Orderbyexpr_Asc(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Selectexpr:  // <Selectexpr> ::= <Identifiedpathseq>
					CreatedReduction = CreateRule_Selectexpr(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedpathseq:  // <Identifiedpathseq> ::= <Identifiedpath>
					CreatedReduction = CreateRule_Identifiedpathseq(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedpathseq_As_Identifier:  // <Identifiedpathseq> ::= <Identifiedpath> As Identifier
					CreatedReduction = CreateRule_Identifiedpathseq_As_Identifier(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedpathseq_Comma:  // <Identifiedpathseq> ::= <Identifiedpath> Comma <Identifiedpathseq>
					CreatedReduction = CreateRule_Identifiedpathseq_Comma(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedpathseq_As_Identifier_Comma:  // <Identifiedpathseq> ::= <Identifiedpath> As Identifier Comma <Identifiedpathseq>
					CreatedReduction = CreateRule_Identifiedpathseq_As_Identifier_Comma(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_From_From:  // <From2> ::= From
					CreatedReduction = CreateRule_From_From(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_From_From2:  // <From2> ::= From Forward
					CreatedReduction = CreateRule_From_From2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_From_From3:  // <From2> ::= From Backward
					CreatedReduction = CreateRule_From_From3(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Fromexpr:  // <Fromexpr> ::= <From2> <Fromehr>
					CreatedReduction = CreateRule_Fromexpr(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Fromexpr2:  // <Fromexpr> ::= <From2> <Fromehr>,<Fromexpr>
					CreatedReduction = CreateRule_Fromexpr2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Fromehr_Ehr:  // <Fromehr> ::= Ehr
					CreatedReduction = CreateRule_Fromehr_Ehr(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Fromehr_Ehr_Identifier:  // <Fromehr> ::= Ehr Identifier
					CreatedReduction = CreateRule_Fromehr_Ehr_Identifier(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Fromehr_Ehr_Identifier2:  // <Fromehr> ::= Ehr Identifier <Predicate>
					CreatedReduction = CreateRule_Fromehr_Ehr_Identifier2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedexpr:  // <Identifiedexpr> ::= <Identifiedequality>
					CreatedReduction = CreateRule_Identifiedexpr(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedexpr2:  // <Identifiedexpr> ::= <Identifiedexprboolean>
					CreatedReduction = CreateRule_Identifiedexpr2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedexpr_Lparan_Rparan:  // <Identifiedexpr> ::= Lparan <Identifiedexpr> Rparan
					CreatedReduction = CreateRule_Identifiedexpr_Lparan_Rparan(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedexprboolean_Or:  // <Identifiedexprboolean> ::= <Identifiedexpr> Or <Identifiedexpr>
					CreatedReduction = CreateRule_Identifiedexprboolean_Or(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedexprboolean_And:  // <Identifiedexprboolean> ::= <Identifiedexpr> And <Identifiedexpr>
					CreatedReduction = CreateRule_Identifiedexprboolean_And(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedexprboolean_Xor:  // <Identifiedexprboolean> ::= <Identifiedexpr> Xor <Identifiedexpr>
					CreatedReduction = CreateRule_Identifiedexprboolean_Xor(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedexprboolean_Not_Lparan_Rparan:  // <Identifiedexprboolean> ::= Not Lparan <Identifiedexpr> Rparan
					CreatedReduction = CreateRule_Identifiedexprboolean_Not_Lparan_Rparan(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedexprboolean_Not:  // <Identifiedexprboolean> ::= Not <Identifiedexpr>
					CreatedReduction = CreateRule_Identifiedexprboolean_Not(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedequality_Comparableoperator:  // <Identifiedequality> ::= <Identifiedpathseq> Comparableoperator <Identifiedoperand>
					CreatedReduction = CreateRule_Identifiedequality_Comparableoperator(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedequality_Matches_Lbrace_Rbrace:  // <Identifiedequality> ::= <Identifiedpathseq> Matches Lbrace <Valuelistitems> Rbrace
					CreatedReduction = CreateRule_Identifiedequality_Matches_Lbrace_Rbrace(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedequality_Matches_Regexpattern:  // <Identifiedequality> ::= <Identifiedpathseq> Matches Regexpattern
					CreatedReduction = CreateRule_Identifiedequality_Matches_Regexpattern(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedequality_Exists:  // <Identifiedequality> ::= <Identifiedpathseq> Exists
					CreatedReduction = CreateRule_Identifiedequality_Exists(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedoperand:  // <Identifiedoperand> ::= <Predicateoperand3>
					CreatedReduction = CreateRule_Identifiedoperand(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedoperand2:  // <Identifiedoperand> ::= <Identifiedpathseq>
					CreatedReduction = CreateRule_Identifiedoperand2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedpath_Identifier:  // <Identifiedpath> ::= Identifier <Pathpart>
					CreatedReduction = CreateRule_Identifiedpath_Identifier(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedpath_Identifier2:  // <Identifiedpath> ::= Identifier
					CreatedReduction = CreateRule_Identifiedpath_Identifier2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedpath_Identifier_Div:  // <Identifiedpath> ::= Identifier Div <Objectpath>
					CreatedReduction = CreateRule_Identifiedpath_Identifier_Div(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Identifiedpath_Identifier_Div2:  // <Identifiedpath> ::= Identifier Div <Pathpart>
					CreatedReduction = CreateRule_Identifiedpath_Identifier_Div2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Predicate:  // <Predicate> ::= <Archetypepredicate> <Standardpredicate>
					CreatedReduction = CreateRule_Predicate(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicate_Lbracket_Rbracket:  // <Nodepredicate> ::= Lbracket <Nodepredicateor> Rbracket
					CreatedReduction = CreateRule_Nodepredicate_Lbracket_Rbracket(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicateor:  // <Nodepredicateor> ::= <Nodepredicateand>
					CreatedReduction = CreateRule_Nodepredicateor(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicateor_Or:  // <Nodepredicateor> ::= <Nodepredicateand> Or <Nodepredicateor>
					CreatedReduction = CreateRule_Nodepredicateor_Or(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicateand:  // <Nodepredicateand> ::= <Nodepredicatecomparable>
					CreatedReduction = CreateRule_Nodepredicateand(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicateand_And:  // <Nodepredicateand> ::= <Nodepredicatecomparable> And <Nodepredicateand>
					CreatedReduction = CreateRule_Nodepredicateand_And(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicatecomparable_Comparableoperator:  // <Nodepredicatecomparable> ::= Nodeid Comparableoperator String
					CreatedReduction = CreateRule_Nodepredicatecomparable_Comparableoperator(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicatecomparable_Nodeid:  // <Nodepredicatecomparable> ::= Nodeid Comparableoperator Identifiedpathseq
					CreatedReduction = CreateRule_Nodepredicatecomparable_Nodeid(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicatecomparable_Nodeid_Comma_String:  // <Nodepredicatecomparable> ::= Nodeid Comma String
					CreatedReduction = CreateRule_Nodepredicatecomparable_Nodeid_Comma_String(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicatecomparable_Nodeid_Comma_Parameter:  // <Nodepredicatecomparable> ::= Nodeid Comma Parameter
					CreatedReduction = CreateRule_Nodepredicatecomparable_Nodeid_Comma_Parameter(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicatecomparable:  // <Nodepredicatecomparable> ::= <Nodepredicateregex>
					CreatedReduction = CreateRule_Nodepredicatecomparable(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicatecomparable_Archetypeid:  // <Nodepredicatecomparable> ::= Archetypeid Comparableoperator String
					CreatedReduction = CreateRule_Nodepredicatecomparable_Archetypeid(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicatecomparable_Archetypeid_Comma_String:  // <Nodepredicatecomparable> ::= Archetypeid Comma String
					CreatedReduction = CreateRule_Nodepredicatecomparable_Archetypeid_Comma_String(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicatecomparable_Archetypeid_Comma_Parameter:  // <Nodepredicatecomparable> ::= Archetypeid Comma Parameter
					CreatedReduction = CreateRule_Nodepredicatecomparable_Archetypeid_Comma_Parameter(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicateregex_Regexpattern:  // <Nodepredicateregex> ::= Matches Regexpattern
					CreatedReduction = CreateRule_Nodepredicateregex_Regexpattern(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Nodepredicateregex_Matches_Regexpattern:  // <Nodepredicateregex> ::= Matches Matches Regexpattern
					CreatedReduction = CreateRule_Nodepredicateregex_Matches_Regexpattern(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Matchesoperand:  // <Matchesoperand> ::= <Uri>
					CreatedReduction = CreateRule_Matchesoperand(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Matchesoperand_Urivalue:  // <Matchesoperand> ::= Urivalue
					CreatedReduction = CreateRule_Matchesoperand_Urivalue(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Valuelistitems:  // <Valuelistitems> ::= <Matchesoperand>
					CreatedReduction = CreateRule_Valuelistitems(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Valuelistitems_Comma:  // <Valuelistitems> ::= <Matchesoperand> Comma <Valuelistitems>
					CreatedReduction = CreateRule_Valuelistitems_Comma(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Uri_Lbrace_Urivalue_Rbrace:  // <Uri> ::= Lbrace Urivalue Rbrace
					CreatedReduction = CreateRule_Uri_Lbrace_Urivalue_Rbrace(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Archetypepredicate_Lbracket_Archetypeid_Rbracket:  // <Archetypepredicate> ::= Lbracket Archetypeid Rbracket
					CreatedReduction = CreateRule_Archetypepredicate_Lbracket_Archetypeid_Rbracket(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Archetypepredicate_Lbracket_Parameter_Rbracket:  // <Archetypepredicate> ::= Lbracket Parameter Rbracket
					CreatedReduction = CreateRule_Archetypepredicate_Lbracket_Parameter_Rbracket(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Archetypepredicate_Lbracket_Regexpattern_Rbracket:  // <Archetypepredicate> ::= Lbracket Regexpattern Rbracket
					CreatedReduction = CreateRule_Archetypepredicate_Lbracket_Regexpattern_Rbracket(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Versionpredicate_Lbracket_Rbracket:  // <Versionpredicate> ::= Lbracket <Versionpredicateoptions> Rbracket
					CreatedReduction = CreateRule_Versionpredicate_Lbracket_Rbracket(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Versionpredicateoptions_Latest_version:  // <Versionpredicateoptions> ::= Latest_version
					CreatedReduction = CreateRule_Versionpredicateoptions_Latest_version(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Versionpredicateoptions_All_versions:  // <Versionpredicateoptions> ::= All_versions
					CreatedReduction = CreateRule_Versionpredicateoptions_All_versions(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Standardpredicate_Lbracket_Rbracket:  // <Standardpredicate> ::= Lbracket <Predicateand> Rbracket
					CreatedReduction = CreateRule_Standardpredicate_Lbracket_Rbracket(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Predicateexpr:  // <Predicateexpr> ::= <Predicateequality>
					CreatedReduction = CreateRule_Predicateexpr(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Predicateor:  // <Predicateor> ::= <Predicateand>
					CreatedReduction = CreateRule_Predicateor(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Predicateor_Or:  // <Predicateor> ::= <Predicateand> Or <Predicateor>
					CreatedReduction = CreateRule_Predicateor_Or(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Predicateand:  // <Predicateand> ::= <Predicateequality>
					CreatedReduction = CreateRule_Predicateand(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Predicateand_And:  // <Predicateand> ::= <Predicateequality> And <Predicateand>
					CreatedReduction = CreateRule_Predicateand_And(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Predicateequality_Comparableoperator:  // <Predicateequality> ::= <Predicateoperand> Comparableoperator <Predicateoperand>
					CreatedReduction = CreateRule_Predicateequality_Comparableoperator(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Predicateoperand:  // <Predicateoperand> ::= Lparan <Predicateoperand> Rparan
					CreatedReduction = CreateRule_Predicateoperand(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Predicateoperand2:  // <Predicateoperand> ::= <Predicateoperand3>
					CreatedReduction = CreateRule_Predicateoperand2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Predicateoperand3:  // <Predicateoperand> ::= <Objectpath>
					CreatedReduction = CreateRule_Predicateoperand3(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Operand_String:  // <Predicateoperand3> ::= String
					CreatedReduction = CreateRule_Operand_String(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Operand_Integer:  // <Predicateoperand3> ::= Integer
					CreatedReduction = CreateRule_Operand_Integer(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Operand_Float:  // <Predicateoperand3> ::= Float
					CreatedReduction = CreateRule_Operand_Float(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Operand_Date:  // <Predicateoperand3> ::= Date
					CreatedReduction = CreateRule_Operand_Date(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Operand_Parameter:  // <Predicateoperand3> ::= Parameter
					CreatedReduction = CreateRule_Operand_Parameter(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Operand_Boolean:  // <Predicateoperand3> ::= Boolean
					CreatedReduction = CreateRule_Operand_Boolean(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Objectpath:  // <Objectpath> ::= Identifier <Pathpart>
					CreatedReduction = CreateRule_Objectpath(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Objectpath_Div:  // <Objectpath> ::= Identifier Div <Objectpath>
					CreatedReduction = CreateRule_Objectpath_Div(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Pathpart_Identifier:  // <Pathpart> ::= Div Identifier <Pathpart>
					CreatedReduction = CreateRule_Pathpart_Identifier(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Pathpart_Identifier2:  // <Pathpart> ::= Div Identifier
					CreatedReduction = CreateRule_Pathpart_Identifier2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Containsexpr_Contains:  // <Containsexpr> ::= <Simpleclassexpr> Contains <Containsexpression-1>
					CreatedReduction = CreateRule_Containsexpr_Contains(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Containsexpression:  // <Containsexpression> ::= <Containsexpression2>
					CreatedReduction = CreateRule_Containsexpression(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Containsexpression2:  // <Containsexpression> ::= <Containexpressionboolean>
					CreatedReduction = CreateRule_Containsexpression2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Containsexpression_Lparan_Rparan:  // <Containsexpression> ::= Lparan <Containsexpression> Rparan
					CreatedReduction = CreateRule_Containsexpression_Lparan_Rparan(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Containexpressionboolean_Or:  // <Containexpressionboolean> ::= <Containsexpression> Or <Containsexpression>
					CreatedReduction = CreateRule_Containexpressionboolean_Or(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Containexpressionboolean_And:  // <Containexpressionboolean> ::= <Containsexpression> And <Containsexpression>
					CreatedReduction = CreateRule_Containexpressionboolean_And(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Containexpressionboolean_Xor:  // <Containexpressionboolean> ::= <Containsexpression> Xor <Containsexpression>
					CreatedReduction = CreateRule_Containexpressionboolean_Xor(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Classexpr:  // <Classexpr> ::= <Versionedclassexpr>
					CreatedReduction = CreateRule_Classexpr(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Classexpr_Lparan_Rparan:  // <Classexpr> ::= Lparan <Classexpr> Rparan
					CreatedReduction = CreateRule_Classexpr_Lparan_Rparan(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Classexpr2:  // <Classexpr> ::= <Containsexpr>
					CreatedReduction = CreateRule_Classexpr2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Simpleclassexpr_Identifier:  // <Simpleclassexpr> ::= Identifier
					CreatedReduction = CreateRule_Simpleclassexpr_Identifier(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Simpleclassexpr_Identifier_Identifier:  // <Simpleclassexpr> ::= Identifier Identifier
					CreatedReduction = CreateRule_Simpleclassexpr_Identifier_Identifier(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Simpleclassexpr:  // <Simpleclassexpr> ::= <Archetypedclassexpr>
					CreatedReduction = CreateRule_Simpleclassexpr(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Simpleclassexpr2:  // <Simpleclassexpr> ::= <Nodepredicate>
					CreatedReduction = CreateRule_Simpleclassexpr2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Simpleclassexpr3:  // <Simpleclassexpr> ::= <Uniqueid>
					CreatedReduction = CreateRule_Simpleclassexpr3(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Archetypedclassexpr_Identifier:  // <Archetypedclassexpr> ::= Identifier <Predicate>
					CreatedReduction = CreateRule_Archetypedclassexpr_Identifier(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Archetypedclassexpr_Identifier_Identifier:  // <Archetypedclassexpr> ::= Identifier Identifier <Predicate>
					CreatedReduction = CreateRule_Archetypedclassexpr_Identifier_Identifier(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Versionedclassexpr_Versioned_object:  // <Versionedclassexpr> ::= Versioned_object <Versionpredicate> <Versionclassexpr>
					CreatedReduction = CreateRule_Versionedclassexpr_Versioned_object(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Versionedclassexpr_Versioned_object_Identifier:  // <Versionedclassexpr> ::= Versioned_object Identifier <Versionpredicate> <Versionclassexpr>
					CreatedReduction = CreateRule_Versionedclassexpr_Versioned_object_Identifier(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Versionedclassexpr_Versioned_object2:  // <Versionedclassexpr> ::= Versioned_object <Archetypedclassexpr>
					CreatedReduction = CreateRule_Versionedclassexpr_Versioned_object2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Versionedclassexpr_Versioned_object_Identifier2:  // <Versionedclassexpr> ::= Versioned_object Identifier <Archetypedclassexpr>
					CreatedReduction = CreateRule_Versionedclassexpr_Versioned_object_Identifier2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Versionclassexpr_Version:  // <Versionclassexpr> ::= Version <Archetypedclassexpr>
					CreatedReduction = CreateRule_Versionclassexpr_Version(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Versionclassexpr_Version_Identifier:  // <Versionclassexpr> ::= Version Identifier <Archetypedclassexpr>
					CreatedReduction = CreateRule_Versionclassexpr_Version_Identifier(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Versionclassexpr_Version2:  // <Versionclassexpr> ::= Version <Simpleclassexpr>
					CreatedReduction = CreateRule_Versionclassexpr_Version2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Versionclassexpr_Version_Identifier2:  // <Versionclassexpr> ::= Version Identifier <Simpleclassexpr>
					CreatedReduction = CreateRule_Versionclassexpr_Version_Identifier2(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Versionclassexpr_Version3:  // <Versionclassexpr> ::= Version
					CreatedReduction = CreateRule_Versionclassexpr_Version3(TheReduction.Tokens);
					break;

				case RuleConstants.Rule_Versionclassexpr_Version_Identifier3:  // <Versionclassexpr> ::= Version Identifier
					CreatedReduction = CreateRule_Versionclassexpr_Version_Identifier3(TheReduction.Tokens);
					break;


			} //switch

			// Makes sure the engine is never handed a null reduction, so later parent hooks always
			// get a token value to read.
			if (CreatedReduction == null)
				CreatedReduction = TheReduction;

			return CreatedReduction;
		} //CreateNewObject


		/// <summary>
		/// Each hook receives the tokens of its rule's right side in grammar order. For
		/// nonterminals, a token holds whatever the child's hook returned, or the engine reduction
		/// if that hook returned null. Returning null keeps the engine's reduction.
		/// </summary>
		protected abstract Reduction CreateRule_Query(System.Collections.Generic.List<Token> Tokens);  // <Query> ::= <Select2> <Fromexpr> <Where2> <Orderby2>
		protected abstract Reduction CreateRule_Query2(System.Collections.Generic.List<Token> Tokens);  // <Query> ::= <Fromexpr> <Where2> <Orderby2>
		protected abstract Reduction CreateRule_Query3(System.Collections.Generic.List<Token> Tokens);  // <Query> ::= <Fromexpr> <Probably Where2> <Orderby2>
		/// <summary>
		/// The tokens arrive in the order the right side of the rule lists them, so here the last
		/// token is Top2 rather than the first.
		/// </summary>
		protected abstract Reduction CreateRule_Query4(System.Collections.Generic.List<Token> Tokens);  // <Query> ::= <Fromexpr> <Where> <Orderby> <Top2>
		protected abstract Reduction CreateRule_Select_Select(System.Collections.Generic.List<Token> Tokens);  // <Select2> ::= Select <Selectexpr>
		/// <summary>
		/// Top2 comes before Selectexpr in this rule's tokens, so the indexes differ from
		/// CreateRule_Select_Select.
		/// </summary>
		protected abstract Reduction CreateRule_Select_Select2(System.Collections.Generic.List<Token> Tokens);  // <Select2> ::= Select <Top2> <Selectexpr>
		protected abstract Reduction CreateRule_Top_Top_Integer(System.Collections.Generic.List<Token> Tokens);  // <Top2> ::= Top Integer
		protected abstract Reduction CreateRule_Top_Top_Integer_Backward(System.Collections.Generic.List<Token> Tokens);  // <Top2> ::= Top Integer Backward
		protected abstract Reduction CreateRule_Top_Top_Integer_Forward(System.Collections.Generic.List<Token> Tokens);  // <Top2> ::= Top Integer Forward
		protected abstract Reduction CreateRule_Where_Where(System.Collections.Generic.List<Token> Tokens);  // <Where2> ::= Where <Identifiedexpr>
		protected abstract Reduction CreateRule_Orderby_Orderby(System.Collections.Generic.List<Token> Tokens);  // <Orderby2> ::= Orderby <Orderbyseq>
		/// <summary>
		/// This is a single-nonterminal rule, so with TrimReductions on it may be skipped by the
		/// engine.
		/// </summary>
		protected abstract Reduction CreateRule_Orderbyseq(System.Collections.Generic.List<Token> Tokens);  // <Orderbyseq> ::= <Orderbyexpr>
		protected abstract Reduction CreateRule_Orderbyseq_Comma(System.Collections.Generic.List<Token> Tokens);  // <Orderbyseq> ::= <Orderbyexpr> Comma <Orderbyseq>
		protected abstract Reduction CreateRule_Orderbyexpr(System.Collections.Generic.List<Token> Tokens);  // <Orderbyexpr> ::= <Objectpath>
		protected abstract Reduction CreateRule_Orderbyexpr_Descending(System.Collections.Generic.List<Token> Tokens);  // <Orderbyexpr> ::= <Objectpath> Descending
		protected abstract Reduction CreateRule_Orderbyexpr_Ascending(System.Collections.Generic.List<Token> Tokens);  // <Orderbyexpr> ::= <Objectpath> Ascending
		protected abstract Reduction CreateRule_Orderbyexpr_Desc(System.Collections.Generic.List<Token> Tokens);  // <Orderbyexpr> ::= <Objectpath> Desc
		protected abstract Reduction CreateRule_Orderbyexpr_Asc(System.Collections.Generic.List<Token> Tokens);  // <Orderbyexpr> ::= <Objectpath> Asc
		protected abstract Reduction CreateRule_Selectexpr(System.Collections.Generic.List<Token> Tokens);  // <Selectexpr> ::= <Identifiedpathseq>
		/// <summary>
		/// This is a single-nonterminal rule that may be trimmed. Code must not depend on this hook
		/// running.
		/// </summary>
		protected abstract Reduction CreateRule_Identifiedpathseq(System.Collections.Generic.List<Token> Tokens);  // <Identifiedpathseq> ::= <Identifiedpath>
		protected abstract Reduction CreateRule_Identifiedpathseq_As_Identifier(System.Collections.Generic.List<Token> Tokens);  // <Identifiedpathseq> ::= <Identifiedpath> As Identifier
		protected abstract Reduction CreateRule_Identifiedpathseq_Comma(System.Collections.Generic.List<Token> Tokens);  // <Identifiedpathseq> ::= <Identifiedpath> Comma <Identifiedpathseq>
		protected abstract Reduction CreateRule_Identifiedpathseq_As_Identifier_Comma(System.Collections.Generic.List<Token> Tokens);  // <Identifiedpathseq> ::= <Identifiedpath> As Identifier Comma <Identifiedpathseq>
		protected abstract Reduction CreateRule_From_From(System.Collections.Generic.List<Token> Tokens);  // <From2> ::= From
		protected abstract Reduction CreateRule_From_From2(System.Collections.Generic.List<Token> Tokens);  // <From2> ::= From Forward
		protected abstract Reduction CreateRule_From_From3(System.Collections.Generic.List<Token> Tokens);  // <From2> ::= From Backward
		protected abstract Reduction CreateRule_Fromexpr(System.Collections.Generic.List<Token> Tokens);  // <Fromexpr> ::= <From2> <Fromehr>
		protected abstract Reduction CreateRule_Fromexpr2(System.Collections.Generic.List<Token> Tokens);  // <Fromexpr> ::= <From2> <Fromehr>,<Fromexpr>
		protected abstract Reduction CreateRule_Fromehr_Ehr(System.Collections.Generic.List<Token> Tokens);  // <Fromehr> ::= Ehr
		protected abstract Reduction CreateRule_Fromehr_Ehr_Identifier(System.Collections.Generic.List<Token> Tokens);  // <Fromehr> ::= Ehr Identifier
		protected abstract Reduction CreateRule_Fromehr_Ehr_Identifier2(System.Collections.Generic.List<Token> Tokens);  // <Fromehr> ::= Ehr Identifier <Predicate>
		/// <summary>
		/// Unit rule; it may be trimmed while TrimReductions is true.
		/// </summary>
		protected abstract Reduction CreateRule_Identifiedexpr(System.Collections.Generic.List<Token> Tokens);  // <Identifiedexpr> ::= <Identifiedequality>
		protected abstract Reduction CreateRule_Identifiedexpr2(System.Collections.Generic.List<Token> Tokens);  // <Identifiedexpr> ::= <Identifiedexprboolean>
		protected abstract Reduction CreateRule_Identifiedexpr_Lparan_Rparan(System.Collections.Generic.List<Token> Tokens);  // <Identifiedexpr> ::= Lparan <Identifiedexpr> Rparan
		protected abstract Reduction CreateRule_Identifiedexprboolean_Or(System.Collections.Generic.List<Token> Tokens);  // <Identifiedexprboolean> ::= <Identifiedexpr> Or <Identifiedexpr>
		protected abstract Reduction CreateRule_Identifiedexprboolean_And(System.Collections.Generic.List<Token> Tokens);  // <Identifiedexprboolean> ::= <Identifiedexpr> And <Identifiedexpr>
		protected abstract Reduction CreateRule_Identifiedexprboolean_Xor(System.Collections.Generic.List<Token> Tokens);  // <Identifiedexprboolean> ::= <Identifiedexpr> Xor <Identifiedexpr>
		protected abstract Reduction CreateRule_Identifiedexprboolean_Not_Lparan_Rparan(System.Collections.Generic.List<Token> Tokens);  // <Identifiedexprboolean> ::= Not Lparan <Identifiedexpr> Rparan
		protected abstract Reduction CreateRule_Identifiedexprboolean_Not(System.Collections.Generic.List<Token> Tokens);  // <Identifiedexprboolean> ::= Not <Identifiedexpr>
		protected abstract Reduction CreateRule_Identifiedequality_Comparableoperator(System.Collections.Generic.List<Token> Tokens);  // <Identifiedequality> ::= <Identifiedpathseq> Comparableoperator <Identifiedoperand>
		protected abstract Reduction CreateRule_Identifiedequality_Matches_Lbrace_Rbrace(System.Collections.Generic.List<Token> Tokens);  // <Identifiedequality> ::= <Identifiedpathseq> Matches Lbrace <Valuelistitems> Rbrace
		protected abstract Reduction CreateRule_Identifiedequality_Matches_Regexpattern(System.Collections.Generic.List<Token> Tokens);  // <Identifiedequality> ::= <Identifiedpathseq> Matches Regexpattern
		protected abstract Reduction CreateRule_Identifiedequality_Exists(System.Collections.Generic.List<Token> Tokens);  // <Identifiedequality> ::= <Identifiedpathseq> Exists
		protected abstract Reduction CreateRule_Identifiedoperand(System.Collections.Generic.List<Token> Tokens);  // <Identifiedoperand> ::= <Predicateoperand3>
		protected abstract Reduction CreateRule_Identifiedoperand2(System.Collections.Generic.List<Token> Tokens);  // <Identifiedoperand> ::= <Identifiedpathseq>
		protected abstract Reduction CreateRule_Identifiedpath_Identifier(System.Collections.Generic.List<Token> Tokens);  // <Identifiedpath> ::= Identifier <Pathpart>
		protected abstract Reduction CreateRule_Identifiedpath_Identifier2(System.Collections.Generic.List<Token> Tokens);  // <Identifiedpath> ::= Identifier
		protected abstract Reduction CreateRule_Identifiedpath_Identifier_Div(System.Collections.Generic.List<Token> Tokens);  // <Identifiedpath> ::= Identifier Div <Objectpath>
		protected abstract Reduction CreateRule_Identifiedpath_Identifier_Div2(System.Collections.Generic.List<Token> Tokens);  // <Identifiedpath> ::= Identifier Div <Pathpart>
		protected abstract Reduction CreateRule_Predicate(System.Collections.Generic.List<Token> Tokens);  // <Predicate> ::= <Archetypepredicate> <Standardpredicate>
		/// <summary>
		/// The token list includes the bracket tokens, so the inner expression is the second token.
		/// </summary>
		protected abstract Reduction CreateRule_Nodepredicate_Lbracket_Rbracket(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicate> ::= Lbracket <Nodepredicateor> Rbracket
		protected abstract Reduction CreateRule_Nodepredicateor(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicateor> ::= <Nodepredicateand>
		protected abstract Reduction CreateRule_Nodepredicateor_Or(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicateor> ::= <Nodepredicateand> Or <Nodepredicateor>
		protected abstract Reduction CreateRule_Nodepredicateand(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicateand> ::= <Nodepredicatecomparable>
		protected abstract Reduction CreateRule_Nodepredicateand_And(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicateand> ::= <Nodepredicatecomparable> And <Nodepredicateand>
		protected abstract Reduction CreateRule_Nodepredicatecomparable_Comparableoperator(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicatecomparable> ::= Nodeid Comparableoperator String
		protected abstract Reduction CreateRule_Nodepredicatecomparable_Nodeid(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicatecomparable> ::= Nodeid Comparableoperator Identifiedpathseq
		protected abstract Reduction CreateRule_Nodepredicatecomparable_Nodeid_Comma_String(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicatecomparable> ::= Nodeid Comma String
		protected abstract Reduction CreateRule_Nodepredicatecomparable_Nodeid_Comma_Parameter(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicatecomparable> ::= Nodeid Comma Parameter
		protected abstract Reduction CreateRule_Nodepredicatecomparable(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicatecomparable> ::= <Nodepredicateregex>
		protected abstract Reduction CreateRule_Nodepredicatecomparable_Archetypeid(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicatecomparable> ::= Archetypeid Comparableoperator String
		protected abstract Reduction CreateRule_Nodepredicatecomparable_Archetypeid_Comma_String(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicatecomparable> ::= Archetypeid Comma String
		protected abstract Reduction CreateRule_Nodepredicatecomparable_Archetypeid_Comma_Parameter(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicatecomparable> ::= Archetypeid Comma Parameter
		protected abstract Reduction CreateRule_Nodepredicateregex_Regexpattern(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicateregex> ::= Matches Regexpattern
		protected abstract Reduction CreateRule_Nodepredicateregex_Matches_Regexpattern(System.Collections.Generic.List<Token> Tokens);  // <Nodepredicateregex> ::= Matches Matches Regexpattern
		protected abstract Reduction CreateRule_Matchesoperand(System.Collections.Generic.List<Token> Tokens);  // <Matchesoperand> ::= <Uri>
		protected abstract Reduction CreateRule_Matchesoperand_Urivalue(System.Collections.Generic.List<Token> Tokens);  // <Matchesoperand> ::= Urivalue
		protected abstract Reduction CreateRule_Valuelistitems(System.Collections.Generic.List<Token> Tokens);  // <Valuelistitems> ::= <Matchesoperand>
		protected abstract Reduction CreateRule_Valuelistitems_Comma(System.Collections.Generic.List<Token> Tokens);  // <Valuelistitems> ::= <Matchesoperand> Comma <Valuelistitems>
		protected abstract Reduction CreateRule_Uri_Lbrace_Urivalue_Rbrace(System.Collections.Generic.List<Token> Tokens);  // <Uri> ::= Lbrace Urivalue Rbrace
		protected abstract Reduction CreateRule_Archetypepredicate_Lbracket_Archetypeid_Rbracket(System.Collections.Generic.List<Token> Tokens);  // <Archetypepredicate> ::= Lbracket Archetypeid Rbracket
		protected abstract Reduction CreateRule_Archetypepredicate_Lbracket_Parameter_Rbracket(System.Collections.Generic.List<Token> Tokens);  // <Archetypepredicate> ::= Lbracket Parameter Rbracket
		protected abstract Reduction CreateRule_Archetypepredicate_Lbracket_Regexpattern_Rbracket(System.Collections.Generic.List<Token> Tokens);  // <Archetypepredicate> ::= Lbracket Regexpattern Rbracket
		protected abstract Reduction CreateRule_Versionpredicate_Lbracket_Rbracket(System.Collections.Generic.List<Token> Tokens);  // <Versionpredicate> ::= Lbracket <Versionpredicateoptions> Rbracket
		protected abstract Reduction CreateRule_Versionpredicateoptions_Latest_version(System.Collections.Generic.List<Token> Tokens);  // <Versionpredicateoptions> ::= Latest_version
		protected abstract Reduction CreateRule_Versionpredicateoptions_All_versions(System.Collections.Generic.List<Token> Tokens);  // <Versionpredicateoptions> ::= All_versions
		protected abstract Reduction CreateRule_Standardpredicate_Lbracket_Rbracket(System.Collections.Generic.List<Token> Tokens);  // <Standardpredicate> ::= Lbracket <Predicateand> Rbracket
		protected abstract Reduction CreateRule_Predicateexpr(System.Collections.Generic.List<Token> Tokens);  // <Predicateexpr> ::= <Predicateequality>
		protected abstract Reduction CreateRule_Predicateor(System.Collections.Generic.List<Token> Tokens);  // <Predicateor> ::= <Predicateand>
		protected abstract Reduction CreateRule_Predicateor_Or(System.Collections.Generic.List<Token> Tokens);  // <Predicateor> ::= <Predicateand> Or <Predicateor>
		protected abstract Reduction CreateRule_Predicateand(System.Collections.Generic.List<Token> Tokens);  // <Predicateand> ::= <Predicateequality>
		protected abstract Reduction CreateRule_Predicateand_And(System.Collections.Generic.List<Token> Tokens);  // <Predicateand> ::= <Predicateequality> And <Predicateand>
		/// <summary>
		/// Both operands and the operator are separate tokens: operand, operator, operand.
		/// </summary>
		protected abstract Reduction CreateRule_Predicateequality_Comparableoperator(System.Collections.Generic.List<Token> Tokens);  // <Predicateequality> ::= <Predicateoperand> Comparableoperator <Predicateoperand>
		protected abstract Reduction CreateRule_Predicateoperand(System.Collections.Generic.List<Token> Tokens);  // <Predicateoperand> ::= Lparan <Predicateoperand> Rparan
		protected abstract Reduction CreateRule_Predicateoperand2(System.Collections.Generic.List<Token> Tokens);  // <Predicateoperand> ::= <Predicateoperand3>
		protected abstract Reduction CreateRule_Predicateoperand3(System.Collections.Generic.List<Token> Tokens);  // <Predicateoperand> ::= <Objectpath>
		protected abstract Reduction CreateRule_Operand_String(System.Collections.Generic.List<Token> Tokens);  // <Predicateoperand3> ::= String
		protected abstract Reduction CreateRule_Operand_Integer(System.Collections.Generic.List<Token> Tokens);  // <Predicateoperand3> ::= Integer
		protected abstract Reduction CreateRule_Operand_Float(System.Collections.Generic.List<Token> Tokens);  // <Predicateoperand3> ::= Float
		protected abstract Reduction CreateRule_Operand_Date(System.Collections.Generic.List<Token> Tokens);  // <Predicateoperand3> ::= Date
		protected abstract Reduction CreateRule_Operand_Parameter(System.Collections.Generic.List<Token> Tokens);  // <Predicateoperand3> ::= Parameter
		protected abstract Reduction CreateRule_Operand_Boolean(System.Collections.Generic.List<Token> Tokens);  // <Predicateoperand3> ::= Boolean
		protected abstract Reduction CreateRule_Objectpath(System.Collections.Generic.List<Token> Tokens);  // <Objectpath> ::= Identifier <Pathpart>
		protected abstract Reduction CreateRule_Objectpath_Div(System.Collections.Generic.List<Token> Tokens);  // <Objectpath> ::= Identifier Div <Objectpath>
		protected abstract Reduction CreateRule_Pathpart_Identifier(System.Collections.Generic.List<Token> Tokens);  // <Pathpart> ::= Div Identifier <Pathpart>
		/// <summary>
		/// The path part is built by right recursion, so inner segments reach this hook before the
		/// outer ones.
		/// </summary>
		protected abstract Reduction CreateRule_Pathpart_Identifier2(System.Collections.Generic.List<Token> Tokens);  // <Pathpart> ::= Div Identifier
		protected abstract Reduction CreateRule_Containsexpr_Contains(System.Collections.Generic.List<Token> Tokens);  // <Containsexpr> ::= <Simpleclassexpr> Contains <Containsexpression-1>
		protected abstract Reduction CreateRule_Containsexpression(System.Collections.Generic.List<Token> Tokens);  // <Containsexpression> ::= <Containsexpression2>
		protected abstract Reduction CreateRule_Containsexpression2(System.Collections.Generic.List<Token> Tokens);  // <Containsexpression> ::= <Containexpressionboolean>
		protected abstract Reduction CreateRule_Containsexpression_Lparan_Rparan(System.Collections.Generic.List<Token> Tokens);  // <Containsexpression> ::= Lparan <Containsexpression> Rparan
		protected abstract Reduction CreateRule_Containexpressionboolean_Or(System.Collections.Generic.List<Token> Tokens);  // <Containexpressionboolean> ::= <Containsexpression> Or <Containsexpression>
		protected abstract Reduction CreateRule_Containexpressionboolean_And(System.Collections.Generic.List<Token> Tokens);  // <Containexpressionboolean> ::= <Containsexpression> And <Containsexpression>
		protected abstract Reduction CreateRule_Containexpressionboolean_Xor(System.Collections.Generic.List<Token> Tokens);  // <Containexpressionboolean> ::= <Containsexpression> Xor <Containsexpression>
		protected abstract Reduction CreateRule_Classexpr(System.Collections.Generic.List<Token> Tokens);  // <Classexpr> ::= <Versionedclassexpr>
		protected abstract Reduction CreateRule_Classexpr_Lparan_Rparan(System.Collections.Generic.List<Token> Tokens);  // <Classexpr> ::= Lparan <Classexpr> Rparan
		protected abstract Reduction CreateRule_Classexpr2(System.Collections.Generic.List<Token> Tokens);  // <Classexpr> ::= <Containsexpr>
		protected abstract Reduction CreateRule_Simpleclassexpr_Identifier(System.Collections.Generic.List<Token> Tokens);  // <Simpleclassexpr> ::= Identifier
		protected abstract Reduction CreateRule_Simpleclassexpr_Identifier_Identifier(System.Collections.Generic.List<Token> Tokens);  // <Simpleclassexpr> ::= Identifier Identifier
		protected abstract Reduction CreateRule_Simpleclassexpr(System.Collections.Generic.List<Token> Tokens);  // <Simpleclassexpr> ::= <Archetypedclassexpr>
		protected abstract Reduction CreateRule_Simpleclassexpr2(System.Collections.Generic.List<Token> Tokens);  // <Simpleclassexpr> ::= <Nodepredicate>
		protected abstract Reduction CreateRule_Simpleclassexpr3(System.Collections.Generic.List<Token> Tokens);  // <Simpleclassexpr> ::= <Uniqueid>
		protected abstract Reduction CreateRule_Archetypedclassexpr_Identifier(System.Collections.Generic.List<Token> Tokens);  // <Archetypedclassexpr> ::= Identifier <Predicate>
		protected abstract Reduction CreateRule_Archetypedclassexpr_Identifier_Identifier(System.Collections.Generic.List<Token> Tokens);  // <Archetypedclassexpr> ::= Identifier Identifier <Predicate>
		protected abstract Reduction CreateRule_Versionedclassexpr_Versioned_object(System.Collections.Generic.List<Token> Tokens);  // <Versionedclassexpr> ::= Versioned_object <Versionpredicate> <Versionclassexpr>
		protected abstract Reduction CreateRule_Versionedclassexpr_Versioned_object_Identifier(System.Collections.Generic.List<Token> Tokens);  // <Versionedclassexpr> ::= Versioned_object Identifier <Versionpredicate> <Versionclassexpr>
		protected abstract Reduction CreateRule_Versionedclassexpr_Versioned_object2(System.Collections.Generic.List<Token> Tokens);  // <Versionedclassexpr> ::= Versioned_object <Archetypedclassexpr>
		protected abstract Reduction CreateRule_Versionedclassexpr_Versioned_object_Identifier2(System.Collections.Generic.List<Token> Tokens);  // <Versionedclassexpr> ::= Versioned_object Identifier <Archetypedclassexpr>
		protected abstract Reduction CreateRule_Versionclassexpr_Version(System.Collections.Generic.List<Token> Tokens);  // <Versionclassexpr> ::= Version <Archetypedclassexpr>
		protected abstract Reduction CreateRule_Versionclassexpr_Version_Identifier(System.Collections.Generic.List<Token> Tokens);  // <Versionclassexpr> ::= Version Identifier <Archetypedclassexpr>
		protected abstract Reduction CreateRule_Versionclassexpr_Version2(System.Collections.Generic.List<Token> Tokens);  // <Versionclassexpr> ::= Version <Simpleclassexpr>
		protected abstract Reduction CreateRule_Versionclassexpr_Version_Identifier2(System.Collections.Generic.List<Token> Tokens);  // <Versionclassexpr> ::= Version Identifier <Simpleclassexpr>
		protected abstract Reduction CreateRule_Versionclassexpr_Version3(System.Collections.Generic.List<Token> Tokens);  // <Versionclassexpr> ::= Version
		protected abstract Reduction CreateRule_Versionclassexpr_Version_Identifier3(System.Collections.Generic.List<Token> Tokens);  // <Versionclassexpr> ::= Version Identifier

	} //class EqlParserTemplate
} //namespace
