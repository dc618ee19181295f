/*
 * Turns parsed EQL query text into a query description by overriding the per-rule callbacks of a
 * GoldParser-based template, so each grammar reduction returns a node built from the nodes of its
 * child symbols. Two kinds of node travel upward through Tokens[i].Data: EqomReduction carries an
 * object from EhrBankQueryObjectModel, while ComplexContext and SimpleContext form an element tree
 * that renders itself as XML text. Many rules reuse and change the child node they receive,
 * renaming it or inserting elements at the front. The select-from rule stores its Query in an
 * instance field, and ToXml later serializes that field with a serializer shared by all builders.
 */
using System;
using System.Collections.Generic;
using GoldParser;
using System.Text;

using EhrBankQueryObjectModel;
using System.Xml.Serialization;
using System.Xml;
using System.Reflection;
using System.IO;


namespace EqlParser
{

    using System;
    using EhrBankQueryObjectModel;

    /// <summary>
    /// Each CreateRule_ override receives the symbols of one matched production in Tokens, in
    /// production order, and returns the Reduction that becomes Tokens[i].Data for the enclosing
    /// rule. Terminals are read through Data.ToString(). Nonterminals are read by casting Data back
    /// to the node type a child rule produced, so the type each rule returns has to match what its
    /// parent rules cast to.
    /// </summary>
    public class EqomBuilder : EqlParserTemplate
    {
        /// <summary>
        /// Default namespace written on the root Query element by the three- and four-part query
        /// rules. ComplexContext emits it as xmlns only when it is non-empty.
        /// </summary>
        private const string XML_NAMESPACE = "TalroTor/EhrBank/EQOM";

        /// <summary>
        /// Schema file paired with the namespace in xsi:schemaLocation. It is written only when the
        /// namespace is also set.
        /// </summary>
        private const string XML_SCHEMA = "schema0.xsd";

        /// <summary>
        /// Element names and xsi:type values for the context tree. Several rules compare a child's
        /// Name with IDENTIFIED_PATH, IDENTIFIED_PATHS or IDENTIFIED_PATH_PART to tell whether they
        /// received one item or an already-built list, so changing any of these texts changes which
        /// branch is taken.
        /// </summary>
        private const string IDENTIFIED_PATH_EXPR_SEQ = "SequenceIdentifiedPathExpr";
        /// <summary>
        /// xsi:type given to the Paths wrapper that groups identified paths in select and order-by
        /// lists.
        /// </summary>
        private const string IDENTIFIED_PATH_ARRAY = "ArrayOfIdentifiedPath";
        private const string IDENTIFIED_PATHS = "Paths";
        private const string IDENTIFIED_PATH = "IdentifiedPath";
        private const string IDENTIFIED_PATH_PARTS = "PathParts";
        private const string IDENTIFIED_PATH_PART = "IdentifiedAttribute";
        /// <summary>
        /// Child element names of value operands; DataType is added before DataValue in each value
        /// operand element built here.
        /// </summary>
        private const string OPERAND_DATA_TYPE = "DataType";
        private const string OPERAND_VALUE = "DataValue";
        /// <summary>
        /// Name that the versioned_object and version rules give class expressions;
        /// CreateRule_From_From later renames such a node to From.
        /// </summary>
        private const string CLASS_EXPR = "ClassExpr";

        /// <summary>
        /// xsi:type of the Predicate element built for the latest_version and all_versions
        /// keywords.
        /// </summary>
        private const string VERSION_PREDICATE = "VersionPredicateExpression";

        private const string IDENTIFIER = "Identifier";
        /// <summary>
        /// xsi:type used both for ClassExpr elements and for From elements.
        /// </summary>
        private const string PRIMITIVE_CLASS_EXPR = "PrimitiveClassExpr";
        private const string CLASS_NAME = "ClassName";


        /// <summary>
        /// Has the same text as IDENTIFIED_PATH_PARTS; used for the element that wraps attribute
        /// path parts.
        /// </summary>
        private const string PREDICATE_PATH_PARTS = "PathParts";
        /// <summary>
        /// Element holding the fixed archetype node attribute name in both archetype predicate
        /// forms.
        /// </summary>
        private const string PREDICATE_ATTRIBUTE = "PredicateAttribute";
        /// <summary>
        /// xsi:type of the PathParts element placed under LeftExpr in the archetype predicates.
        /// </summary>
        private const string PREDICATE_ATTRIBUTE_ARRAY = "ArrayOfPredicateAttribute";

        // Operators
        private const string OPERATOR_EQUALS = "op_eq";
        /// <summary>
        /// Operator codes returned by GetOperatorEnum and written as the Type element of
        /// comparisons and archetype predicates.
        /// </summary>
        private const string OPERATOR_NOT_EQUALS = "op_ne";
        private const string OPERATOR_GREATER_THAN = "op_gt";
        private const string OPERATOR_LESS_THAN = "op_lt";
        private const string OPERATOR_GREATER_THAN_EQUAL = "op_ge";
        private const string OPERATOR_LESS_THAN_EQUAL = "op_le";
        private const string OPERATOR_AND = "op_and";
        private const string OPERATOR_OR = "op_or";

        /// <summary>
        /// Monitor taken only while the shared serializer is being created.
        /// </summary>
        private static volatile object lockObject = new object();
        /// <summary>
        /// Shared by all builders and created on first use in QuerySerializer. It is volatile so
        /// that a thread skipping the lock still reads the reference after it has been assigned.
        /// </summary>
        private static volatile XmlSerializer querySerializer = null;

        /// <summary>
        /// Set by CreateRule_Query when a select-from query is reduced, and read by ToXml. Each
        /// such reduction replaces the previous value, so one builder holds one query at a time.
        /// </summary>
        private Query query;

        /// <summary>
        /// Loads the compiled grammar table from the assembly's embedded resource, so this
        /// constructor needs that resource to be built into the assembly.
        /// </summary>
        public EqomBuilder( ) : base( System.Reflection.Assembly.GetExecutingAssembly( ).GetManifestResourceStream( "EqlParser.EQL.cgt" ) )
        {
            // Set in both constructors so a builder behaves the same whichever grammar source it
            // was given.
            TrimReductions = true;
        }

        /// <summary>
        /// Reads the grammar table from a file path instead of the embedded resource.
        /// </summary>
        public EqomBuilder( string GrammarFilename )
            : base( GrammarFilename )
        {
            TrimReductions = true;
        }


        /// <summary>
        /// Base of the XML context nodes. It is a Reduction, so the parser can pass it between
        /// rules, and it carries an element Name and an optional xsi:type in Type. Rules often
        /// change Name afterwards to place a reused child under a different element.
        /// </summary>
        private class BaseContext : Reduction, IXmlContext
        {
            private string name;
            private string type;

            public BaseContext( )
            {
            }
            protected BaseContext( string Name )
                : this( )
            {
                name = Name;
            }
            protected BaseContext( string Name, string Type )
                : this( Name )
            {
                type = Type;
            }


            public string Name
            {
                get
                {
                    return name;
                }
                set
                {
                    name = value;
                }
            }
            public string Type
            {
                get
                {
                    return type;
                }
                set
                {
                    type = value;
                }
            }
            /// <summary>
            /// Renders an empty element with only the name; Type is ignored at this level, and the
            /// subclasses override this to write content.
            /// </summary>
            public virtual string ToXml( )
            {
                return "<" + Name + "></" + Name + ">";
            }
            /// <summary>
            /// Returns the element name, so debug output shows names rather than XML.
            /// </summary>
            public override string ToString( )
            {
                return name;
            }
        }


        /// <summary>
        /// Leaf element whose text is one string, such as a class name, identifier, operator code
        /// or literal.
        /// </summary>
        private class SimpleContext : BaseContext, IXmlContext
        {
            private string value;
            public SimpleContext( string Name, string Value )
                : base( Name )
            {
                value = Value;
            }
            public SimpleContext( string Name, string Value, string Type )
                : base( Name, Type )
            {
                value = Value;
            }


            public string Value
            {
                get
                {
                    return value;
                }
                set
                {
                    this.value = value;
                }
            }
            /// <summary>
            /// Writes the value between the tags and adds xsi:type only when Type is set. For
            /// example, Name Identifier with Value e gives &lt;Identifier&gt;e&lt;/Identifier&gt;;
            /// with Type T it gives &lt;Identifier xsi:type='T'&gt;e&lt;/Identifier&gt;.
            /// </summary>
            public override string ToXml( )
            {
                if( Type == null )
                {
                    return "<" + Name + ">" + value + "</" + Name + ">";
                }
                else
                {
                    return "<" + Name + " xsi:type='" + Type + "'>" + value + "</" + Name + ">";
                }
            }
        }

