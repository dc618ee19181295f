/*
 * Sets API data values such as DvCount, DvCodedText or DvInterval<DvQuantity> into openEHR ELEMENT
 * nodes in two steps. First, element.DataValue is made into a prototype that the element's
 * constraint allows: it is kept when the constraint already names the type, taken from a
 * CONSTRAINT_MULTIPLE, or created fresh when the element is unconstrained (DV_ABSTRACT). Second,
 * the value's content is copied into that prototype by a DataValueSetter. SetValue is the untyped
 * entry point. It uses reflection to reach the private overload for the value's exact runtime
 * type, and that overload forwards to a typed public setter. Intervals take a second reflection
 * step through SetIntervalValue<T>. Two groups of last-call fields stop a dispatch from being
 * repeated, and exceptions raised inside reflected calls are unwrapped into ApplicationException.
 */
using System;
using System.Reflection;
using DesignByContract;
using EhrClasses;
using EhrClasses.openEHR.Data_types;
using EhrClasses.openEHR.Data_types.Constraints;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Uri;

namespace TalroTor.EhrBank.VirtualEhrApi
{
    /// <summary>
    /// An instance keeps no element state except the helper below and the last-dispatch fields at
    /// the end of the class. Those fields link consecutive calls on the same instance.
    /// </summary>
    class ElementSetter
    {
        /// <summary>
        /// Copies the content of an API value into the openEHR target once the prototype has been
        /// chosen. Each typed public setter calls it as its last step.
        /// </summary>
        DataValueSetter dataValueSetter = new DataValueSetter();
        /// <summary>
        /// Makes element.DataValue an instance the constraint allows for constraintType. The checks
        /// run in this order: an exact match keeps the existing prototype, a CONSTRAINT_MULTIPLE
        /// supplies its own prototype, and only a DV_ABSTRACT element gets a new T. For example,
        /// SetCountValue on an element whose multiple constraint lists DV_COUNT and DV_QUANTITY
        /// ends with DataValue set to GetDataValueOfType(DV_COUNT).
        /// </summary>
        void SetElement<T>(ELEMENT element, CONSTRAINT.ConstraintType constraintType)
            where T : DATA_VALUE, new()
        {
            Check.Require(element != null, "element must not be null.");

            // An element already constrained to exactly this type keeps its current DataValue, so
            // the constraint it carries is reused rather than replaced by a new T.
            if (element.DataValue.DataConstraint.DataConstraintType == constraintType)
                return;

            // Only a CONSTRAINT_MULTIPLE offers a choice of types; a constraint naming a single
            // type is handled after this block.
            CONSTRAINT_MULTIPLE cmultiple = element.DataValue.DataConstraint as CONSTRAINT_MULTIPLE;
            if (cmultiple != null)
            {
                if (cmultiple.IsAllowedType(constraintType))
                {
                    // The outer type alone does not say which interval prototype to take, so a
                    // throwaway T is built only to read the constraint type of its lower bound. T
                    // must implement iInterval here, because otherwise the cast yields null and
                    // the next line throws.
                    if (constraintType == CONSTRAINT.ConstraintType.DV_INTERVAL)
                    {
                        T instance = new T();
                        iInterval interval = instance as iInterval;
                        CONSTRAINT.ConstraintType innerType = ((DATA_VALUE)interval.LowerDvOrdered()).DataConstraint.DataConstraintType;
                        if (cmultiple.IsAllowedInterval(innerType))
                            element.DataValue = cmultiple.GetIntervalDataValueOfType(innerType);
                                   
                        else
                            throw new ApplicationException("Interval type is not supported Interval <" + innerType.ToString() + ">");

                    }
                    else
                        element.DataValue = cmultiple.GetDataValueOfType(constraintType);

                    // Both branches end here, so a multiple constraint never falls through to the
                    // unconstrained path below.
                    return;
                }

                // A multiple constraint that also allows any type still rejects a requested type
                // it does not list explicitly.
                if (cmultiple.IsAllowedType(CONSTRAINT.ConstraintType.DV_ABSTRACT))
                {
                    throw new ApplicationException("Any type is not handled  in an element with multiple constraints");
                }

                throw new ApplicationException("type is not allowed: " + constraintType.ToString());
            }

            // Outside a multiple constraint, only a DV_ABSTRACT element may receive a fresh value.
            // Any other mismatch throws, naming the type the constraint expects.
            if (element.DataValue.DataConstraint.DataConstraintType != CONSTRAINT.ConstraintType.DV_ABSTRACT)
            {
                throw new ApplicationException(constraintType.ToString() + " type is not allowed by the constraint. Expect " + element.DataValue.DataConstraint.ConstraintTypeAsString());
            }

            // Ordinals are refused for unconstrained elements; every other type falls through to
            // new T().
            if (constraintType == CONSTRAINT.ConstraintType.DV_ORDINAL)
            {
                throw new NotSupportedException("Set DvOrdinal value to an element without any constraints is not supported yet.");
            }

            // The new T carries whatever constraint its parameterless constructor gives it.
            element.DataValue = new T();
        }

