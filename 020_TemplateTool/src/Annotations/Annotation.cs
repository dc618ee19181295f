using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using DesignByContract;
using TalroTor.Common.Extensions;
using TemplateTool.Properties;

namespace TemplateTool.Annotations
{
    /// <summary>
    /// a model class of annotations for representing them in annotation grid
    /// </summary>
    [Serializable]
    public class Annotation :ISerializable
    {
        #region SerializationProperties
        private const string AllowedValuesProperty = "AllowedValues";
        private const string KeyProperty = "Key";
        private const string ValueProperty = "Value";
        private const string DisplayNameProperty = "DisplayName";
        private const string SetNameProperty = "SetName";
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Annotation"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        public Annotation(string key)
        {
            // The key has to contain exactly one dot, for example "clinical.note" gives set
            // "clinical" and name "note"; "a.b.c" or "abc" fails the check.
            Check.Require(!string.IsNullOrEmpty(key), "key must not be null or empty.");
            string[] names = key.Split('.');
            Check.Require(names.Count() == 2, string.Format("{0} must be in the format <set>.<name>", key));
            Key = key;
            SetName = names[0];
            DisplayName = names[1];
        }
        #endregion

        [Browsable(false)]
        public IEnumerable<string> AllowedValues { get; set; }

        [Browsable(false)]
        public string Key { get; private set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public object Value { get; set; }

        public string DisplayName { get; private set; }

        [Browsable(false)]
        public string SetName { get; private set; }

        [Browsable(false)]
        public bool FromEmbedded { get; set; }

        /// <summary>
        /// To the string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Key;
        }

        /// <summary>
        /// The deserialising constructor needs every entry that GetObjectData writes; the value was
        /// stored as a string and is turned back into XML here.
        /// </summary>
        protected Annotation(SerializationInfo info, StreamingContext context)
        {
            AllowedValues = info.GetValue(AllowedValuesProperty, typeof (IEnumerable<string>)) as IEnumerable<string>;
            Key = info.GetString(KeyProperty);
            DisplayName = info.GetString(DisplayNameProperty);
            SetName = info.GetString(SetNameProperty);
            string value = info.GetString(ValueProperty);
            //test to see if the value is XML or plain string
            XmlValidator validator = new XmlValidator();
            // A value is read back as an XML element only when it parses as XML and XML
            // annotations are switched on in settings; otherwise the raw string is kept.
            if (validator.Validate(value) && Settings.Default.SupportXMLAnnotations)
            {
                XmlDocument xmlValue = new XmlDocument();
                // With the resolver cleared, loading the value does not fetch external DTDs or
                // entities.
                xmlValue.XmlResolver = null;
                xmlValue.LoadXml(value);
                Value = xmlValue.DocumentElement;
            }
            else
            {
                Value = value;
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(AllowedValuesProperty, AllowedValues, typeof(IEnumerable<string>));
            info.AddValue(KeyProperty, Key);
            info.AddValue(DisplayNameProperty, DisplayName);
            info.AddValue(SetNameProperty, SetName);
            // An XML value is stored as its outer markup; any other value that is not a string is
            // stored as null.
            XmlElement value = Value as XmlElement;
            if(value != null)
            {
                info.AddValue(ValueProperty, value.OuterXml);
            }
            else
            {
                info.AddValue(ValueProperty, Value as string);
            }
        }
    }

    public class AnnotationGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationGroup"/> class.
        /// </summary>
        public AnnotationGroup()
        {
            Rows = new List<System.Windows.Forms.DataGridViewRow>();
        }


        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets the rows.
        /// </summary>
        /// <value>The rows.</value>
        public IList<System.Windows.Forms.DataGridViewRow> Rows { get; private set; }
    }

    /// <summary>
    /// This is a collection of annotations, used to allow binding in the property grid.
    /// </summary>
    public class AnnotationList : BindingList<Annotation>
    {
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            base.OnListChanged(e);
        }
    }

    /// <summary>
    /// Properties Collection of Annonations
    /// </summary>
    [Serializable]
    public class AnnotationSets : BindingList<AnnotationSet>
    {
        /// <summary>
        /// Returns a set that is not default and has an empty name, holding one blank annotation
        /// name; this is the starting row for a set the user adds.
        /// </summary>
        public static AnnotationSets DefaultSets()
        {
            return new AnnotationSets
                       {new AnnotationSet {IsDefault = false, Name = "", AnnotationNames = new BindingList<AnnotationName> {new AnnotationName {Name=""}}}};
        }

        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            base.OnAddingNew(e);
            AnnotationSets DefaultSet = DefaultSets();
            // A new DefaultSets instance is built on each call, so rows added by the user never
            // share an object.
            e.NewObject = DefaultSet[0];
        }

        /// <summary>
        /// Gets the default set of Annotation Names
        /// </summary>
        public IEnumerable<AnnotationName> DefaultSet
        {
            get
            {
                // Works on a clone so that adding the set prefix to names does not change the sets
                // being edited.
                AnnotationSets clone = this.Clone<AnnotationSets>();
                var defaultSets = from s in clone
                                  where s.IsDefault
                                  select s;

                // Names become "set.name", for example set "clinical" with name "note" becomes
                // "clinical.note", matching the key format Annotation expects.
                defaultSets.ForEach(set => set.AnnotationNames.ForEach(n => n.Name = string.Format("{0}.{1}", set.Name, n.Name)));

                // The query is deferred, so it runs each time the result is enumerated; the
                // prefixes were already applied to the clone by the line above.
                var defaultNames = from dSet in defaultSets
                                   from aName in dSet.AnnotationNames
                                   select aName;

                return defaultNames;
            }
        }
    }

    /// <summary>
    /// Full Annotation Set Including Annotation Names.
    /// </summary>
    [Serializable]
    public class AnnotationSet
    {
        public BindingList<AnnotationName> AnnotationNames;

        public string Name { get; set; }

        public bool IsDefault { get; set; }
    }

    /// <summary>
    /// An Annotation Name (per set)
    /// </summary>
    [Serializable]
    public class AnnotationName
    {
        public BindingList<AllowedValue> AllowedValues;
        public string Name { get; set; }

        /// <summary>
        /// String Replacement
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// By default a name can be used on every listed node type, from Composition down to
        /// Element.
        /// </summary>
        public ApplicableType ApplicableTypes = ApplicableType.Composition | ApplicableType.Section | ApplicableType.Entry | ApplicableType.ItemStructure | ApplicableType.Cluster | ApplicableType.Element;

    }
}