        /// <summary>
        /// Element with child elements, held in Reductions in output order; rules build the query
        /// tree by adding to or inserting into this list. Only the three-argument constructor sets
        /// a namespace and schema, and only the root Query elements use it.
        /// </summary>
        private class ComplexContext : BaseContext
        {
            /// <summary>
            /// Order matters: ToXml writes children in list order, which is why several rules
            /// insert at index 0 to put an element first.
            /// </summary>
            private List<BaseContext> reductions = new List<BaseContext>( );
            private string xmlNamespace;
            private string xmlSchema;

            public ComplexContext( string Name )
                : base( Name )
            {
            }
            public ComplexContext( string Name, string Type )
                : base( Name, Type )
            {
            }
            public ComplexContext( string Name, string XmlNamespace, string XmlSchema )
                : base( Name )
            {
                xmlNamespace = XmlNamespace;
                xmlSchema = XmlSchema;
            }


            public List<BaseContext> Reductions
            {
                get
                {
                    return reductions;
                }
                set
                {
                    reductions = value;
                }
            }
            /// <summary>
            /// Builds the start tag, then each child's XML on its own line, then the end tag. xmlns
            /// is written only with a non-empty namespace, and the xsi prefix with schemaLocation
            /// only when a schema is also given. An xsi:type on this element or on its descendants
            /// relies on that prefix declaration on the root.
            /// </summary>
            public override string ToXml( )
            {
                StringBuilder xml = new StringBuilder( "<" + Name );

                if( xmlNamespace != null && xmlNamespace != "" )
                {
                    xml.Append( " xmlns=\"" + xmlNamespace + "\"" );

                    if( xmlSchema != null && xmlSchema != "" )
                    {
                        // Declares the XML Schema instance prefix and pairs the namespace with the
                        // schema file, separated by a space as xsi:schemaLocation expects.
                        xml.Append( " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"" + xmlNamespace + " " + xmlSchema + "\"" );
                    }
                }
                if( Type != null && Type != "" )
                {
                    xml.Append( " xsi:type='" + Type + "'" );
                }
                xml.Append( ">" );
                // Each child is preceded by CRLF, giving one child per line with no indentation. A
                // null child, which any failed as-cast in the rules would add, throws
                // NullReferenceException here.
                foreach( BaseContext reduction in reductions )
                {
                    xml.Append( "\r\n" + reduction.ToXml( ) );
                }
                xml.Append( "</" + Name + ">" );

                return xml.ToString( );
            }
        }

        /// <summary>
        /// Carries an object from the query object model between rules by storing it in the
        /// Reduction's Tag. Parent rules read it back by casting Data to Reduction or EqomReduction
        /// and taking Tag as the type they expect.
        /// </summary>
        private class EqomReduction : Reduction
        {
            private object eqomObject;
            public EqomReduction( object obj )
                : base( )
            {
                Tag = obj;
            }
            /// <summary>
            /// Reads and writes Tag rather than a field of its own.
            /// </summary>
            public object EqomObject
            {
                get
                {
                    return Tag;
                }
                set
                {
                    Tag = value;
                }
            }
            /// <summary>
            /// Throws NullReferenceException when the wrapped object is null.
            /// </summary>
            public override string ToString( )
            {
                return Tag.ToString( );
            }
        }


        /// <summary>
        /// Implemented by the context nodes so each one can render its own XML.
        /// </summary>
        internal interface IXmlContext
        {
            string ToXml( );
        }

        /// <summary>
        /// Creates the serializer for Query on first access with double-checked locking. The
        /// unlocked test skips the lock once the field is set. The second test, inside the lock,
        /// stops two threads that both saw null from creating it twice.
        /// </summary>
        public static XmlSerializer QuerySerializer
        {
            get
            {
                if( querySerializer == null )
                {
                    lock( lockObject )
                    {
                        if( querySerializer == null )
                        {
                            querySerializer = new XmlSerializer( typeof( EhrBankQueryObjectModel.Query ) );
                        }
                    }
                }
                return querySerializer;
            }
        }

        /// <summary>
        /// Writes the stored query through the shared serializer. It has to be called after a parse
        /// has reduced a select-from query, because that reduction is what sets the query field.
        /// </summary>
        public string ToXml( )
        {

            XmlWriter writer = XmlWriter.Create("test.xml");

            QuerySerializer.Serialize(writer, query);

            writer.Close();

            return null;
        }

        /// <summary>
        /// Joins the text of each token with " | ", so tokens a and b give "a | b". A null or empty
        /// list gives an empty string.
        /// </summary>
        private static string ShowToken( List<Token> Tokens )
        {
            string res = "";
            if( Tokens != null )
            {
                foreach( Token token in Tokens )
                {
                    if( res != "" )
                    {
                        res += " | ";
                    }
                    res += ( token.Data ).ToString( );
                }
            }
            return res;
        }


        /// <summary>
        /// Builds the object-model Query for &lt;select&gt; &lt;from&gt;: the select child's Tag
        /// becomes Select, and the from child's Tag becomes From. The as-casts leave a property
        /// null when a child carries another type, while the Reduction cast throws if a child is
        /// not a Reduction at all.
        /// </summary>
        protected override Reduction CreateRule_Query(List<Token> Tokens)
        {
            // <query> ::= <select>  <from>

            Query query = new Query( );
            query.Select = ( ( Reduction )Tokens[0].Data ).Tag as IdentifiedPathExpr;
            query.From = ( ( Reduction )Tokens[1].Data ).Tag as PrimitiveClassExpr;
            

            // The local variable shadows the field, hence this.; storing the Query here is what
            // lets ToXml find the result.
            this.query = query;

            EqomReduction reduction = new EqomReduction( query );
            return reduction;
        }

        /// <summary>
        /// Builds the query as an XML context tree: a root Query element carrying the namespace and
        /// schema, with the select, from and where elements as children in that order. This rule
        /// does not set the query field.
        /// </summary>
        protected override Reduction CreateRule_Query2(List<Token> Tokens)
        {
            // <query> ::= <select> <from> <where>

            ComplexContext query = new ComplexContext( "Query", XML_NAMESPACE, XML_SCHEMA );
            query.Reductions.Add( Tokens[0].Data as BaseContext );
            query.Reductions.Add( Tokens[1].Data as BaseContext );
            query.Reductions.Add( Tokens[2].Data as BaseContext );

            return query;
        }

        protected override Reduction CreateRule_Query3(List<Token> Tokens)
        {
            // <query>::= <select> <where> <from>

            ComplexContext query = new ComplexContext( "Query", XML_NAMESPACE, XML_SCHEMA );
            // The production has where before from, so the children are taken as 0, 2, 1 to keep
            // the output order select, from, where, as in the three-part rule above.
            query.Reductions.Add( Tokens[0].Data as BaseContext );
            query.Reductions.Add( Tokens[2].Data as BaseContext );
            query.Reductions.Add( Tokens[1].Data as BaseContext );

            return query;
        }

        protected override Reduction CreateRule_Query4(List<Token> Tokens)
        {
            // <query> ::= <select> <orderBy> <from> <where>

            ComplexContext query = new ComplexContext( "Query", XML_NAMESPACE, XML_SCHEMA );
            // Children are taken as 0, 3, 1, 2, which gives the element order select, where,
            // orderBy, from.
            query.Reductions.Add( Tokens[0].Data as BaseContext );
            query.Reductions.Add( Tokens[3].Data as BaseContext );
            query.Reductions.Add( Tokens[1].Data as BaseContext );
            query.Reductions.Add( Tokens[2].Data as BaseContext );

            return query;
        }

        /// <summary>
        /// Passes the selectExpr node up unchanged; the as-cast yields null if that child is an XML
        /// context rather than an EqomReduction.
        /// </summary>
        protected override Reduction CreateRule_Select_Select(List<Token> Tokens)
        {
            // <select> ::= select <selectExpr>

            
            return Tokens[1].Data as EqomReduction;
        }