        /// <summary>
        /// Chooses the quantity prototype by the units of the incoming value, because a multiple
        /// constraint may hold several quantity prototypes that differ in units. For example, a
        /// value in "kg" takes whatever GetQuantityDataValueOfUnits("kg") returns; when nothing
        /// matches, the call throws and names the units.
        /// </summary>
        void SetQuantityValuePrototype(ELEMENT element, DvQuantity dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(element.DataValue != null, "element.DataValue must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");


            // An element constrained to a single quantity keeps its DataValue without any units
            // lookup.
            if (element.DataValue.DataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.DV_QUANTITY)
                return;

            CONSTRAINT_MULTIPLE cmultiple = element.DataValue.DataConstraint as CONSTRAINT_MULTIPLE;
            if (cmultiple != null)
            {
                if (cmultiple.IsAllowedType(CONSTRAINT.ConstraintType.DV_QUANTITY))
                {
                    // The as cast turns a non-quantity result into null, which is reported the
                    // same way as no match at all.
                    DV_QUANTITY quantityValue = cmultiple.GetQuantityDataValueOfUnits(dataValue.Units) as DV_QUANTITY;
                    if (quantityValue == null)
                        throw new ApplicationException("Quantity with units (" + dataValue.Units + ") is not allowed ");

                    element.DataValue = quantityValue;
                    return;
                }

                if (cmultiple.IsAllowedType(CONSTRAINT.ConstraintType.DV_ABSTRACT))
                {
                    throw new ApplicationException("Any type is not handled  in an element with multiple constraints");
                }

                throw new ApplicationException("Quantity type is not allowed");
            }

            if (element.DataValue.DataConstraint.DataConstraintType != CONSTRAINT.ConstraintType.DV_ABSTRACT)
            {
                throw new ApplicationException("Quantity type is not allowed by the constraint. Expect " + element.DataValue.DataConstraint.ConstraintTypeAsString());
            }

            // An unconstrained element gets a DV_QUANTITY from its parameterless constructor.
            element.DataValue = new DV_QUANTITY();
        }

        /// <summary>
        /// Picks a prototype for the DATE, TIME or DATE_TIME kind. Any element already constrained
        /// to DV_DATE_TIME is kept whatever its kind, which is why SetDateTimeValue, SetDateValue
        /// and SetTimeValue check ConstraintTypeAsString afterwards.
        /// </summary>
        void SetDateTimeValuePrototype(ELEMENT element, CONSTRAINT_DATE_TIME.DATE_TIME_Type dateTimeType)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(element.DataValue != null, "element.DataValue must not be null.");

            if (element.DataValue.DataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.DV_DATE_TIME)
                return;

            CONSTRAINT_MULTIPLE cmultiple = element.DataValue.DataConstraint as CONSTRAINT_MULTIPLE;
            if (cmultiple != null)
            {
                if (cmultiple.IsAllowedType(CONSTRAINT.ConstraintType.DV_DATE_TIME))
                {
                    // The multiple constraint is asked for its variant of the requested kind; null
                    // means that kind is not listed.
                    DATA_VALUE datetimeValue = cmultiple.GetDateTimeOfType(dateTimeType);
                    if (datetimeValue == null)
                        throw new ApplicationException(dateTimeType.ToString () + " type is not allowed");

                    element.DataValue = datetimeValue;
                    return;
                }

                if (cmultiple.IsAllowedType(CONSTRAINT.ConstraintType.DV_ABSTRACT))
                {
                    throw new ApplicationException("Any type is not handled  in an element with multiple constraints");
                }

                throw new ApplicationException("Date time type is not allowed: ");
            }


            if (element.DataValue.DataConstraint.DataConstraintType != CONSTRAINT.ConstraintType.DV_ABSTRACT)
            {
                throw new ApplicationException("Type is not allowed by the constraint: " + dateTimeType.ToString ());
            }

            // An unconstrained element gets a prototype built from the pattern that GetDateTime
            // maps to the kind.
            element.DataValue = GetDateTime(dateTimeType);
        }

        /// <summary>
        /// Follows the same steps as SetDateTimeValuePrototype but for intervals. A multiple
        /// constraint must allow an interval with DV_DATE_TIME bounds, and the kind selects which
        /// such interval is used.
        /// </summary>
        void SetIntervalDateTimeValuePrototype(ELEMENT element, CONSTRAINT_DATE_TIME.DATE_TIME_Type dateTimeType)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(element.DataValue != null, "element.DataValue must not be null.");

            // Any element already constrained to DV_INTERVAL is kept, whatever its bound type; the
            // caller's cast to DV_INTERVAL<DV_DATE_TIME> then decides what it receives.
            if (element.DataValue.DataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.DV_INTERVAL)
                return;


            CONSTRAINT_MULTIPLE cmultiple = element.DataValue.DataConstraint as CONSTRAINT_MULTIPLE;
            if (cmultiple != null)
            {
                // The multiple constraint is asked whether it allows an interval of DV_DATE_TIME,
                // not a plain DV_DATE_TIME.
                if (cmultiple.IsAllowedInterval(CONSTRAINT.ConstraintType.DV_DATE_TIME))
                {
                    DATA_VALUE intervalValue = cmultiple.GetDateTimeInterval(dateTimeType);
                    if (intervalValue != null)
                        element.DataValue = intervalValue;
                    else
                        throw new ApplicationException("Interval type is not supported Interval <" + dateTimeType.ToString() + ">");

                    return;
                }

                if (cmultiple.IsAllowedType(CONSTRAINT.ConstraintType.DV_ABSTRACT))
                {
                    throw new ApplicationException("Any type is not handled in an element with multiple constraints");
                }

                throw new ApplicationException("type is not allowed: " + dateTimeType.ToString());
            }


            if (element.DataValue.DataConstraint.DataConstraintType != CONSTRAINT.ConstraintType.DV_ABSTRACT)
            {
                throw new ApplicationException("Type is not allowed by the constraint: " + dateTimeType.ToString());
            }

