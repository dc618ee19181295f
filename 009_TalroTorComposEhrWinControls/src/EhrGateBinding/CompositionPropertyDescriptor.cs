/*
 * Exposes a value at a path inside an openEHR composition as a bindable property, so Windows Forms
 * data binding can read and write it. GetValue reads the item at the path from any of several
 * container shapes. SetValue writes only into a composition builder held by a ContextComposition.
 * Writes go through a static table that maps a data-value type to a handler; the first instance
 * constructed fills the table and every later instance shares it. A null or DBNull value removes
 * the node at the path instead of writing to it, and reset is never supported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DesignByContract;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.EhrGateApi.EhrContext;

namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    public class CompositionPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// name is the property name seen by binding and ehrPath locates the item in the
        /// composition. ehrType becomes PropertyType and selects the write handler, and
        /// declaringType is reported as ComponentType; no attributes are passed to the base.
        /// </summary>
        public CompositionPropertyDescriptor(string name, string ehrPath, Type ehrType, Type declaringType)
            : base(name, null)
        {
            // verify
            Check.Require(!String.IsNullOrEmpty(ehrPath), "ehrPath must not be null or empty");
            Check.Require(ehrType != null, "ehrType must not be null");
            Check.Require(declaringType != null, "declaringType must not be null");

            this.ehrPath = ehrPath;
            this.ehrType = ehrType;
            this.declaringType = declaringType;

            // Only the first constructed instance fills the handler table; later calls return at
            // once because the static field is already set.
            InitializeSetValueHandlers();
        }

        #region Fields
        Type ehrType;
        Type declaringType;

        /// <summary>
        /// Static, so one table serves every descriptor. It stays null until the first constructor
        /// runs, and SetValue relies on it being filled.
        /// </summary>
        static Dictionary<Type, ISetValueHandler> SetValueHandlers;

        private string ehrPath = "";

        #endregion

        #region Properties
        public string EhrPath
        {
            get { return ehrPath; }
        }
        #endregion
        #region PropertyDescriptor Members

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get
            {
                return this.declaringType;
            }
        }

        /// <summary>
        /// The component's type is tested in the order written and the first match wins; an
        /// unrecognised type gives null. A path that does not exist also gives null rather than an
        /// exception, so bound controls simply show nothing.
        /// </summary>
        public override object GetValue(object component)
        {
            // Get Composition reference from the component object
            if (component is KeyValuePair<string, IComposition>)
            {
                KeyValuePair<string, IComposition> kp = (KeyValuePair<string, IComposition>)component;
                if (kp.Value == null) return null;
                // A descriptor named VersionOwnerId returns the pair's key instead of looking up
                // ehrPath.
                if (this.Name == "VersionOwnerId")
                {
                    // fix for Name bound to version ID
                    return kp.Key;
                }

                IComposition composition = kp.Value;
                if (!composition.PathExists(ehrPath)) return null;
                object obj = composition.ItemAtPath(ehrPath);
                return obj;
            }
            else if (component is IVersion)
            {
                IVersion version = (IVersion)component;
                if (this.Name == "VersionOwnerId")
                {
                    // fix for Name bound to version ID
                    return version.OwnerId.Value;
                }
                else if (!string.IsNullOrEmpty(ehrPath))
                {
                    // The version's Data is cast to ILocatable, so data that does not implement it
                    // throws InvalidCastException here.
                    if (!((ILocatable)version.Data).PathExists(ehrPath)) return null;
                    object obj = ((ILocatable)version.Data).ItemAtPath(ehrPath);
                    return obj;
                }
                else
                    throw new NotSupportedException(this.Name + " property not supported for IVersion by CompositionPropertyDescriptor GetValue method");
            }
            else if (component is ILocatable)
            {
                ILocatable locatable = (ILocatable)component;
                if (!string.IsNullOrEmpty(ehrPath))
                {
                    if (!locatable.PathExists(ehrPath)) return null;
                    object obj = locatable.ItemAtPath(ehrPath);
                    return obj;
                }
                else
                    throw new NotSupportedException(this.Name + " property not supported for ILocatable by CompositionPropertyDescriptor GetValue method");
            }
            else if (component is Version<Composition>)
            {
                Version<Composition> version = (Version<Composition>)component;
                var composition = version.Data;
                if (!composition.PathExists(ehrPath)) return null;
                object obj = composition.ItemAtPath(ehrPath);
                return obj;
            }
            else if (component is ContextComposition)
            {
                // This is the only branch that unwraps an Element found at the path, handing the
                // control the element's Value instead of the node.
                ContextComposition kp = (ContextComposition)component;

                if (kp.Data != null)
                {
                    IComposition composition = kp.Data as IComposition;
                    if (!composition.PathExists(ehrPath)) return null;
                    object obj = composition.ItemAtPath(ehrPath);
                    if (obj.GetType().IsAssignableFrom(typeof(TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation.Element)))
                        return ((TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation.Element)obj).Value;
                    else
                        return obj;
                }
                else
                    return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Always writable, so bound controls push their edits back through SetValue.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return this.ehrType; }
        }

        public override void ResetValue(object component)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only a ContextComposition component is accepted. If its Data is not an
        /// ICompositionBuilder, neither branch below runs and the call does nothing.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            Check.Require(component != null, "Assume component is not null");

            // Get Composition reference from the component object
            var kp = component as ContextComposition;
            if (kp == null)
                throw new InvalidOperationException("Unexpected component type: " + component.GetType().ToString());

            ICompositionBuilder builder = kp.Data as ICompositionBuilder;
            // an empty control's value reaches the data source as DBNull under Mono
            if (value == DBNull.Value)
                value = null;

            // if value is not null and builder is available, compose
            if (builder != null && value != null)
            {
                // The path is built first if it is missing, so the handler always has a node to
                // write into.
                if (!builder.PathExists(ehrPath)) builder.BuildPath(ehrPath);
                // The handler of the type or of its nearest registered base type writes the value;
                // a type with none builds the path but writes no value.
                Type handlerType = this.ehrType;
                // For example, a subclass of DvText with no entry of its own climbs one step to
                // DvText and is written by the text handler; a type with no registered ancestor
                // ends with handlerType null.
                while (handlerType != null && !SetValueHandlers.ContainsKey(handlerType))
                    handlerType = handlerType.BaseType;
                if (handlerType != null)
                    SetValueHandlers[handlerType].Handle(builder, base.Name, value, ehrPath);
            }

            // if value is null and builder is available, delete
            if (builder != null && value == null)
            {
                // The node is removed only if it exists, so clearing a field that was already
                // empty leaves the builder unchanged.
                if (builder.PathExists(ehrPath))
                    builder.RemoveAtPath(ehrPath);
            }
        }

        /// <summary>
        /// Registers nine types. Dictionary.Add throws on a duplicate key, so each type may appear
        /// only once.
        /// </summary>
        private void InitializeSetValueHandlers()
        {
            // already registered
            if (SetValueHandlers != null) return;

            SetValueHandlers = new Dictionary<Type, ISetValueHandler>();

            // Add value setting handlers
            SetValueHandlers.Add(typeof(TalroTor.OpenEhrV1.DataTypes.Text.DvText), new SetDvTextValueHandler());
            SetValueHandlers.Add(typeof(TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime.DvDateTime), new SetDvDateTimeValueHandler());
            SetValueHandlers.Add(typeof(TalroTor.OpenEhrV1.DataTypes.Quantity.DvCount), new SetDvCountValueHandler());
            SetValueHandlers.Add(typeof(TalroTor.OpenEhrV1.DataTypes.Basic.DvBoolean), new SetDvBooleanValueHandler());
            SetValueHandlers.Add(typeof(TalroTor.OpenEhrV1.DataTypes.Quantity.DvOrdinal), new SetDvOrdinalValueHandler());
            SetValueHandlers.Add(typeof(TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime.DvDuration), new SetDvDurationValueHandler());
            SetValueHandlers.Add(typeof(TalroTor.OpenEhrV1.DataTypes.Quantity.DvProportion), new SetDvProportionValueHandler());
            SetValueHandlers.Add(typeof(TalroTor.OpenEhrV1.DataTypes.Quantity.DvQuantity), new SetDvQuantityValueHandler());
            SetValueHandlers.Add(typeof(TalroTor.OpenEhrV1.DataTypes.Uri.DvUri), new SetDvUriValueHandler());
        }

        /// <summary>
        /// Returning false keeps designers from serialising this property's value.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        #endregion
    }
}