        /// <summary>
        /// Builds the Select element, typed as an identified path sequence, from the path list in
        /// Tokens[2]. It also inserts that element as the first child of the selectExpr node in
        /// Tokens[1], so both that node and this rule's parent hold the same object.
        /// </summary>
        protected override Reduction CreateRule_Select_Select2(List<Token> Tokens)
        {
            // <select> ::= select <selectExpr> <identifiedPathSeq>

            ComplexContext select = Tokens[1].Data as ComplexContext;

            ComplexContext seq = new ComplexContext( "Select", IDENTIFIED_PATH_EXPR_SEQ );


            ComplexContext paths = Tokens[2].Data as ComplexContext;

            // A name of Paths means the comma rules already built the array. Otherwise the child
            // is a single path and gets its own Paths wrapper, so one path and many paths produce
            // the same shape.
            if( paths.Name == IDENTIFIED_PATHS )
            {
                // This seems kind of odd considering that the serializer 
                // won't serialize this structure if it were flat to the 
                // <seq> result above
                seq.Reductions.Add( paths );
            }
            else
            {
                ComplexContext i_p_array = new ComplexContext( IDENTIFIED_PATHS, IDENTIFIED_PATH_ARRAY );
                seq.Reductions.Add( i_p_array );
                i_p_array.Reductions.Add( paths );
            }

            // WARNING: Wierd code alert
            // the select expression will *actually* return the identified path expr 
            // sequence object, although it is declared as the separate selectExpr, attach 
            // this new seq here or it will be too late
            select.Reductions.Insert( 0, seq );

            return seq;
        }

        /// <summary>
        /// Builds a Query fragment with MaximumResult taken from the integer text and Direction
        /// fixed to BACKWARD, because no direction keyword is given. TOP 10 yields MaximumResult 10
        /// and Direction BACKWARD.
        /// </summary>
        protected override Reduction CreateRule_Top_Top_Integer(List<Token> Tokens)
        {
            // <top> ::= TOP integer

            ComplexContext rC = new ComplexContext( "Query" );

            SimpleContext result = new SimpleContext( "MaximumResult", Tokens[1].Data.ToString( ) );

            SimpleContext direction = new SimpleContext("Direction", "BACKWARD");

            rC.Reductions.Add( result );
            rC.Reductions.Add( direction );

            return rC;
        }

        /// <summary>
        /// Same shape, with Direction taken from the keyword text as written, so its letter case
        /// follows the query text.
        /// </summary>
        protected override Reduction CreateRule_Top_Top_Integer_Backward(List<Token> Tokens)
        {
            // <top> ::= TOP integer BACKWARD

            ComplexContext rC = new ComplexContext( "Query" );

            SimpleContext result = new SimpleContext( "MaximumResult", Tokens[1].Data.ToString( ) );

            SimpleContext direction = new SimpleContext( "Direction", Tokens[2].Data.ToString( ) );

            rC.Reductions.Add( result );
            rC.Reductions.Add( direction );

            return rC;
        }

        /// <summary>
        /// Identical to the BACKWARD form apart from the keyword it reads. TOP 5 FORWARD gives
        /// MaximumResult 5 and Direction FORWARD.
        /// </summary>
        protected override Reduction CreateRule_Top_Top_Integer_Forward(List<Token> Tokens)
        {
            // <top> ::= TOP integer FORWARD

            ComplexContext rC = new ComplexContext( "Query" );

            SimpleContext result = new SimpleContext( "MaximumResult", Tokens[1].Data.ToString( ) );

            SimpleContext direction = new SimpleContext( "Direction", Tokens[2].Data.ToString( ) );

            rC.Reductions.Add( result );
            rC.Reductions.Add( direction );

            return rC;
        }

        /// <summary>
        /// Reuses the predicate expression's own node and renames it to Where, keeping its type and
        /// children. The child has to be a BaseContext; any other node makes the as-cast null, and
        /// the rename then throws.
        /// </summary>
        protected override Reduction CreateRule_Where_Where(List<Token> Tokens)
        {
            // <where> ::= where <predicateExpr>

            BaseContext where = Tokens[1].Data as BaseContext;
            where.Name = "Where";
            return where;
        }

        //////////////  SELECT //////////////////////////

        protected override Reduction CreateRule_Selectexpr(List<Token> Tokens)
        {
            // <selectExpr> ::= <identifiedPathSeq>

            return Tokens[0].Data as Reduction;
        }

        /// <summary>
        /// Wraps a single path object in a SequenceIdentifiedPathExpr and passes it up as an
        /// EqomReduction. The cast throws InvalidCastException if the child is not an
        /// EqomReduction, and the as-cast adds null if its Tag is not an IdentifiedPath.
        /// </summary>
        protected override Reduction CreateRule_Identifiedpathseq(List<Token> Tokens)
        {
            // <identifiedPathSeq> ::= <identifiedPath>

            SequenceIdentifiedPathExpr idSeq = new SequenceIdentifiedPathExpr();
            idSeq.Path.Add(((EqomReduction)Tokens[0].Data).Tag as IdentifiedPath);

            EqomReduction reduction = new EqomReduction(idSeq);
            return reduction;
        }

        /// <summary>
        /// Combines the head path in Tokens[0] with the already-reduced tail in Tokens[2]. The rule
        /// recurses on the right, so the last two paths meet first. For a, b, c the tail b, c sees
        /// a single IdentifiedPath and builds Paths [b, c]; a then sees a Paths node and is
        /// inserted at index 0, giving [a, b, c].
        /// </summary>
        protected override Reduction CreateRule_Identifiedpathseq_Comma(List<Token> Tokens)
        {
            // <identifiedPathSeq> ::= <identifiedPath> ',' <identifiedPathSeq>

            ComplexContext idSeq = Tokens[2].Data as ComplexContext;

            ComplexContext xmlIDPath = Tokens[0].Data as ComplexContext;

            // If this is the case, we are being used in a select statement, so 
            // create construct the ANY max outs
            if( idSeq.Name == IDENTIFIED_PATH )
            {
                ComplexContext idPath = idSeq;
                idSeq = new ComplexContext( IDENTIFIED_PATHS, IDENTIFIED_PATH_ARRAY );
                idSeq.Reductions.Add( xmlIDPath );
                idSeq.Reductions.Add( idPath );
            }
            else
            {
                // Inserting at the front rather than appending keeps the paths in the order they
                // were written.
                idSeq.Reductions.Insert( 0, xmlIDPath );
            }


            return idSeq;
        }

        /// <summary>
        /// Gives a path an alias by inserting a Name element before its other children, so e/a as x
        /// writes &lt;Name&gt;x&lt;/Name&gt; ahead of the Identifier element. The path node is
        /// changed in place and returned.
        /// </summary>
        protected override Reduction CreateRule_Identifiedpathseq_As_Identifier(List<Token> Tokens)
        {
            // <identifiedPathSeq> ::= <identifiedPath> as identifier

            ComplexContext idSeq = Tokens[0].Data as ComplexContext;
            

            // Add the node in the start tag using offset
            idSeq.Reductions.Insert( 0, new SimpleContext( "Name", Tokens[2].Data.ToString( ) ) );

            return idSeq;
        }

        /// <summary>
        /// Works like the plain comma rule, but the head path first gets its alias as a leading
        /// Name element. The alias comes from Tokens[2] and the tail from Tokens[4].
        /// </summary>
        protected override Reduction CreateRule_Identifiedpathseq_As_Identifier_Comma(List<Token> Tokens)
        {
            // <identifiedPathSeq> ::= <identifiedPath> as identifier ',' <identifiedPathSeq>

            ComplexContext idSeq = Tokens[4].Data as ComplexContext;

            // Add the node in the start tag using offset
            ComplexContext xmlIDPath = Tokens[0].Data as ComplexContext;
            xmlIDPath.Reductions.Insert( 0, new SimpleContext( "Name", Tokens[2].Data.ToString( ) ) );

            // If this is the case, we are being used in a select statement, so 
            // create construct the ANY max outs
            if( idSeq.Name == IDENTIFIED_PATH )
            {
                ComplexContext idPath = idSeq;
                idSeq = new ComplexContext( IDENTIFIED_PATHS, IDENTIFIED_PATH_ARRAY );
                idSeq.Reductions.Add( xmlIDPath );
                idSeq.Reductions.Add( idPath );
            }
            else
            {
                idSeq.Reductions.Insert( 0, xmlIDPath );
            }

            return idSeq;
        }



        //////////////////// FROM //////////////////////////////////////


        protected override Reduction CreateRule_From_From3(List<Token> Tokens)
        {
            // <from> ::= from <fromExpr>

            return (EqomReduction)   Tokens[1].Data ;

        }

        /// <summary>
        /// Appends the predicate element after the class expression's existing children, changing
        /// the child node in place.
        /// </summary>
        protected override Reduction CreateRule_From_From2(List<Token> Tokens)
        {
            // <from> ::= from <classExpr> <predicate>


            ComplexContext classExpr = Tokens[1].Data as ComplexContext;
            classExpr.Reductions.Add( Tokens[2].Data as BaseContext );

            return classExpr;
        }