            // Two separate GetDateTime calls give each bound its own DV_DATE_TIME and its own
            // CONSTRAINT_DATE_TIME.
            DV_DATE_TIME upper = GetDateTime(dateTimeType);
            DV_DATE_TIME lower = GetDateTime(dateTimeType);
            element.DataValue = new DV_INTERVAL<DV_DATE_TIME>(lower, upper);
        }

        /// <summary>
        /// Works like SetQuantityValuePrototype but for intervals. dataValue is one bound of the
        /// incoming interval, and its units select the interval prototype from a multiple
        /// constraint.
        /// </summary>
        void SetIntervalQuantityValuePrototype(ELEMENT element, DvQuantity dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(element.DataValue != null, "element.DataValue must not be null.");

            if (element.DataValue.DataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.DV_INTERVAL)
                return;

            CONSTRAINT_MULTIPLE cmultiple = element.DataValue.DataConstraint as CONSTRAINT_MULTIPLE;
            if (cmultiple != null)
            {
                // As with dates, the check is for an interval with quantity bounds, not for a
                // plain quantity.
                if (cmultiple.IsAllowedInterval(CONSTRAINT.ConstraintType.DV_QUANTITY))
                {
                    DATA_VALUE intervalValue = cmultiple.GetQuantityInterval(dataValue.Units);
                    if (intervalValue != null)
                        element.DataValue = intervalValue;
                    else
                        throw new ApplicationException("quantity with units (" + dataValue.Units +") is not supported Interval.");

                    return;
                }

                if (cmultiple.IsAllowedType(CONSTRAINT.ConstraintType.DV_ABSTRACT))
                {
                    throw new ApplicationException("Any type is not handled in an element with multiple constraints");
                }

                throw new ApplicationException("Interval<Quantity> is not allowed");
            }

            if (element.DataValue.DataConstraint.DataConstraintType != CONSTRAINT.ConstraintType.DV_ABSTRACT)
            {
                throw new ApplicationException("Interval type is not allowed by the constraint.");
            }

            // An unconstrained element gets an interval of two separate default quantities.
            DV_QUANTITY upper = new DV_QUANTITY();
            DV_QUANTITY lower = new DV_QUANTITY();
            element.DataValue = new DV_INTERVAL<DV_QUANTITY>(lower, upper);
        }

        /// <summary>
        /// Maps a date/time kind to a new DV_DATE_TIME whose constraint is built from a pattern
        /// string, creating new objects on each call. A value other than DATE, TIME or DATE_TIME
        /// falls out of the switch and throws.
        /// </summary>
        DV_DATE_TIME GetDateTime(CONSTRAINT_DATE_TIME.DATE_TIME_Type dateTimeType)
        {
            switch (dateTimeType)
            {
                case CONSTRAINT_DATE_TIME.DATE_TIME_Type.DATE:
                    return new DV_DATE_TIME(new CONSTRAINT_DATE_TIME("yyyy-??-??"));


                case CONSTRAINT_DATE_TIME.DATE_TIME_Type.TIME:
                    return new DV_DATE_TIME(new CONSTRAINT_DATE_TIME("hh-??-??"));


                case CONSTRAINT_DATE_TIME.DATE_TIME_Type.DATE_TIME:
                    return new DV_DATE_TIME(new CONSTRAINT_DATE_TIME("yyyy-??-??T??-??-??"));
            }

            throw new ApplicationException("Type is not supported: " + dateTimeType.ToString ());
        }

        /// <summary>
        /// Chooses the prototype for a coded text. An element constrained to DV_CODED_TEXT or
        /// DV_TEXT is kept as it is, and SetCodedTextValue later swaps a DV_TEXT prototype for a
        /// new DV_CODED_TEXT.
        /// </summary>
        void SetCodedTextPrototype(ELEMENT element, DvCodedText codedText)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(element.DataValue != null, "element.DataValue must not be null.");
            Check.Require(codedText != null, "codedText must not be null.");
            Check.Require(codedText.DefiningCode != null, "codedText.DefiningCode must not be null.");

            if (element.DataValue.DataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.DV_CODED_TEXT ||
                element.DataValue.DataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.DV_TEXT)
                return;

            CONSTRAINT_MULTIPLE cmultiple = element.DataValue.DataConstraint as CONSTRAINT_MULTIPLE;
            if (cmultiple != null)
            {
                string strCodedString = codedText.DefiningCode.CodeString;
                // The terminology id is cast to ObjectId to read its Value, so a TerminologyId of
                // any other type makes the cast throw InvalidCastException.
                string terminology = ((ObjectId)codedText.DefiningCode.TerminologyId).Value;
                if (cmultiple.IsAllowedType(CONSTRAINT.ConstraintType.DV_CODED_TEXT)  ||
                    cmultiple.IsAllowedType(CONSTRAINT.ConstraintType.DV_TEXT))
                {
                    // The multiple constraint is searched for this pair of code string and
                    // terminology; a match supplies the prototype.
                    DATA_VALUE codedTextValue = cmultiple.GetCodedTextOfTerminology(strCodedString, terminology);
                    if (codedTextValue != null)
                    {
                        element.DataValue = codedTextValue;
                        return;
                    }
                    else if (!terminology.Equals("local", StringComparison.InvariantCultureIgnoreCase) &&
                             cmultiple.IsAllowedType(CONSTRAINT.ConstraintType.DV_TEXT))
                    {
                        // When no listed code matches, a code from a terminology other than
                        // "local" (compared ignoring case) can still be stored where plain text is
                        // allowed. For example, an unlisted "local" code throws even when DV_TEXT
                        // is allowed, while an unlisted code from another terminology takes the
                        // DV_TEXT prototype.
                        element.DataValue = cmultiple.GetDataValueOfType(CONSTRAINT.ConstraintType.DV_TEXT);
                        return;
                    }
                    else    
                        throw new ApplicationException("Coded text ( " + strCodedString + "::" + terminology + ") is not allowed.");
                }

                if (cmultiple.IsAllowedType(CONSTRAINT.ConstraintType.DV_ABSTRACT))
                {
                    throw new ApplicationException("Any type is not handled  in an element with multiple constraints");
                }

                throw new ApplicationException("Date time type is not allowed: ");
            }


            if (element.DataValue.DataConstraint.DataConstraintType != CONSTRAINT.ConstraintType.DV_ABSTRACT)
            {
                throw new ApplicationException("Coded text is not allowed by the constraint ");
            }

            // An unconstrained element gets a DV_CODED_TEXT from its parameterless constructor.
            element.DataValue = new DV_CODED_TEXT (); 
        }

        /// <summary>
        /// Reuses the element's existing NullFlavor object when there is one and creates a new
        /// DV_CODED_TEXT otherwise. Either way the object is filled by dataValueSetter and assigned
        /// back, which matters only for the newly created one.
        /// </summary>
        public void SetNullFlavour(ELEMENT element, DvCodedText nullFlavour)
        {
            Check.Require(element != null, "element must not be null");
            Check.Require(nullFlavour != null, "nullFlavour must not be null");

            DV_CODED_TEXT nf = element.NullFlavor;
            if (nf == null)
                nf = new DV_CODED_TEXT();

            dataValueSetter.SetCodedValue(nf, nullFlavour);
            element.NullFlavor = nf;
        }

        #region Set element value.

        /// <summary>
        /// Each typed setter follows the same two steps: make DataValue a prototype the constraint
        /// allows, then copy dataValue into it. The as cast relies on SetElement having left a
        /// DV_BOOLEAN in place.
        /// </summary>
        public void SetBooleanValue(ELEMENT element, DvBoolean dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetElement<DV_BOOLEAN>(element, CONSTRAINT.ConstraintType.DV_BOOLEAN);
            dataValueSetter.SetBooleanValue (element.DataValue as DV_BOOLEAN, dataValue);
        }

        public void SetIdentifierValue(ELEMENT element, DvIdentifier dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetElement<DV_IDENTIFIER>(element, CONSTRAINT.ConstraintType.DV_IDENTIFIER);
            dataValueSetter.SetIdentifierValue(element.DataValue as DV_IDENTIFIER, dataValue);
        }

        
        /// <summary>
        /// SetDateTimeValuePrototype keeps any DV_DATE_TIME element, so this string check rejects
        /// one of a different kind. For example, an element whose constraint reports "DATE" fails
        /// here but passes in SetDateValue.
        /// </summary>
        public void SetDateTimeValue(ELEMENT element, DvDateTime dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetDateTimeValuePrototype (element, CONSTRAINT_DATE_TIME.DATE_TIME_Type.DATE_TIME);
            if (element.DataValue.DataConstraint.ConstraintTypeAsString() != "DATE_TIME")
                throw new ApplicationException("DV_DATE type is not supported by this element.DataValue constraint " +  element.DataValue.DataConstraint.ConstraintTypeAsString());

            dataValueSetter.SetDateTimeValue(element.DataValue as DV_DATE_TIME, dataValue);
        }

        /// <summary>
        /// Runs the same kind check as SetDateTimeValue, requiring "DATE".
        /// </summary>
        public void SetDateValue(ELEMENT element, DvDate dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetDateTimeValuePrototype(element, CONSTRAINT_DATE_TIME.DATE_TIME_Type.DATE);
            if (element.DataValue.DataConstraint.ConstraintTypeAsString() != "DATE")
                throw new ApplicationException("DV_DATE type is not supported by this element.DataValue constraint " + element.DataValue.DataConstraint.ConstraintTypeAsString());

            dataValueSetter.SetDateValue(element.DataValue as DV_DATE_TIME, dataValue);
        }

        /// <summary>
        /// Runs the same kind check, requiring "TIME".
        /// </summary>
        public void SetTimeValue(ELEMENT element, DvTime dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");   

            SetDateTimeValuePrototype(element, CONSTRAINT_DATE_TIME.DATE_TIME_Type.TIME);
            if (element.DataValue.DataConstraint.ConstraintTypeAsString() != "TIME")
                throw new ApplicationException("DV_DATE type is not supported by this element.DataValue constraint " +  element.DataValue.DataConstraint.ConstraintTypeAsString());

            dataValueSetter.SetTimeValue (element.DataValue as DV_DATE_TIME, dataValue);
        }

        public void SetDurationValue(ELEMENT element, DvDuration dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetElement<DV_DURATION>(element, CONSTRAINT.ConstraintType.DV_DURATION);
            dataValueSetter.SetDurationValue(element.DataValue as DV_DURATION, dataValue);
        }

        public void SetCountValue(ELEMENT element, DvCount dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetElement<DV_COUNT>(element, CONSTRAINT.ConstraintType.DV_COUNT);
            dataValueSetter.SetCountValue(element.DataValue as DV_COUNT, dataValue);
        }

        /// <summary>
        /// Uses SetQuantityValuePrototype instead of SetElement, so that the units of dataValue
        /// choose among quantity prototypes.
        /// </summary>
        public void SetQuantityValue(ELEMENT element, DvQuantity dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetQuantityValuePrototype(element, dataValue);
            dataValueSetter.SetQuantityValue(element.DataValue as DV_QUANTITY, dataValue);
        }

        public void SetProportionValue(ELEMENT element, DvProportion dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetElement<DV_PROPORTION>(element, CONSTRAINT.ConstraintType.DV_PROPORTION);
            dataValueSetter.SetProportionValue(element.DataValue as DV_PROPORTION, dataValue);
        }

        /// <summary>
        /// Because SetElement refuses ordinals on unconstrained elements with
        /// NotSupportedException, this succeeds only on elements whose constraint names or lists
        /// DV_ORDINAL.
        /// </summary>
        public void SetOrdinalValue(ELEMENT element, DvOrdinal dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetElement<DV_ORDINAL>(element, CONSTRAINT.ConstraintType.DV_ORDINAL);
            dataValueSetter.SetOrdinalValue(element.DataValue as DV_ORDINAL, dataValue);
        }

        /// <summary>
        /// Dispatches an interval to the private SetIntervalValue overload whose second parameter
        /// type equals dataValue's exact runtime type, for example DvInterval&lt;DvQuantity&gt;.
        /// With NonPublic in the flags, this public method is never a candidate for its own lookup.
        /// A bound type with no matching overload ends in the "not implemented" message.
        /// </summary>
        public void SetIntervalValue<T>(ELEMENT element, DvInterval<T> dataValue) 
            where T : DvOrdered<T>
        {
            Check.Require(element != null, "element must not be null");
            Check.Require(dataValue != null, "dataValue must not be null");

            // strMethodName first names the method to look up and is then reused as the message
            // thrown at the end when no call was made.
            string strMethodName = "SetIntervalValue";
            try
            {
                //
                // We use system reflection to dynamically call SetValue. The dataValue
                // type can be anything from openEhr. 
                //
                System.Reflection.MethodInfo setValueMethod = this.GetType().GetMethod
                    (strMethodName, 
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.ExactBinding,
                    null,
                    new Type[] { typeof(ELEMENT), dataValue.GetType() },
                    new System.Reflection.ParameterModifier[] {});

                if (setValueMethod != null)
                {
                    // This guard compares the method, the value object and the element. Reusing
                    // one interval object for two different elements in consecutive calls is
                    // accepted. SetValue<T> always passes a fresh copy from GetDvInterval, so
                    // calls that come through SetValue always get past this check.
                    if (setValueMethod != lastSetIntervalMethod || dataValue != lastIntervalValue || lastIntervalElement != element)
                    {
                        lastSetIntervalMethod = setValueMethod;
                        lastIntervalValue = dataValue;
                        lastIntervalElement = element;
                        setValueMethod.Invoke(this, new object[] { element, dataValue });
                        return;
                    }
                    else
                        strMethodName = "The method '" + strMethodName + "' with parameter type '" + dataValue.GetType().ToString() + "' is looping and is terminated.";
                }
                else
                    strMethodName = "The method '" + strMethodName + "' with parameter type '" + dataValue.GetType().ToString() + "' is not implemented.";
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                // Invoke wraps whatever the target throws in TargetInvocationException. When the
                // inner ApplicationException only wraps another exception with the same message,
                // that extra layer is dropped so callers see the original cause.
                if(ex.InnerException != null)
                {
                    if (ex.InnerException is ApplicationException && ex.InnerException.InnerException != null &&
                        ex.InnerException.Message == ex.InnerException.InnerException.Message)
                        throw new ApplicationException(ex.InnerException.Message, ex.InnerException.InnerException);
                    else
                        throw new ApplicationException(ex.InnerException.Message, ex.InnerException);
                }

                // Without an inner exception, the reflection exception itself is wrapped.
                throw new ApplicationException(ex.Message, ex);
            }

            // Reached only when no overload was found or the guard refused the call; strMethodName
            // then holds the message.
            throw new ApplicationException(strMethodName);
        }

        /// <summary>
        /// Dates, times and date-times all use DV_INTERVAL&lt;DV_DATE_TIME&gt; and differ only in
        /// the kind passed to SetIntervalDateTimeValuePrototype.
        /// </summary>
        void SetIntervalValue(ELEMENT element, DvInterval<DvDateTime> dataValue)
        {
            SetIntervalDateTimeValuePrototype(element, CONSTRAINT_DATE_TIME.DATE_TIME_Type.DATE_TIME);
            DV_INTERVAL<DV_DATE_TIME> dvInterval = element.DataValue as DV_INTERVAL<DV_DATE_TIME>;
            dataValueSetter.SetIntervalValue(dvInterval, dataValue);
        }

        void SetIntervalValue(ELEMENT element, DvInterval<DvDate> dataValue)
        { 
            SetIntervalDateTimeValuePrototype (element, CONSTRAINT_DATE_TIME.DATE_TIME_Type.DATE);
            DV_INTERVAL<DV_DATE_TIME> dvInterval = element.DataValue as DV_INTERVAL<DV_DATE_TIME>;
            dataValueSetter.SetIntervalValue(dvInterval, dataValue);
        }

        void SetIntervalValue(ELEMENT element, DvInterval<DvTime> dataValue)
        {
            SetIntervalDateTimeValuePrototype(element, CONSTRAINT_DATE_TIME.DATE_TIME_Type.TIME);
            DV_INTERVAL<DV_DATE_TIME> dvInterval = element.DataValue as DV_INTERVAL<DV_DATE_TIME>;
            dataValueSetter.SetIntervalValue(dvInterval, dataValue);
        }

        /// <summary>
        /// Durations, proportions, counts and ordinals have no units or kind to select by. They use
        /// SetElement with DV_INTERVAL, which reads the bound type from a new
        /// DV_INTERVAL&lt;...&gt; to pick the multiple-constraint prototype.
        /// </summary>
        void SetIntervalValue(ELEMENT element, DvInterval<DvDuration> dataValue)
        {
            SetElement<DV_INTERVAL<DV_DURATION>>(element, CONSTRAINT.ConstraintType.DV_INTERVAL);
            DV_INTERVAL<DV_DURATION> dvInterval = element.DataValue as DV_INTERVAL<DV_DURATION>;
            dataValueSetter.SetIntervalValue(dvInterval, dataValue);
        }

        /// <summary>
        /// The units needed to pick a prototype come from the lower bound, or from the upper bound
        /// when the interval is open below. When both bounds are null there are no units and the
        /// call throws.
        /// </summary>
        void SetIntervalValue(ELEMENT element, DvInterval<DvQuantity> dataValue)
        {
            DvQuantity ordered = dataValue.Lower;
            if (ordered == null)
                ordered = dataValue.Upper;

            if (ordered == null)
                throw new ApplicationException("aQuantity must not be null.");

            SetIntervalQuantityValuePrototype(element, ordered);

            DV_INTERVAL<DV_QUANTITY> dvInterval = element.DataValue as DV_INTERVAL<DV_QUANTITY>;
            dataValueSetter.SetIntervalValue(dvInterval, dataValue);
        }

        void SetIntervalValue(ELEMENT element, DvInterval<DvProportion> dataValue)
        {
            SetElement<DV_INTERVAL<DV_PROPORTION>>(element, CONSTRAINT.ConstraintType.DV_INTERVAL);
            DV_INTERVAL<DV_PROPORTION> dvInterval = element.DataValue as DV_INTERVAL<DV_PROPORTION>;
            dataValueSetter.SetIntervalValue(dvInterval, dataValue);

        }

        void SetIntervalValue(ELEMENT element, DvInterval<DvCount> dataValue)
        {
            SetElement<DV_INTERVAL<DV_COUNT>>(element, CONSTRAINT.ConstraintType.DV_INTERVAL);
            DV_INTERVAL<DV_COUNT> dvInterval = element.DataValue as DV_INTERVAL<DV_COUNT>;
            dataValueSetter.SetIntervalValue(dvInterval, dataValue);

        }

        void SetIntervalValue(ELEMENT element, DvInterval<DvOrdinal> dataValue)
        {
            SetElement<DV_INTERVAL<DV_ORDINAL>>(element, CONSTRAINT.ConstraintType.DV_INTERVAL);
            DV_INTERVAL<DV_ORDINAL> dvInterval = element.DataValue as DV_INTERVAL<DV_ORDINAL>;
            dataValueSetter.SetIntervalValue(dvInterval, dataValue);
           
        }

        /// <summary>
        /// A DvCodedText passed to SetValue reaches SetCodedTextValue, not this method, because the
        /// reflection lookup matches the exact runtime type.
        /// </summary>
        public void SetTextValue(ELEMENT element, DvText dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetElement<DV_TEXT>(element, CONSTRAINT.ConstraintType.DV_TEXT);
            dataValueSetter.SetTextValue (element.DataValue as DV_TEXT, dataValue);
        }

        public void SetCodedTextValue(ELEMENT element, DvCodedText dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetCodedTextPrototype(element, dataValue);
            // A DV_TEXT-constrained prototype is replaced by a new DV_CODED_TEXT so that the cast
            // below yields a coded text; the DV_TEXT prototype and its constraint are dropped.
            if (element.DataValue.DataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.DV_TEXT)
                element.DataValue = new DV_CODED_TEXT(); 

            DV_CODED_TEXT codedText = element.DataValue as DV_CODED_TEXT;
            dataValueSetter.SetCodedValue(codedText, dataValue);
        }  

        public void SetMultimediaValue(ELEMENT element, DvMultimedia dataValue)
        {
            //
            // Set value of multimedia in element.
            //
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetElement<DV_MULTIMEDIA>(element, CONSTRAINT.ConstraintType.DV_MULTIMEDIA);
            DV_MULTIMEDIA multimedia = element.DataValue as DV_MULTIMEDIA;
            dataValueSetter.SetMultimediaValue(multimedia, dataValue);
        }

        public void SetParsableValue(ELEMENT element, DvParsable dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetElement<DV_PARSABLE>(element, CONSTRAINT.ConstraintType.DV_PARSABLE);
            DV_PARSABLE data = element.DataValue as DV_PARSABLE;
            dataValueSetter.SetParsableValue(data, dataValue);
        }

        public void SetUriValue(ELEMENT element, DvUri dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetElement<DV_URI>(element, CONSTRAINT.ConstraintType.DV_URI);
            DV_URI data = element.DataValue as DV_URI;
            // Any DataValue type other than DV_URI makes the cast give null, and that case is
            // reported explicitly.
            if (data == null)
                throw new ApplicationException("element.DataValue must be type of DV_URI");

            CONSTRAINT_URI constraintValue = element.DataValue.DataConstraint as CONSTRAINT_URI;
            // A constraint marked IsEhrUri accepts only values whose exact runtime type is
            // DvEhrUri, so a plain DvUri throws here.
            if (constraintValue.IsEhrUri && typeof(DvEhrUri) != dataValue.GetType())
                throw new ApplicationException("EhrUri is not allowed.");

            dataValueSetter.SetUriValue (data, dataValue);
        }

        /// <summary>
        /// Uses the DV_URI constraint type because EHR URIs share it. On an unconstrained element
        /// SetElement creates a DV_EHR_URI directly. On an element holding a DV_URI, a new
        /// DV_EHR_URI is built from the same CONSTRAINT_URI and replaces it.
        /// </summary>
        public void SetEhrUriValue(ELEMENT element, DvEhrUri dataValue)
        {
            Check.Require(element != null, "element must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetElement<DV_EHR_URI>(element, CONSTRAINT.ConstraintType.DV_URI);
            Type type = element.DataValue.GetType();
            // Only the exact types DV_URI and DV_EHR_URI pass; a subclass of either is rejected.
            if (typeof(DV_URI) != type && typeof(DV_EHR_URI) != type)
                throw new ApplicationException("element.DataValue must be type of DV_URI");

            CONSTRAINT_URI constraintValue = element.DataValue.DataConstraint as CONSTRAINT_URI;

            DV_EHR_URI data = element.DataValue as DV_EHR_URI;
            if (data == null)
                data = new DV_EHR_URI (constraintValue);

            // Assigning back is needed for a newly built DV_EHR_URI; for an existing one it stores
            // the same object again.
            element.DataValue = data;

            dataValueSetter.SetEhrUriValue(data, dataValue);
        }

        #endregion

        /// <summary>
        /// Set the element value.
        /// </summary>
        /// <param name="element">The element object which is going to be set.</param>
        /// <param name="dataValue">The EHR API data value to be set to the element.</param>
        public void SetValue(ELEMENT element, DataValue dataValue)
        {
            Check.Require(element != null, "element must not be null");
            Check.Require(dataValue != null, "dataValue must not be null");

            // The lookup matches the private SetValue overload whose second parameter type is
            // exactly dataValue's runtime type, and NonPublic excludes this public method. For
            // example, a DvCodedText finds SetValue(ELEMENT, DvCodedText) rather than the DvText
            // overload, and a DvInterval<DvDate> finds SetValue(ELEMENT, DvInterval<DvDate>).
            string strMethodName = "SetValue";
            try
            {
                //
                // We use system reflection to dynamically call SetValue. The dataValue
                // type can be anything from openEhr. 
                //
                System.Reflection.MethodInfo setValueMethod = this.GetType().GetMethod
                    (strMethodName,
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.ExactBinding,
                    null,
                    new Type[] { typeof(ELEMENT), dataValue.GetType() },
                    new System.Reflection.ParameterModifier[] { });

                if (setValueMethod != null)
                {
                    // A call is made only when the method, the value object or the element differs
                    // from the previous dispatch. The fields are set before Invoke and are not
                    // cleared afterwards. As a result, a nested call back into SetValue with the
                    // same arguments, or a repeated call with the same element and value object,
                    // ends in the "looping" message.
                    if (setValueMethod != lastMethod || dataValue != lastDataValue || lastElement != element)
                    {

                        lastMethod = setValueMethod;
                        lastDataValue = dataValue;
                        lastElement = element;
                        setValueMethod.Invoke(this, new object[] { element, dataValue });
                        return;
                    }
                    else
                        strMethodName = "The method '" + strMethodName + "' with parameter type '" + dataValue.GetType().ToString() + "' is looping and is terminated.";
                }
                else
                    strMethodName = "The method '" + strMethodName + "' with parameter type '" + dataValue.GetType().ToString() + "' is not implemented.";
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                if (ex.InnerException != null)
                {
                    // When the inner ApplicationException wraps one with the same message, one
                    // layer is skipped. For example, a units error from
                    // SetIntervalQuantityValuePrototype is rewrapped once by SetIntervalValue<T>.
                    // It arrives here as ApplicationException(msg, ApplicationException(msg)) and
                    // leaves as ApplicationException(msg, innermost).
                    if (ex.InnerException is ApplicationException && ex.InnerException.InnerException != null &&
                        ex.InnerException.Message == ex.InnerException.InnerException.Message)
                        throw new ApplicationException(ex.InnerException.Message, ex.InnerException.InnerException);
                    else
                        throw new ApplicationException(ex.InnerException.Message, ex.InnerException);
                }

                throw new ApplicationException(ex.Message, ex);
            }

            throw new ApplicationException(strMethodName);
        }


        /// <summary>
        /// Each private SetValue overload only forwards to its typed public setter. The overloads
        /// exist as targets for the reflection lookup in SetValue(ELEMENT, DataValue).
        /// </summary>
        void SetValue(ELEMENT element, DvCount dataValue)
        {
            SetCountValue(element, dataValue);
        }

        void SetValue(ELEMENT element, DvQuantity dataValue)
        {
            SetQuantityValue(element, dataValue);
        }

        void SetValue(ELEMENT element, DvOrdinal dataValue)
        {
            SetOrdinalValue(element, dataValue);
        }

        /// <summary>
        /// The interval overloads forward to SetValue&lt;T&gt;, which checks the bound type and
        /// copies the interval before the second reflection step.
        /// </summary>
        void SetValue(ELEMENT element, DvInterval<DvQuantity> dataValue)
        {
            SetValue<DvQuantity>(element, dataValue);
        }

        void SetValue(ELEMENT element, DvInterval<DvOrdinal> dataValue)
        {
            SetValue<DvOrdinal>(element, dataValue);
        }

        void SetValue(ELEMENT element, DvInterval<DvCount> dataValue)
        {
            SetValue<DvCount>(element, dataValue);
        }

        void SetValue(ELEMENT element, DvInterval<DvProportion> dataValue)
        {
            SetValue<DvProportion>(element, dataValue);
        }

        void SetValue(ELEMENT element, DvInterval<DvDuration> dataValue)
        {
            SetValue<DvDuration>(element, dataValue);
        }

        void SetValue(ELEMENT element, DvInterval<DvDateTime> dataValue)
        {
            SetValue<DvDateTime>(element, dataValue);
        }

        void SetValue(ELEMENT element, DvInterval<DvDate> dataValue)
        {
            SetValue<DvDate>(element, dataValue);
        }

        void SetValue(ELEMENT element, DvInterval<DvTime> dataValue)
        {
            SetValue<DvTime>(element, dataValue);
        }

        /// <summary>
        /// The runtime type of a non-null bound selects the branch, tested for exact equality in
        /// order, so a bound whose type is a subclass of these matches none and throws. For
        /// example, an interval whose only bound is an upper DvDate goes to the DvDate branch, is
        /// copied by GetDvInterval and is passed to SetIntervalValue&lt;DvDate&gt;.
        /// </summary>
        void SetValue<T>(ELEMENT element, DvInterval<T> dataValue) 
            where T : DvOrdered<T>
        {
            T ordered = dataValue.Lower;
            if (ordered == null)
                ordered = dataValue.Upper;

            if (ordered == null)
                throw new ApplicationException("dataValue lower and upper cannot both be null");

            if (ordered.GetType() == typeof(DvCount))
            {
                DvInterval<DvCount> interval = GetDvInterval(dataValue as DvInterval<DvCount>);
                SetIntervalValue<DvCount>(element, interval);
            }
            else if (ordered.GetType() == typeof(DvQuantity))
            {
                DvInterval<DvQuantity> interval = GetDvInterval(dataValue as DvInterval<DvQuantity>);
                SetIntervalValue<DvQuantity>(element, interval);
            }
            else if (ordered.GetType() == typeof(DvProportion))
            {
                DvInterval<DvProportion> interval = GetDvInterval(dataValue as DvInterval<DvProportion>);
                SetIntervalValue<DvProportion>(element, interval);
            }
            else if (ordered.GetType() == typeof(DvDate))
            {
                DvInterval<DvDate> interval = GetDvInterval(dataValue as DvInterval<DvDate>);
                SetIntervalValue<DvDate>(element, interval);
            }
            else if (ordered.GetType() == typeof(DvDateTime))
            {
                DvInterval<DvDateTime> interval = GetDvInterval(dataValue as DvInterval<DvDateTime>);
                SetIntervalValue<DvDateTime>(element, interval);
            }
            else if (ordered.GetType() == typeof(DvTime))
            {
                DvInterval<DvTime> interval = GetDvInterval(dataValue as DvInterval<DvTime>);
                SetIntervalValue<DvTime>(element, interval);
            }  
            else if (ordered.GetType() == typeof(DvOrdinal))
            {
                DvInterval<DvOrdinal> interval = GetDvInterval(dataValue as DvInterval<DvOrdinal>);
                SetIntervalValue<DvOrdinal>(element, interval);
            }
            else if (ordered.GetType() == typeof(DvDuration))
            {
                DvInterval<DvDuration> interval = GetDvInterval(dataValue as DvInterval<DvDuration>);
                SetIntervalValue<DvDuration>(element, interval);
            }
            else
                throw new ApplicationException("type not supported for a DvInterval: " + ordered.GetType().Name);
        }

        /// <summary>
        /// Builds a new DvInterval from the caller's bound objects and its four included and
        /// unbounded flags; the interval object itself is new.
        /// </summary>
        DvInterval<T> GetDvInterval<T>(DvInterval<T> dataValue) where T : DvOrdered<T>
        {
            return new DvInterval<T>(dataValue.Lower, dataValue.LowerIncluded, dataValue.LowerUnbounded,
                dataValue.Upper, dataValue.UpperIncluded, dataValue.UpperUnbounded);
        }

        void SetValue(ELEMENT element, DvProportion dataValue)
        {
            SetProportionValue(element, dataValue);
        }

        void SetValue(ELEMENT element, DvDateTime dataValue)
        {
            SetDateTimeValue(element, dataValue);
        }

        void SetValue(ELEMENT element, DvDate dataValue)
        {
            SetDateValue(element, dataValue);
        }

        void SetValue(ELEMENT element, DvTime dataValue)
        {
            SetTimeValue(element, dataValue);
        }

        void SetValue(ELEMENT element, DvDuration dataValue)
        {
            SetDurationValue(element, dataValue);
        }

        void SetValue(ELEMENT element, DvCodedText dataValue)
        {
            SetCodedTextValue(element, dataValue);
        }

        void SetValue(ELEMENT element, DvText dataValue)
        {
            SetTextValue(element, dataValue); 
        }

        void SetValue(ELEMENT element, DvBoolean dataValue)
        {
            SetBooleanValue(element, dataValue);
        }

        void SetValue(ELEMENT element, DvIdentifier dataValue)
        {
            SetIdentifierValue(element, dataValue);
        }

        void SetValue(ELEMENT element, DvMultimedia dataValue)
        {
            SetMultimediaValue(element, dataValue);
        }

        void SetValue(ELEMENT element, DvParsable dataValue)
        {
            SetParsableValue(element, dataValue);
        }

        void SetValue(ELEMENT element, DvUri dataValue)
        {
            SetUriValue(element, dataValue);
        }

        void SetValue(ELEMENT element, DvEhrUri dataValue)
        {
            SetEhrUriValue(element, dataValue);
        }

        /// <summary>
        /// Hold the method, value and element of the latest dispatch from
        /// SetIntervalValue&lt;T&gt;. They are compared before each new dispatch and are assigned
        /// only there.
        /// </summary>
        private MethodInfo lastSetIntervalMethod;
        private DataValue lastIntervalValue;
        private ELEMENT lastIntervalElement;
        /// <summary>
        /// Hold the same three items for SetValue(ELEMENT, DataValue), checked and assigned only in
        /// that method.
        /// </summary>
        private MethodInfo lastMethod;
        private DataValue lastDataValue;
        private ELEMENT lastElement;
    }
}