        /// <summary>
        /// Renames the reused class expression to From and sets its type to PrimitiveClassExpr,
        /// replacing the ClassExpr name that the versioned rules gave it.
        /// </summary>
        protected override Reduction CreateRule_From_From(List<Token> Tokens)
        {
            // <from> ::= from <classExpr> 

            ComplexContext classExpr = Tokens[1].Data as ComplexContext;
            classExpr.Name = "From";
            classExpr.Type = PRIMITIVE_CLASS_EXPR;

            return classExpr;
        }

        /// <summary>
        /// Builds a From element for an ehr source. ClassName holds the keyword text as written and
        /// is followed by the predicate element.
        /// </summary>
        protected override Reduction CreateRule_Fromehr_Ehr(List<Token> Tokens)
        {
            // <fromEhr> ::= ehr <standardPredicate>

            ComplexContext classExpr = new ComplexContext( "From", PRIMITIVE_CLASS_EXPR );
            classExpr.Reductions.Add( new SimpleContext( CLASS_NAME, Tokens[0].Data.ToString( ) ) );
            classExpr.Reductions.Add( Tokens[1].Data as BaseContext );

            return classExpr;
        }

        /// <summary>
        /// Works as above, with an Identifier element between ClassName and the predicate for an
        /// ehr source that has a variable name.
        /// </summary>
        protected override Reduction CreateRule_Fromehr_Ehr_Identifier(List<Token> Tokens)
        {
            // <fromEhr> ::= ehr identifier <standardPredicate>

            ComplexContext classExpr = new ComplexContext( "From", PRIMITIVE_CLASS_EXPR );
            classExpr.Reductions.Add( new SimpleContext( CLASS_NAME, Tokens[0].Data.ToString( ) ) );
            classExpr.Reductions.Add( new SimpleContext( IDENTIFIER, Tokens[1].Data.ToString( ) ) );
            classExpr.Reductions.Add( Tokens[2].Data as BaseContext );

            return classExpr;
        }

        /// <summary>
        /// An ehr source with a variable name and no predicate has only the ClassName and
        /// Identifier elements.
        /// </summary>
        protected override Reduction CreateRule_Fromehr_Ehr_Identifier2(List<Token> Tokens)
        {
            // <fromEhr> ::= ehr identifier

            ComplexContext classExpr = new ComplexContext( "From", PRIMITIVE_CLASS_EXPR );
            classExpr.Reductions.Add( new SimpleContext( CLASS_NAME, Tokens[0].Data.ToString( ) ) );
            classExpr.Reductions.Add( new SimpleContext( IDENTIFIER, Tokens[1].Data.ToString( ) ) );

            return classExpr;
        }

        ///////////////// WHERE

        private string GetOperatorEnum( string op )
        {
            // Upper-casing lets and and or match in any letter case, and it leaves the symbol
            // operators unchanged. "and" gives op_and and ">=" gives op_ge. Any other text, such
            // as "<>", throws InvalidOperationException naming the operator.
            switch( op.ToUpper( ) )
            {
                case "=":
                    return OPERATOR_EQUALS;
                case "!=":
                    return OPERATOR_NOT_EQUALS;
                case ">":
                    return OPERATOR_GREATER_THAN;
                case "<":
                    return OPERATOR_LESS_THAN;
                case ">=":
                    return OPERATOR_GREATER_THAN_EQUAL;
                case "<=":
                    return OPERATOR_LESS_THAN_EQUAL;
                case "AND":
                    return OPERATOR_AND;
                case "OR":
                    return OPERATOR_OR;
                default:
                    throw new InvalidOperationException( "Invalid operator type '" + op + "'" );
            }
        }



        /// <summary>
        /// Builds a ComparableIdentifiedExpr from the left operand, operator and right operand in
        /// Tokens 0 to 2. The Type element holding the operator code comes first, then the two
        /// operand nodes, which are renamed in place to LeftOperand and RightOperand. For e/a &gt;
        /// 5 the children are Type op_gt, the e/a path and the integer operand.
        /// </summary>
        private Reduction CreateIdentifiedEqualityExprContext(List<Token> Tokens)
        {


            ComplexContext identifiedExpr = new ComplexContext( "IdentifiedExpr", "ComparableIdentifiedExpr" );

            // LeftOperand

            identifiedExpr.Reductions.Add( new SimpleContext( "Type", GetOperatorEnum( Tokens[1].Data.ToString( ) ) ) );

            BaseContext identifiedPathExpr = Tokens[0].Data as BaseContext;
            identifiedPathExpr.Name = "LeftOperand";
            identifiedExpr.Reductions.Add( identifiedPathExpr );

            // RightOperand
            BaseContext valuePredicateOperand = Tokens[2].Data as BaseContext;
            valuePredicateOperand.Name = "RightOperand";
            identifiedExpr.Reductions.Add( valuePredicateOperand );

            return identifiedExpr;
        }

        /// <summary>
        /// Builds an object-model IdentifiedPath that holds only the variable name, with no path
        /// parts or predicate.
        /// </summary>
        protected override Reduction CreateRule_Identifiedpath_Identifier(List<Token> Tokens)
        {
            // <identifiedPath> ::= identifier

            IdentifiedPath identifiedPath = new IdentifiedPath();
            identifiedPath.Identifier = Tokens[0].Data.ToString();
            EqomReduction reduction = new EqomReduction(identifiedPath);
            return reduction;
        }

        /// <summary>
        /// Builds an IdentifiedPath element, also typed IdentifiedPath, with the variable name
        /// first and the path parts from Tokens[2] after it.
        /// </summary>
        protected override Reduction CreateRule_Identifiedpath_Identifier_Div(List<Token> Tokens)
        {
            // <identifiedPath> ::= identifier '/' <pathParts>

            // VERY unintuitive, we are asking this production and the one following
            // it to do most of the work since > 2 identifier boys do not use pathParts
            // as well as severely abusing a node called a "<PathParts>", this rather
            // nasty piece of code needs fixing.

            ComplexContext identifiedPath = new ComplexContext( IDENTIFIED_PATH, IDENTIFIED_PATH );

            identifiedPath.Reductions.Add( new SimpleContext( IDENTIFIER, Tokens[0].Data.ToString( ) ) );

            ComplexContext pathPart = Tokens[2].Data as ComplexContext;

            //  In the case of <pathParts>, return element "PathParts" in 
            // EQOM, otherwise it is just a "IdentifierPathExpr"
            if( pathPart.Name == IDENTIFIED_PATH_PART )
            {
                ComplexContext pathParts = new ComplexContext( PREDICATE_PATH_PARTS );
                identifiedPath.Reductions.Add( pathParts );
                pathParts.Reductions.Add( pathPart );
            }
            else
            {
                identifiedPath.Reductions.Add( pathPart );
            }

            return identifiedPath;
        }

        /// <summary>
        /// Puts the variable name directly before its predicate element, with no path parts.
        /// </summary>
        protected override Reduction CreateRule_Identifiedpath_Identifier2(List<Token> Tokens)
        {
            // <identifiedPath> ::= identifier <predicate>

            ComplexContext identifiedPath = new ComplexContext( IDENTIFIED_PATH, IDENTIFIED_PATH );
            identifiedPath.Reductions.Add( new SimpleContext( IDENTIFIER, Tokens[0].Data.ToString( ) ) );
            identifiedPath.Reductions.Add( Tokens[1].Data as BaseContext );

            return identifiedPath;
        }

        /// <summary>
        /// Children are Identifier, then the predicate, then the path parts, matching the order of
        /// symbols in the production.
        /// </summary>
        protected override Reduction CreateRule_Identifiedpath_Identifier_Div2(List<Token> Tokens)
        {
            // <identifiedPath> ::= identifier <predicate> '/' <pathParts>

            ComplexContext identifiedPath = new ComplexContext( IDENTIFIED_PATH, IDENTIFIED_PATH );
            identifiedPath.Reductions.Add( new SimpleContext( IDENTIFIER, Tokens[0].Data.ToString( ) ) );
            identifiedPath.Reductions.Add( Tokens[1].Data as BaseContext );

            ComplexContext pathPart = Tokens[3].Data as ComplexContext;

            // A single part is wrapped in a PathParts element, as in the rule without a predicate.
            if( pathPart.Name == IDENTIFIED_PATH_PART )
            {
                ComplexContext pathParts = new ComplexContext( PREDICATE_PATH_PARTS );
                identifiedPath.Reductions.Add( pathParts );
                pathParts.Reductions.Add( pathPart );
            }
            else
            {
                identifiedPath.Reductions.Add( pathPart );
            }

            return identifiedPath;
        }

        //////////////////// BEGIN OPERAND ////////////////////////////


        protected override Reduction CreateRule_Operand_String(List<Token> Tokens)
        {
            // <operand> ::= string
     
            ValuePredicateOperand op = new ValuePredicateOperand();
            // Stores the token text as the value, with the type name string. This operand travels
            // up as an object, not as an XML element.
            op.DataValue = Tokens[0].Data.ToString();
            op.DataType = "string";


            EqomReduction reduction = new EqomReduction(op);
            return reduction;
        }

        protected override Reduction CreateRule_Operand_Boolean(List<Token> Tokens)
        {
            // <operand> ::= boolean

            ValuePredicateOperand op = new ValuePredicateOperand();
            // Lower-cased so that TRUE and True both become true.
            op.DataValue = Tokens[0].Data.ToString().ToLower();
            op.DataType = "boolean";

            EqomReduction reduction = new EqomReduction(op);
            return reduction;
        }

        /// <summary>
        /// Represents an integer literal as a RightOperand element typed ValueIdentifiedOperand,
        /// with DataType integer placed before the literal text in DataValue.
        /// </summary>
        protected override Reduction CreateRule_Operand_Integer(List<Token> Tokens)
        {
            // <operand> ::= integer

            ComplexContext op = new ComplexContext( "RightOperand", "ValueIdentifiedOperand" );

            op.Reductions.Add( new SimpleContext( OPERAND_DATA_TYPE, "integer" ) );
            op.Reductions.Add( new SimpleContext( OPERAND_VALUE, Tokens[0].Data.ToString() ) );

            return op;
        }

        /// <summary>
        /// Same as the integer operand but with the type name float; the literal text is passed on
        /// unchanged.
        /// </summary>
        protected override Reduction CreateRule_Operand_Float(List<Token> Tokens)
        {
            // <operand> ::= float

            ComplexContext op = new ComplexContext( "RightOperand", "ValueIdentifiedOperand" );

            op.Reductions.Add( new SimpleContext( OPERAND_DATA_TYPE, "float" ) );
            op.Reductions.Add( new SimpleContext( OPERAND_VALUE, Tokens[0].Data.ToString() ) );

            return op;
        }

        /// <summary>
        /// Removes the surrounding single quotes from a date literal before storing it as DataValue
        /// with type date.
        /// </summary>
        protected override Reduction CreateRule_Operand_Date(List<Token> Tokens)
        {
            // <operand> ::= date



            string value = Tokens[0].Data.ToString( );
            // TrimStart and TrimEnd drop every leading and trailing quote, not just one, so ''x''
            // becomes x; quotes inside the text stay.
            value = value.TrimStart( '\'' );
            value = value.TrimEnd( '\'' );

            ComplexContext op = new ComplexContext( "RightOperand", "ValueIdentifiedOperand" );

            op.Reductions.Add( new SimpleContext( OPERAND_DATA_TYPE, "date" ) );
            op.Reductions.Add( new SimpleContext( OPERAND_VALUE, value ) );

            return op;

        }

        /// <summary>
        /// Turns a parameter into a ParameterPredicateOperand whose Name has the leading dollar
        /// signs removed, so $ehrId gives Name ehrId.
        /// </summary>
        protected override Reduction CreateRule_Operand_Parameter(List<Token> Tokens)
        {
            // <operand> ::= parameter

            string value = Tokens[0].Data.ToString();
            value = value.TrimStart('$');

            ComplexContext op = new ComplexContext( "RightOperand", "ParameterPredicateOperand" );
            op.Reductions.Add( new SimpleContext( "Name", value ) );

            return op;
        }

        //////////////////// BEGIN PATH ////////////////////////////


        protected override Reduction CreateRule_Objectpath(List<Token> Tokens)
        {
            // <objectPath> ::= <pathPart>

            return Tokens[0].Data as Reduction;
        }

        /// <summary>
        /// Joins a path part with the rest of the path, which the right recursion has already
        /// reduced. For a/b/c, b/c is reduced first: its tail c is a single IdentifiedAttribute, so
        /// a new PathParts [b, c] is made. Then a is inserted at index 0 of that PathParts, giving
        /// [a, b, c].
        /// </summary>
        protected override Reduction CreateRule_Objectpath_Div(List<Token> Tokens)
        {
            // <objectPath> ::= <pathPart> '/' <objectPath>


            ComplexContext xmlObjPath = Tokens[2].Data as ComplexContext;

            if( xmlObjPath.Name == IDENTIFIED_PATH_PART )
            {
                ComplexContext pathParts = new ComplexContext( PREDICATE_PATH_PARTS );

                pathParts.Reductions.Add( Tokens[0].Data as BaseContext );
                pathParts.Reductions.Add( Tokens[2].Data as BaseContext );

                return pathParts;
            }

            // At this point the tail is already a PathParts list, so the head goes in front to
            // keep source order.
            xmlObjPath.Reductions.Insert( 0, Tokens[0].Data as BaseContext );
            return xmlObjPath;
        }

        /// <summary>
        /// Builds an IdentifiedAttribute object named by the identifier, with no predicate.
        /// </summary>
        protected override Reduction CreateRule_Pathpart_Identifier(List<Token> Tokens)
        {
            // <pathPart> ::= identifier

            IdentifiedAttribute attr = new IdentifiedAttribute();
            attr.Name = Tokens[0].Data.ToString();
            EqomReduction reduction = new EqomReduction(attr);
            return reduction;
        }

        /// <summary>
        /// Builds an attribute with a predicate. The cast throws unless the predicate child is an
        /// EqomReduction, and the as-cast leaves Predicate null if that child's Tag is not a
        /// PredicateExpr.
        /// </summary>
        protected override Reduction CreateRule_Pathpart_Identifier2(List<Token> Tokens)
        {
            // <pathPart> ::= identifier <predicateExpr>

            IdentifiedAttribute attr = new IdentifiedAttribute();
            attr.Name = Tokens[0].Data.ToString();
            attr.Predicate = ((EqomReduction)Tokens[1].Data).Tag as PredicateExpr;

            EqomReduction reduction = new EqomReduction(attr);
            return reduction;
        }


        // ContainsExpr
        protected override Reduction CreateRule_Containsexpr_Contains(List<Token> Tokens)
        {
            // <containsExpr> ::= contains <identifiedExpr>

            ComplexContext containsExpr = new ComplexContext( "Contains" );

            // Adding ComplexContext for xml namespace
            containsExpr.Reductions.Add( Tokens[1].Data as BaseContext );

            // The Contains element holds the identified expression as its only child.
            return containsExpr;
        }



        ///////////////// CLASS_EXPR


        protected override Reduction CreateRule_Classexpr(List<Token> Tokens)
        {
            // <classExpr> ::= <versionedClassExpr> <predicate>

            ComplexContext classExpr = Tokens[0].Data as ComplexContext;
            // Appends the predicate after ClassName and after any Identifier the versioned rule
            // already added.
            classExpr.Reductions.Add( Tokens[1].Data as BaseContext );

            return classExpr;
        }

        /// <summary>
        /// Adds an Identifier element from Tokens[1] to the class node in Tokens[0], changing that
        /// node in place.
        /// </summary>
        protected override Reduction CreateRule_Simpleclassexpr(List<Token> Tokens)
        {
            // <simpleClassExpr> ::= identifier '[' identifer ']'

            ComplexContext classExpr = Tokens[0].Data as ComplexContext;
            classExpr.Reductions.Add( new SimpleContext( IDENTIFIER, Tokens[1].Data.ToString( ) ) );

            return classExpr;
        }

        /// <summary>
        /// Passes the class node through unchanged.
        /// </summary>
        protected override Reduction CreateRule_Simpleclassexpr2(List<Token> Tokens)
        {
            // <simpleClassExpr> ::= identifier 

            ComplexContext classExpr = Tokens[0].Data as ComplexContext;
            return classExpr;
        }

        /// <summary>
        /// Passes the class node through unchanged; nothing from the bracketed identifier is added.
        /// </summary>
        protected override Reduction CreateRule_Simpleclassexpr3(List<Token> Tokens)
        {
            // <simpleClassExpr> ::= identifier [identifier] 

            ComplexContext classExpr = Tokens[0].Data as ComplexContext;
            return classExpr;
        }

        /// <summary>
        /// Builds a ClassExpr element typed PrimitiveClassExpr whose ClassName is the keyword text
        /// as written.
        /// </summary>
        protected override Reduction CreateRule_Versionedclassexpr_Versioned_object(List<Token> Tokens)
        {
            // <versionedClassExpr> ::= versioned_object

            ComplexContext classExpr = new ComplexContext( CLASS_EXPR, PRIMITIVE_CLASS_EXPR );
            classExpr.Reductions.Add( new SimpleContext( CLASS_NAME, Tokens[0].Data.ToString( ) ) );

            return classExpr;
        }

        /// <summary>
        /// Adds the variable name as an Identifier element after ClassName.
        /// </summary>
        protected override Reduction CreateRule_Versionedclassexpr_Versioned_object_Identifier(List<Token> Tokens)
        {
            // <versionedClassExpr> ::= versioned_object identifier

            ComplexContext classExpr = new ComplexContext( CLASS_EXPR, PRIMITIVE_CLASS_EXPR );
            classExpr.Reductions.Add( new SimpleContext( CLASS_NAME, Tokens[0].Data.ToString( ) ) );
            classExpr.Reductions.Add( new SimpleContext( IDENTIFIER, Tokens[1].Data.ToString( ) ) );

            return classExpr;
        }

        /// <summary>
        /// Puts ClassName before the version predicate element taken from Tokens[1].
        /// </summary>
        protected override Reduction CreateRule_Versionedclassexpr_Versioned_object2(List<Token> Tokens)
        {
            // <versionedClassExpr> ::= versioned_object <versionpredicate >

            ComplexContext classExpr = new ComplexContext( CLASS_EXPR, PRIMITIVE_CLASS_EXPR );
            classExpr.Reductions.Add( new SimpleContext( CLASS_NAME, Tokens[0].Data.ToString( ) ) );

            classExpr.Reductions.Add( Tokens[1].Data as BaseContext );
            return classExpr;
        }

        /// <summary>
        /// Children are ClassName, Identifier and then the version predicate, following the order
        /// of the production.
        /// </summary>
        protected override Reduction CreateRule_Versionedclassexpr_Versioned_object_Identifier2(List<Token> Tokens)
        {
            // <versionedClassExpr> ::= versioned_object identifier <versionpredicate>

            ComplexContext classExpr = new ComplexContext( CLASS_EXPR, PRIMITIVE_CLASS_EXPR );
            classExpr.Reductions.Add( new SimpleContext( CLASS_NAME, Tokens[0].Data.ToString( ) ) );
            classExpr.Reductions.Add( new SimpleContext( IDENTIFIER, Tokens[1].Data.ToString( ) ) );
            classExpr.Reductions.Add( Tokens[2].Data as BaseContext );

            return classExpr;
        }

        /// <summary>
        /// Uses the same shapes as the versioned_object rules, with ClassName taken from the
        /// version keyword text.
        /// </summary>
        protected override Reduction CreateRule_Versionclassexpr_Version(List<Token> Tokens)
        {
            // <versionedClassExpr> ::= version

            ComplexContext classExpr = new ComplexContext( CLASS_EXPR, PRIMITIVE_CLASS_EXPR );
            classExpr.Reductions.Add( new SimpleContext( CLASS_NAME, Tokens[0].Data.ToString( ) ) );

            return classExpr;
        }

        protected override Reduction CreateRule_Versionclassexpr_Version_Identifier(List<Token> Tokens)
        {
            // <versionedClassExpr> ::= version identifier

            ComplexContext classExpr = new ComplexContext( CLASS_EXPR, PRIMITIVE_CLASS_EXPR );
            classExpr.Reductions.Add( new SimpleContext( CLASS_NAME, Tokens[0].Data.ToString( ) ) );
            classExpr.Reductions.Add( new SimpleContext( IDENTIFIER, Tokens[1].Data.ToString( ) ) );

            return classExpr;
        }

        protected override Reduction CreateRule_Versionclassexpr_Version2(List<Token> Tokens)
        {
            // <versionedClassExpr> ::= version <versionpredicate>

            ComplexContext classExpr = new ComplexContext( CLASS_EXPR, PRIMITIVE_CLASS_EXPR );
            classExpr.Reductions.Add( new SimpleContext( CLASS_NAME, Tokens[0].Data.ToString( ) ) );

            classExpr.Reductions.Add( Tokens[1].Data as BaseContext );
            return classExpr;
        }

        protected override Reduction CreateRule_Versionclassexpr_Version_Identifier2(List<Token> Tokens)
        {
            // <versionedClassExpr> ::= version identifier <versionpredicate>

            ComplexContext classExpr = new ComplexContext( CLASS_EXPR, PRIMITIVE_CLASS_EXPR );
            classExpr.Reductions.Add( new SimpleContext( CLASS_NAME, Tokens[0].Data.ToString( ) ) );
            classExpr.Reductions.Add( new SimpleContext( IDENTIFIER, Tokens[1].Data.ToString( ) ) );
            classExpr.Reductions.Add( Tokens[2].Data as BaseContext );

            return classExpr;
        }

        /// <summary>
        /// Takes the second symbol as the predicate element and places it after ClassName.
        /// </summary>
        protected override Reduction CreateRule_Versionclassexpr_Version3(List<Token> Tokens)
        {
            // <versionedClassExpr> ::= version	[identifier] <versionpredicate>

            ComplexContext classExpr = new ComplexContext( CLASS_EXPR, PRIMITIVE_CLASS_EXPR );
            classExpr.Reductions.Add( new SimpleContext( CLASS_NAME, Tokens[0].Data.ToString( ) ) );

            classExpr.Reductions.Add( Tokens[1].Data as BaseContext );
            return classExpr;
        }

        /// <summary>
        /// Builds ClassName, then an Identifier from the second symbol, then the predicate from the
        /// third symbol.
        /// </summary>
        protected override Reduction CreateRule_Versionclassexpr_Version_Identifier3(List<Token> Tokens)
        {
            // <versionedClassExpr> ::= version [identifier] identifier <versionpredicate>

            ComplexContext classExpr = new ComplexContext( CLASS_EXPR, PRIMITIVE_CLASS_EXPR );
            classExpr.Reductions.Add( new SimpleContext( CLASS_NAME, Tokens[0].Data.ToString( ) ) );
            classExpr.Reductions.Add( new SimpleContext( IDENTIFIER, Tokens[1].Data.ToString( ) ) );
            classExpr.Reductions.Add( Tokens[2].Data as BaseContext );

            return classExpr;
        }


        /// <summary>
        /// Drops the brackets and returns the options node built by the latest_version or
        /// all_versions rule.
        /// </summary>
        protected override Reduction CreateRule_Versionpredicate_Lbracket_Rbracket(List<Token> Tokens)
        {
            // <versionPredicate> ::= '[' <versionPredicateOptions> ']'

            ComplexContext versionPredicateContext = Tokens[1].Data as ComplexContext;
            return versionPredicateContext;
        }

        /// <summary>
        /// Builds a Predicate element typed VersionPredicateExpression whose Value is the keyword
        /// text as written.
        /// </summary>
        protected override Reduction CreateRule_Versionpredicateoptions_Latest_version(List<Token> Tokens)
        {
            // <versionPredicateOptions> ::= latest_version
   
            ComplexContext versionPredicateContext = new ComplexContext( "Predicate", VERSION_PREDICATE );

            BaseContext value = new SimpleContext( "Value", Tokens[0].Data.ToString() );

            versionPredicateContext.Reductions.Add( value );

            return versionPredicateContext;
        }

        /// <summary>
        /// Same as the latest_version rule, with the all_versions keyword text as the value.
        /// </summary>
        protected override Reduction CreateRule_Versionpredicateoptions_All_versions(List<Token> Tokens)
        {
            // <versionPredicateOptions> ::= all_versions

            ComplexContext versionPredicateContext = new ComplexContext( "Predicate", VERSION_PREDICATE );

            BaseContext value = new SimpleContext("Value", Tokens[0].Data.ToString());

            versionPredicateContext.Reductions.Add( value );

            return versionPredicateContext;
        }

        

        protected override Reduction CreateRule_Identifiedoperand(List<Token> Tokens)
        {
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Identifiedoperand2(List<Token> Tokens)
        {
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Predicateoperand(List<Token> Tokens)
        {
            throw new Exception( "The method or operation is not implemented." );
        }

        ///////////////// PREDICATE_EXPR

        protected override Reduction CreateRule_Archetypedclassexpr_Identifier(List<Token> Tokens)
        {
            // <archetypedClassExpr> ::= archetypedClassExpr identifier

            ComplexContext classExpr = Tokens[0].Data as ComplexContext;
            // Adds the variable name after the children the archetyped class node already has.
            classExpr.Reductions.Add( new SimpleContext( IDENTIFIER, Tokens[1].Data.ToString( ) ) );

            return classExpr;
        }

        /// <summary>
        /// Parentheses only group here; the inner class node is returned unchanged.
        /// </summary>
        protected override Reduction CreateRule_Classexpr_Lparan_Rparan(List<Token> Tokens)
        {
            // <classExpr> ::= '(' <classExpr> ')'

            return Tokens[1].Data as ComplexContext;
        }

        /// <summary>
        /// Appends the predicate to the archetyped class node in place.
        /// </summary>
        protected override Reduction CreateRule_Classexpr2(List<Token> Tokens)
        {
            // <classExpr> ::= <archetypedClassExpr> <predicate>

            ComplexContext classExpr = Tokens[0].Data as ComplexContext;
            classExpr.Reductions.Add( Tokens[1].Data as BaseContext );

            return classExpr;
        }

        /// <summary>
        /// Passes the standard predicate up; the as-cast yields null if that child is not a
        /// ComplexContext.
        /// </summary>
        protected override Reduction CreateRule_Predicate(List<Token> Tokens)
        {
            //<predicate> ::= <standardPredicate>

            ComplexContext predicate = Tokens[0].Data as ComplexContext;

            return predicate;
        }

        /// <summary>
        /// Turns an archetype id in brackets into an equality test on the archetype node id.
        /// CreateArchetypeNodePredicateContext builds it, using the id text from Tokens[1].
        /// </summary>
        protected override Reduction CreateRule_Archetypepredicate_Lbracket_Archetypeid_Rbracket(List<Token> Tokens)
        {
            // <archetypePredicate> ::= '[' archetypeid ']'

            return CreateArchetypeNodePredicateContext( Tokens );
        }

        /// <summary>
        /// Builds the same equality tree as the archetype id form, but the right side is a
        /// ParameterPredicateOperand named by the parameter without its leading dollar signs, so
        /// [$a] gives Name a.
        /// </summary>
        protected override Reduction CreateRule_Archetypepredicate_Lbracket_Parameter_Rbracket(List<Token> Tokens)
        {
            // <archetypePredicate> ::= '[' parameter ']'

            ComplexContext predicateContext = new ComplexContext( "Predicate", "ArchetypeNodePredicate" );

            BaseContext opContext = new SimpleContext( "Type", OPERATOR_EQUALS );
            predicateContext.Reductions.Add( opContext );

            ComplexContext leftContext = new ComplexContext( "LeftExpr" );
            predicateContext.Reductions.Add( leftContext );

            ComplexContext pathContext = new ComplexContext( "PathParts", PREDICATE_ATTRIBUTE_ARRAY );
            leftContext.Reductions.Add( pathContext );

            ComplexContext nameContext = new ComplexContext( PREDICATE_ATTRIBUTE );
            pathContext.Reductions.Add( nameContext );

            // The left side names the fixed attribute $archetype_node_id, which is the same in
            // both archetype predicate forms.
            BaseContext ctxArchetype = new SimpleContext( "Name", "$archetype_node_id" );
            nameContext.Reductions.Add( ctxArchetype );

            ComplexContext rightContext = new ComplexContext( "RightExpr", "ParameterPredicateOperand" );
            rightContext.Reductions.Add( new SimpleContext( "Name", Tokens[1].Data.ToString().TrimStart('$') ) );
            predicateContext.Reductions.Add( rightContext );

            return predicateContext;
        }

        /// <summary>
        /// Builds a Predicate typed ArchetypeNodePredicate with three children in order. The first
        /// is Type op_eq. The second is LeftExpr, holding PathParts with one PredicateAttribute.
        /// The third is RightExpr, typed ValuePredicateOperand, with DataType string and the id
        /// text from Tokens[1] as DataValue.
        /// </summary>
        protected GoldParser.Reduction CreateArchetypeNodePredicateContext( System.Collections.Generic.List<GoldParser.Token> Tokens )
        {
            ComplexContext predicateContext = new ComplexContext( "Predicate", "ArchetypeNodePredicate" );

            BaseContext opContext = new SimpleContext( "Type", OPERATOR_EQUALS );
            predicateContext.Reductions.Add( opContext );

            ComplexContext leftContext = new ComplexContext( "LeftExpr" );
            predicateContext.Reductions.Add( leftContext );

            ComplexContext pathContext = new ComplexContext( "PathParts", PREDICATE_ATTRIBUTE_ARRAY );
            leftContext.Reductions.Add( pathContext );

            ComplexContext nameContext = new ComplexContext( PREDICATE_ATTRIBUTE );
            pathContext.Reductions.Add( nameContext );

            BaseContext ctxArchetype = new SimpleContext( "Name", "$archetype_node_id" );
            nameContext.Reductions.Add( ctxArchetype );

            ComplexContext rightContext = new ComplexContext( "RightExpr", "ValuePredicateOperand" );
            rightContext.Reductions.Add( new SimpleContext( OPERAND_DATA_TYPE, "string" ) );
            rightContext.Reductions.Add( new SimpleContext( OPERAND_VALUE, Tokens[1].Data.ToString( ) ) );

            predicateContext.Reductions.Add( rightContext );

            return predicateContext;
        }

        /// <summary>
        /// Removes the brackets and passes the predicate expression up; the as-cast yields null if
        /// that child is not an EqomReduction.
        /// </summary>
        protected override Reduction CreateRule_Standardpredicate_Lbracket_Rbracket(List<Token> Tokens)
        {
            // <standardPredicate> ::= '[' <predicateExpr> ']'

            EqomReduction predicate = Tokens[1].Data as EqomReduction;

            return predicate;
        }


        ///////////////// ORDERBY

        protected override Reduction CreateRule_Orderby_Orderby(List<Token> Tokens)
        {
            // <orderBy> ::= orderby <orderByExpr>

            ComplexContext orderByExpr = new ComplexContext( "OrderBy", IDENTIFIED_PATH_EXPR_SEQ );

            // Tokens[1] is either a single path named IdentifiedPath, which gets its own Paths
            // wrapper, or a Paths list built by the comma rule, which is added directly. Either
            // way, OrderBy ends up holding one Paths element.
            ComplexContext idPathExpr = Tokens[1].Data as ComplexContext;

            if( idPathExpr.Name != IDENTIFIED_PATH )
            {
                orderByExpr.Reductions.Add( idPathExpr );
            }
            else
            {
                ComplexContext idPathArray = new ComplexContext( IDENTIFIED_PATHS, IDENTIFIED_PATH_ARRAY );
                orderByExpr.Reductions.Add( idPathArray );
                idPathArray.Reductions.Add( idPathExpr );
            }

            return orderByExpr;
        }

        protected override Reduction CreateRule_Orderbyseq(List<Token> Tokens)
        {
            // <orderByExpr> ::= <identifiedPath>
            throw new Exception( "The method or operation is not implemented." );
        }

        /// <summary>
        /// Joins two order-by entries. A tail that is not a single IdentifiedPath is treated as a
        /// list, and the head is inserted at its front. A single-path tail gives a new Paths list
        /// holding the head, then the tail.
        /// </summary>
        protected override Reduction CreateRule_Orderbyseq_Comma(List<Token> Tokens)
        {
            // <orderByExpr> ::= <identifiedPath> ',' <identifiedPath>

            ComplexContext idSeq;

            ComplexContext idPath = Tokens[2].Data as ComplexContext;

            if( idPath.Name != IDENTIFIED_PATH )
            {
                idPath.Reductions.Insert( 0, Tokens[0].Data as BaseContext );
                idSeq = idPath;
            }
            else
            {
                idSeq = new ComplexContext( IDENTIFIED_PATHS, IDENTIFIED_PATH_ARRAY );
                idSeq.Reductions.Add( Tokens[0].Data as BaseContext );
                idSeq.Reductions.Add( idPath );
            }

            return idSeq;
        }

        /// <summary>
        /// Every order-by entry form passes its path through CreateOrderIdentifiedContext.
        /// </summary>
        protected override Reduction CreateRule_Orderbyexpr(List<Token> Tokens)
        {
            //<orderByExpr> ::= <identifiedPath>


            return CreateOrderIdentifiedContext( Tokens );
        }

        /// <summary>
        /// The descending keyword in Tokens[1] is not read, so this yields the same node as a plain
        /// path.
        /// </summary>
        protected override Reduction CreateRule_Orderbyexpr_Descending(List<Token> Tokens)
        {
            // <orderByExpr> ::= <identifiedPath> descending 

            return CreateOrderIdentifiedContext(Tokens);
        }

        /// <summary>
        /// The ascending keyword is not read either; the result is the path node alone.
        /// </summary>
        protected override Reduction CreateRule_Orderbyexpr_Ascending(List<Token> Tokens)
        {
            // <orderByExpr> ::= <identifiedPath> ascending

            return CreateOrderIdentifiedContext(Tokens);
        }

        /// <summary>
        /// Returns the path node from Tokens[0] unchanged; no ordering keyword after it is carried
        /// into the result.
        /// </summary>
        protected GoldParser.Reduction CreateOrderIdentifiedContext(System.Collections.Generic.List<GoldParser.Token> Tokens)
        {
            ComplexContext idPath = Tokens[0].Data as ComplexContext;
            return idPath;
        }

        /// <summary>
        /// Same result as the descending form, since only the path is kept.
        /// </summary>
        protected override Reduction CreateRule_Orderbyexpr_Desc(List<Token> Tokens)
        {
            // <orderByExpr> ::= <identifiedPath> desc
            return CreateOrderIdentifiedContext( Tokens );
        }

        /// <summary>
        /// Same result as the ascending form, since only the path is kept.
        /// </summary>
        protected override Reduction CreateRule_Orderbyexpr_Asc(List<Token> Tokens)
        {
            // <orderByExpr> ::= <identifiedPath> asc
            return CreateOrderIdentifiedContext( Tokens );
        }

        protected override Reduction CreateRule_Identifiedequality_Comparableoperator(List<Token> Tokens)
        {
            // <identifiedEquality> ::= <comparableOp>  <identifiedOperand> 
            throw new Exception( "The method or operation is not implemented." );
        }

        

        protected override Reduction CreateRule_Nodepredicate_Lbracket_Rbracket(List<Token> Tokens)
        {
            // <nodePredicate> ::= '[' <nodePredicateExpr> ']'
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Nodepredicateor(List<Token> Tokens)
        {
            // <nodePredicateOr> ::= <nodePredicateAnd>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Nodepredicateor_Or(List<Token> Tokens)
        {
            // <nodePredicateOr> ::= <nodePredicateAnd> or <nodePredicateAnd>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Nodepredicateand(List<Token> Tokens)
        {
            // <nodePredicateAnd> ::= <nodePredicateEquality>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Nodepredicateand_And(List<Token> Tokens)
        {
            // <nodePredicateAnd> ::= <nodePredicateEquality> and <nodePredicateEquality>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Nodepredicatecomparable_Comparableoperator(List<Token> Tokens)
        {
            // <nodePredicateComparable> ::= <comparableOp> <aobject>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Nodepredicatecomparable_Nodeid(List<Token> Tokens)
        {
            // <nodePredicateComparable> ::= nodeid

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Nodepredicatecomparable_Nodeid_Comma_String(List<Token> Tokens)
        {
            // <nodePredicateComparable> ::= nodeid ',' string


            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Nodepredicatecomparable_Nodeid_Comma_Parameter(List<Token> Tokens)
        {
            // <nodePredicateComparable> ::= nodeid ',' <parameter>

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Predicateexpr(List<Token> Tokens)
        {
            // <predicateExpr> ::= <predicateEquality>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Predicateor(List<Token> Tokens)
        {
            // <predicateOr> ::= <predicateAnd>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Predicateor_Or(List<Token> Tokens)
        {
            // <predicateOr> ::= <predicateAnd> or <predicateOr>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Predicateand(List<Token> Tokens)
        {
            // <predicateAnd> ::= <predicateEquality>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Predicateand_And(List<Token> Tokens)
        {
            // <predicateAnd> ::= <predicateEquality> and <predicateAnd>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Predicateequality_Comparableoperator(List<Token> Tokens)
        {
            // <predicateEquality> ::= <comparableOp> <predicateOperand>

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Archetypedclassexpr_Identifier_Identifier(List<Token> Tokens)
        {
            // <archetypedClassExpr> ::= archetypedExpr identifier identifier

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Valuelistitems(List<Token> Tokens)
        {
            // <valueListItems> ::= aobject
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Valuelistitems_Comma(List<Token> Tokens)
        {
            // <valueListItems> ::= aobject ',' <valueListItems>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Simpleclassexpr_Identifier(List<Token> Tokens)
        {
            // <simpleClassExpr> ::= identifier identifer
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Simpleclassexpr_Identifier_Identifier(List<Token> Tokens)
        {
            // <simpleClassExpr> ::= identifier [identifier] identifier

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Fromexpr(List<Token> Tokens)
        {
            // <fromExpr> ::= <classExpr>

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Fromexpr2(List<Token> Tokens)
        {
            // <fromExpr> ::= <fromEhr>

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Containsexpression(List<Token> Tokens)
        {
            // <containsExpression> ::= <containsExprBoolean>

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Containsexpression2(List<Token> Tokens)
        {
            // <containsExpression> ::= (<containsExpression>)

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Containsexpression_Lparan_Rparan(List<Token> Tokens)
        {
            // <containsExpression> ::= !(<containsExpression>)

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Containexpressionboolean_Or(List<Token> Tokens)
        {
            // <containsExprBoolean> ::= <containsExpression> or <containsExpression>

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Containexpressionboolean_And(List<Token> Tokens)
        {
            // <containsExprBoolean> ::= <containsExpression> and <containsExpression>

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Containexpressionboolean_Xor(List<Token> Tokens)
        {
            // <containsExprBoolean> ::= <containsExpression> xor <containsExpression>

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Uri_Lbrace_Urivalue_Rbrace(List<Token> Tokens)
        {
            // <uri> ::= '{' <uriValue> '}'

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Identifiedequality_Matches_Lbrace_Rbrace(List<Token> Tokens)
        {
            // <identifiedEquality> ::= matches '{' <matchesOperand> '}'

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Identifiedequality_Matches_Regexpattern(List<Token> Tokens)
        {
            // <identifiedEquality> ::= matches <regexPattern>

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Nodepredicatecomparable(List<Token> Tokens)
        {
            // <nodePredicateComparable> ::= regexPattern
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Nodepredicateregex_Regexpattern(List<Token> Tokens)
        {
            // <nodePredicateRegex> ::= <regexPattern>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Nodepredicateregex_Matches_Regexpattern(List<Token> Tokens)
        {
            // <nodePredicateRegex> ::= matches <regexPattern>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Predicateoperand2(List<Token> Tokens)
        {
            // <predicateOperand> ::= parameter
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Predicateoperand3(List<Token> Tokens)
        {
            //  <predicateOperand> ::= null
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Archetypepredicate_Lbracket_Regexpattern_Rbracket(List<Token> Tokens)
        {
            // <archetypePredicate> ::= '[' <regexPattern> ']'
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Matchesoperand(List<Token> Tokens)
        {
            // <matchesOperand> ::= <uri>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Matchesoperand_Urivalue(List<Token> Tokens)
        {
            // <matchesOperand> ::= <urivalue>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Identifiedexpr(List<Token> Tokens)
        {
            // <identifiedExpr> ::= <identifiedEquality>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Identifiedexpr2(List<Token> Tokens)
        {
            // <identifiedExpr> ::= (<identifiedExpr>)

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Identifiedexpr_Lparan_Rparan(List<Token> Tokens)
        {
            // <identifiedExpr> ::= !(<identifiedExpr>)
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Identifiedexprboolean_Or(List<Token> Tokens)
        {
            // <identifiedExprBoolean> ::= <identifiedExpr> or <identifiedExpr>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Identifiedexprboolean_And(List<Token> Tokens)
        {
            // <identifiedExprBoolean> ::= <identifiedExpr> and <identifiedExpr>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Identifiedexprboolean_Xor(List<Token> Tokens)
        {
            // <identifiedExprBoolean> ::= <identifiedExpr> xor <identifiedExpr>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Identifiedexprboolean_Not(List<Token> Tokens)
        {
            // <identifiedExprBoolean> ::= not <identifiedExpr>
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Identifiedexprboolean_Not_Lparan_Rparan(List<Token> Tokens)
        {
            // <identifiedExprBoolean> ::= not (<identifiedExpr>)
            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Identifiedequality_Exists(List<Token> Tokens)
        {
            // <identifiedEquality> ::= exists

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Nodepredicatecomparable_Archetypeid(List<Token> Tokens)
        {
            // <nodePredicateComparable> ::= archetypeid

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Nodepredicatecomparable_Archetypeid_Comma_String(List<Token> Tokens)
        {
            // <nodePredicateComparable> ::= archetypeid ',' string

            throw new Exception( "The method or operation is not implemented." );
        }

        protected override Reduction CreateRule_Nodepredicatecomparable_Archetypeid_Comma_Parameter(List<Token> Tokens)
        {
            // <nodePredicateComparable> ::= archetypeid ',' <parameter>

            throw new Exception( "The method or operation is not implemented." );
        }







    }
}
