/*
 * Copies values from TalroTor.OpenEhrV1 data-type objects into the matching EhrClasses.openEHR
 * objects, most often by writing a text form through the target's SetFromString. The public
 * SetDataValue finds, by reflection, a private SetDataValue overload whose parameter types exactly
 * match the runtime types of both arguments, and that overload forwards to a typed Set...Value
 * method. Amount setters call SetDvAmount, which calls SetDvQuantified, which calls SetDvOrdered;
 * together they copy accuracy, magnitude status, normal and other reference ranges and normal
 * status. SetDvOrdered calls back into SetDataValue for normal-range bounds, so the three
 * last-call fields are shared state that every dispatch reads and writes. Intervals are rendered
 * by ToIntervalString into a tagged string that the target parses.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.DataTypes.Uri;
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;

#endregion

namespace TalroTor.EhrBank.VirtualEhrApi
{
    internal partial class DataValueSetter
    {
    	/// <summary>
    	/// Overload, data value and target of the most recent reflective dispatch in SetDataValue.
    	/// These fields are never cleared, so any dispatch that repeats all three of the previous
    	/// one on this instance, nested or not, is rejected as a loop.
    	/// </summary>
    	private MethodInfo lastMethod = null;
    	private TalroTor.OpenEhrV1.DataTypes.Basic.DataValue lastDataValue = null;
		private EhrClasses.openEHR.Data_types.DATA_VALUE lastEhrClassesValue = null;
    	
    	#region Public methods of DataValueSetter
    	
		/// <summary>
		/// Copies the four identifier fields one by one, replacing whatever the target held for
		/// each.
		/// </summary>
		public void  SetIdentifierValue(EhrClasses.openEHR.Data_types.DV_IDENTIFIER ehrClassesDataValue, TalroTor.OpenEhrV1.DataTypes.Basic.DvIdentifier dataValue)
		{
			Check.Require(ehrClassesDataValue != null, "ehrClassesDataValue must not be null.");
			Check.Require(dataValue != null, "dataValue must not be null.");

			ehrClassesDataValue.Assigner = dataValue.Assigner;
			ehrClassesDataValue.Id = dataValue.Id;
			ehrClassesDataValue.Issuer = dataValue.Issuer;
			ehrClassesDataValue.Type = dataValue.Type;
		}
		
        /// <summary>
        /// Sets the DV_BOOLEAN value.
        /// </summary>
        /// <param name="ehrClassesDataValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void  SetBooleanValue(EhrClasses.openEHR.Data_types.DV_BOOLEAN ehrClassesDataValue, DvBoolean dataValue)
        {
            Check.Require(ehrClassesDataValue != null, "ehrClassesDataValue must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            // Boolean.ToString gives "True" or "False"; lowering it with the invariant culture
            // yields "true" or "false" on any machine locale, and that is the text handed to
            // SetFromString.
            ehrClassesDataValue.SetFromString(dataValue.Value.ToString().ToLower(CultureInfo.InvariantCulture));
        }
        
        /// <summary>
        /// Sets the DvDateTime value.
        /// </summary>
        /// <param name="ehrClassesValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void  SetDateTimeValue(EhrClasses.openEHR.Data_types.DV_DATE_TIME ehrClassesValue, DvDateTime dataValue)
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            // The value text is parsed into the target first; the ordered and quantified
            // attributes (ranges, normal status, magnitude status) are copied onto it afterwards.
            ehrClassesValue.SetFromString(dataValue.Value);
            // DvDuration only fixes the generic accuracy type; the helper copies no accuracy for
            // dates and times.
            SetDvAbsoluteQuantity<DvDateTime, DvDuration>(ehrClassesValue, dataValue);
        }
        
        /// <summary>
        /// Sets the DvDate value.
        /// </summary>
        /// <param name="ehrClassesValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void  SetDateValue(EhrClasses.openEHR.Data_types.DV_DATE_TIME ehrClassesValue, DvDate dataValue)
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            // Dates, times and date-times all land in a DV_DATE_TIME target; only the source type
            // differs, and each is written through its own text form.
            ehrClassesValue.SetFromString(dataValue.Value);
            SetDvAbsoluteQuantity<DvDate, DvDuration>(ehrClassesValue, dataValue);
        }
        
        /// <summary>
        /// Sets the DvTime value.
        /// </summary>
        /// <param name="ehrClassesValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void  SetTimeValue(EhrClasses.openEHR.Data_types.DV_DATE_TIME ehrClassesValue, DvTime dataValue)
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            ehrClassesValue.SetFromString(dataValue.Value);
            SetDvAbsoluteQuantity<DvTime, DvDuration>(ehrClassesValue, dataValue);
        }
        
        /// <summary>
        /// Sets the DvDuration value.
        /// </summary>
        /// <param name="ehrClassesValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void  SetDurationValue(EhrClasses.openEHR.Data_types.DV_DURATION ehrClassesValue, DvDuration dataValue)
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            ehrClassesValue.SetFromString(dataValue.Value);
            // Unlike the date and time setters, this goes through SetDvAmount, so a duration's
            // accuracy and percent flag are copied as well.
            SetDvAmount(ehrClassesValue, dataValue);
        }
        
        /// <summary>
        /// Sets the DvDateTime interval value.
        /// </summary>
        /// <param name="ehrClassesDataValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void  SetDateTimeIntervalValue(EhrClasses.openEHR.Data_types.DV_INTERVAL<EhrClasses.openEHR.Data_types.DV_DATE_TIME> ehrClassesDataValue, DvInterval<DvDateTime> dataValue)
        {
        	Check.Require(dataValue != null, "dataValue must not be null.");
        	
        	// The target's constraint must accept date-time values before anything is written;
        	// otherwise an ApplicationException is thrown and the target is left untouched.
        	if (!ehrClassesDataValue.isAllowedDataType(EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT.ConstraintType.DATE_TIME))
			{
					throw new ApplicationException ("data time is not allowed in this Interval");
			}
			
			// The interval becomes one tagged string, e.g.
			// "lower{…}upper{…}includes_lower{true}includes_upper{false}", which the target parses
			// in a single call.
			string intervalString = ToIntervalString<DvDateTime>(dataValue);

			ehrClassesDataValue.SetFromString(intervalString);
        }
            
        /// <summary>
        /// Fills the charset and language shared by multimedia and parsable targets. A CODE_PHRASE
        /// is created only when the target lacks one; otherwise the existing object is updated in
        /// place. A null source field leaves the target's value as it was.
        /// </summary>
        private void SetEncapsulatedValue(EhrClasses.openEHR.Data_types.DV_ENCAPSULATED ehrClassesValue, DvEncapsulated dataValue)
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");
        	
        	if (dataValue.Charset != null)
        	{
				if (ehrClassesValue.CharSet == null)
				{
					ehrClassesValue.CharSet = new EhrClasses.openEHR.Data_types.CODE_PHRASE();
				}
				SetCodePhrase(ehrClassesValue.CharSet, dataValue.Charset);
			}
			
        	if (dataValue.Language != null)
        	{
				if (ehrClassesValue.Language == null)
				{
					ehrClassesValue.Language = new EhrClasses.openEHR.Data_types.CODE_PHRASE();
				}
				SetCodePhrase(ehrClassesValue.Language, dataValue.Language);
			}
		}
        
        /// <summary>
        /// Sets the DvMultimedia value.
        /// </summary>
        /// <param name="ehrClassesValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void  SetMultimediaValue(EhrClasses.openEHR.Data_types.DV_MULTIMEDIA ehrClassesValue, DvMultimedia dataValue)
        {
            Check.Require(dataValue != null, "dataValue must not be null.");
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null.");
            // The terminology id is cast to ObjectId to read its Value. This precondition needs a
            // non-null MediaType and fails before any field is written when the target's
            // constraint rejects the media type.
            Check.Require(ehrClassesValue.IsAllowedMediaType(((TalroTor.OpenEhrV1.Support.Identification.ObjectId) dataValue.MediaType.TerminologyId).Value, dataValue.MediaType.CodeString), "the openEhrV1 multimedia media type must be allowed by the ehrClasses multimedia data constraints.");
            
            // The shared encapsulated fields (charset, language) are written before the
            // multimedia-specific ones.
            SetEncapsulatedValue(ehrClassesValue, dataValue);
            
			ehrClassesValue.AlternateText = dataValue.AlternateText;
			
            if (dataValue.Uri != null)
            {
                // A fresh DV_URI replaces the target's URI; a null source Uri leaves the existing
                // one in place.
                ehrClassesValue.URI = new EhrClasses.openEHR.Data_types.DV_URI(dataValue.Uri.Value);
            }
            if (dataValue.Data != null)
            {
                ehrClassesValue.Data = dataValue.Data;
            }
            // The media type is built from code and terminology when absent, or else updated in
            // place via SetCodePhrase.
            if (ehrClassesValue.MediaType == null)
            {
                ehrClassesValue.MediaType = new EhrClasses.openEHR.Data_types.CODE_PHRASE(dataValue.MediaType.CodeString, ((TalroTor.OpenEhrV1.Support.Identification.ObjectId)dataValue.MediaType.TerminologyId).Value);
            }
            else
            {
				SetCodePhrase(ehrClassesValue.MediaType, dataValue.MediaType);
            }
            if (dataValue.CompressionAlgorithm != null)
            {
                if (ehrClassesValue.CompressionAlgorithm == null)
                {
                    ehrClassesValue.CompressionAlgorithm = new EhrClasses.openEHR.Data_types.CODE_PHRASE();
                }
                SetCodePhrase(ehrClassesValue.CompressionAlgorithm, dataValue.CompressionAlgorithm);
            }
            // IntegrityCheck is assigned unconditionally, so a null source value replaces the
            // target's. The algorithm, when present, always gets a new CODE_PHRASE, unlike the
            // compression algorithm, which reuses an existing one.
            ehrClassesValue.IntegrityCheck = dataValue.IntegrityCheck;
            if (dataValue.IntegrityCheckAlgorithm != null)
            {
                ehrClassesValue.IntegrityCheckAlgorithm = new EhrClasses.openEHR.Data_types.CODE_PHRASE();
                SetCodePhrase(ehrClassesValue.IntegrityCheckAlgorithm, dataValue.IntegrityCheckAlgorithm);
            }
        }
            
        /// <summary>
        /// Sets the DvParsable value.
        /// </summary>
        /// <param name="ehrClassesValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void  SetParsableValue(EhrClasses.openEHR.Data_types.DV_PARSABLE ehrClassesValue, DvParsable dataValue)
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");
      		// Value and formalism are validated together against the target's constraint before
      		// any field is written.
      		Check.Require(ehrClassesValue.IsAllowedValue(dataValue.Value, dataValue.Formalism), "DvParsable data value and formalism must be allowed by the parsable constraint.");

			SetEncapsulatedValue(ehrClassesValue, dataValue);
			
			ehrClassesValue.Value = dataValue.Value;
			ehrClassesValue.Formalism = dataValue.Formalism;
        }
        
        /// <summary>
        /// Sets the DvUri value.
        /// </summary>
        /// <param name="ehrClassesValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void SetUriValue(EhrClasses.openEHR.Data_types.DV_URI ehrClassesValue, DvUri dataValue)
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            ehrClassesValue.SetFromString(dataValue.Value);
        }
        
        /// <summary>
        /// Sets the EHR URI value.
        /// </summary>
        /// <param name="ehrClassesValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void  SetEhrUriValue(EhrClasses.openEHR.Data_types.DV_EHR_URI ehrClassesValue, DvEhrUri dataValue)
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            ehrClassesValue.SetFromString(dataValue.Value);
        }
        
        /// <summary>
        /// Returns a DvEhrUri when the string also passes IsValidEhrUri; otherwise it returns the
        /// plain DvUri built first. In the first case the DvUri object is discarded. The input must
        /// be non-empty and a valid URI.
        /// </summary>
        internal static DvUri ToUri(string uriValue)
        {
        	Check.Require(string.IsNullOrEmpty(uriValue) == false, "uriValue must not be null or empty.");
        	Check.Require(DvUri.IsValidUri(uriValue), "uriValue must be valid: " + uriValue);
        	
        	DvUri dataValue = new DvUri(uriValue);
        	if (DvEhrUri.IsValidEhrUri(uriValue))
        	{
        		dataValue = new DvEhrUri(uriValue);
        	}
        	return dataValue;
        }
        
        /// <summary>
        /// Sets the DvQuantity value.
        /// </summary>
        /// <param name="ehrClassesValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void SetQuantityValue(EhrClasses.openEHR.Data_types.DV_QUANTITY ehrClassesValue, DvQuantity dataValue)
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");
			
			// The amount attributes are copied first. The value is then written as magnitude and
			// units, e.g. magnitude 2.5 with units "mg" gives "2.5 mg", leaving out the magnitude
			// status, which SetDvQuantified sets separately.
			SetDvAmount(ehrClassesValue, dataValue);
            string quantityString = GetQuantityStringWithoutMagnitudeStatus(dataValue);
            ehrClassesValue.SetFromString(quantityString);

			// Precision is copied only when it is 0 or more; -1 or lower means unset, and the
			// target's precision stays as it was.
			if (dataValue.Precision > -1) 
			{
				ehrClassesValue.Precision = dataValue.Precision;
			}
        }
        
        /// <summary>
        /// Sets the DvCount value.
        /// </summary>
        /// <param name="ehrClassesValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void  SetCountValue(EhrClasses.openEHR.Data_types.DV_COUNT ehrClassesValue, DvCount dataValue)
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");
			
			SetDvAmount(ehrClassesValue, dataValue);
			// The count's own text form is what the target parses.
			string countString = dataValue.ToString();
            ehrClassesValue.SetFromString(countString);
        }
        
        /// <summary>
        /// Sets the DvProportion value.
        /// </summary>
        /// <param name="ehrClassesValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void  SetProportionValue(EhrClasses.openEHR.Data_types.DV_PROPORTION ehrClassesValue, DvProportion dataValue)
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");
			
			SetDvAmount(ehrClassesValue, dataValue);
			string proportionString = dataValue.ToString();
            ehrClassesValue.SetFromString(proportionString);
            // The kind is reassigned only when the target's kind differs, and it is mapped by
            // GetEhrClassesType.
            if (SameProportionKind(ehrClassesValue.Type, dataValue.Type) == false)
            {
                ehrClassesValue.Type = GetEhrClassesType(dataValue.Type);
            }

			// As with quantities, a precision below zero leaves the target's precision unchanged.
			if (dataValue.Precision > -1) 
			{
				ehrClassesValue.Precision = dataValue.Precision;
			}
        }
        
        /// <summary>
        /// Pairs each of the five kinds with its counterpart; any other combination, including an
        /// unmatched enum value on either side, yields false.
        /// </summary>
        private bool SameProportionKind(EhrClasses.openEHR.Data_types.ProportionKind ehrClassesType, ProportionKind openEhrType)
		{
			if (ehrClassesType == EhrClasses.openEHR.Data_types.ProportionKind.UNITARY && openEhrType == ProportionKind.Unitary) { return true; }
			if (ehrClassesType == EhrClasses.openEHR.Data_types.ProportionKind.RATIO && openEhrType == ProportionKind.Ratio) { return true; }
			if (ehrClassesType == EhrClasses.openEHR.Data_types.ProportionKind.FRACTION && openEhrType == ProportionKind.Fraction) { return true; }
			if (ehrClassesType == EhrClasses.openEHR.Data_types.ProportionKind.RATE && openEhrType == ProportionKind.Rate) { return true; }
			if (ehrClassesType == EhrClasses.openEHR.Data_types.ProportionKind.PERCENT && openEhrType == ProportionKind.Percent) { return true; }
			return false;
		}
		
		/// <summary>
		/// Maps each of the five kinds one to one. Any other value, such as an integer cast to the
		/// enum that names no member, throws an ApplicationException.
		/// </summary>
		private EhrClasses.openEHR.Data_types.ProportionKind GetEhrClassesType(TalroTor.OpenEhrV1.DataTypes.Quantity.ProportionKind type)
        {
        	switch (type)
        	{
				case TalroTor.OpenEhrV1.DataTypes.Quantity.ProportionKind.Percent:
				    return EhrClasses.openEHR.Data_types.ProportionKind.PERCENT;
				case TalroTor.OpenEhrV1.DataTypes.Quantity.ProportionKind.Rate:
				    return EhrClasses.openEHR.Data_types.ProportionKind.RATE;
				case TalroTor.OpenEhrV1.DataTypes.Quantity.ProportionKind.Fraction:
				    return EhrClasses.openEHR.Data_types.ProportionKind.FRACTION;
				case TalroTor.OpenEhrV1.DataTypes.Quantity.ProportionKind.Unitary:
				    return EhrClasses.openEHR.Data_types.ProportionKind.UNITARY;
				case TalroTor.OpenEhrV1.DataTypes.Quantity.ProportionKind.Ratio:
				    return EhrClasses.openEHR.Data_types.ProportionKind.RATIO;
				default:
					throw new ApplicationException("Invalid proportion kind type: " + type.ToString());
			}
        }
        
        /// <summary>
        /// Sets the DvOrdinal value.
        /// </summary>
        /// <param name="ehrClassesValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void  SetOrdinalValue(EhrClasses.openEHR.Data_types.DV_ORDINAL ehrClassesValue, DvOrdinal dataValue)
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");

			// Ordinals go through SetDvOrdered rather than SetDvAmount, so only ranges and normal
			// status are copied and no accuracy or magnitude status.
			SetDvOrdered(ehrClassesValue, dataValue);
            
            string ordinalString = dataValue.ToString();
            ehrClassesValue.SetFromString(ordinalString);
        }
		
		/// <summary>
		/// Sets the interval value.
		/// </summary>
		/// <param name="ehrClassesValue">Value with state.</param>
		/// <param name="dataValue">The value.</param>
        public void  SetIntervalValue<T, U>(EhrClasses.openEHR.Data_types.DV_INTERVAL<U> ehrClassesValue, DvInterval<T> dataValue)
		where T : DvOrdered<T>
		where U : EhrClasses.openEHR.Data_types.DV_ORDERED, new()
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");
            
			string intervalString = ToIntervalString(dataValue);

			ehrClassesValue.SetFromString(intervalString);
        }
        
        /// <summary>
        /// Builds the tagged interval text. A bound is written only when its side is bounded and
        /// the bound is non-null. The string starts as null, and C# concatenation treats null as
        /// empty. Example: lower 1 mg included, upper 5 mg excluded gives "lower{1 mg}upper{5
        /// mg}includes_lower{true}includes_upper{false}".
        /// </summary>
        internal static string ToIntervalString<T>(DvInterval<T> openEhrDvInterval)
        where T : DvOrdered<T>
        {
        	// An interval unbounded at both ends is refused; at least one side must be bounded.
        	Check.Require( ! (openEhrDvInterval.LowerUnbounded == true && openEhrDvInterval.UpperUnbounded == true));
        	
        	string intervalString = null;
			if (openEhrDvInterval.LowerUnbounded == false)
			{
				T lower = openEhrDvInterval.Lower;
				if (lower != null)
				{
					// This is an exact type test, so only DvQuantity itself uses the units form
					// without magnitude status. Every other type, including any subclass, uses its
					// ToString.
					if (lower.GetType() == typeof(DvQuantity))
					{
						intervalString = "lower{" + GetQuantityStringWithoutMagnitudeStatus(lower as DvQuantity) + "}";
					}
					else
					{
						intervalString = "lower{" + lower.ToString() + "}";
					}
				}
			}
			if (openEhrDvInterval.UpperUnbounded == false)
			{
				T upper = openEhrDvInterval.Upper;
				if (upper != null)
				{
					if (upper.GetType() == typeof(DvQuantity))
					{
						intervalString += "upper{" + GetQuantityStringWithoutMagnitudeStatus(upper as DvQuantity) + "}";
					}
					else
					{
						intervalString += "upper{" + upper.ToString() + "}";
					}
				}
			}
			// The inclusion flags are always appended, even for an unbounded side, as lowercase
			// "true" or "false".
			intervalString += "includes_lower{" + openEhrDvInterval.LowerIncluded.ToString().ToLower() + "}includes_upper{" + openEhrDvInterval.UpperIncluded.ToString().ToLower() + "}";
			
			return intervalString;
        }

        /// <summary>
        /// The "R" round-trip format gives a text that parses back to the same double, and the
        /// invariant culture keeps "." as the decimal separator. Example: 0.1 with units "kg" gives
        /// "0.1 kg".
        /// </summary>
        private static string GetQuantityStringWithoutMagnitudeStatus(DvQuantity quantity)
        {
        	return quantity.Magnitude.ToString("R", CultureInfo.InvariantCulture) + " " + quantity.Units;
        }
        
        /// <summary>
        /// Copies the DvOrdered parts: the normal range, the other reference ranges and the normal
        /// status. Each new bound object takes the parent's DataConstraint before it is filled, so
        /// it is validated against the same constraint as its parent.
        /// </summary>
        private void SetDvOrdered<T, U>(T ehrClassesValue, U dataValue)
        where T : EhrClasses.openEHR.Data_types.DV_ORDERED, new()
        where U : DvOrdered<U>
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            DvInterval<U> dataValueNormalRange = dataValue.NormalRange;
            if (dataValueNormalRange != null)
            {
            	// Both normal-range bound objects are always created. A missing source bound
            	// leaves an empty T in the interval, whereas other reference ranges below pass
            	// default(T) for a missing bound.
            	T ehrClassesNormalRangeLower = new T();
            	if (dataValueNormalRange.Lower != null)
            	{
            		ehrClassesNormalRangeLower.DataConstraint = ehrClassesValue.DataConstraint;
		            // Goes back through the reflective SetDataValue, so the bound gets its full
		            // type-specific setter. The bound differs from the parent value, so the loop
		            // guard does not trip, though the last-call fields now hold this bound.
		            SetDataValue(ehrClassesNormalRangeLower, dataValueNormalRange.Lower);
            	}
            	T ehrClassesNormalRangeUpper = new T();
            	if (dataValueNormalRange.Upper != null)
            	{
            		ehrClassesNormalRangeUpper.DataConstraint = ehrClassesValue.DataConstraint;
		            SetDataValue(ehrClassesNormalRangeUpper, dataValueNormalRange.Upper);
            	}
				// The DV_INTERVAL constructor takes the upper bound and its flags first, then the
				// lower bound and its flags.
				EhrClasses.openEHR.Data_types.DV_INTERVAL<T> range = new EhrClasses.openEHR.Data_types.DV_INTERVAL<T>(ehrClassesNormalRangeUpper, dataValueNormalRange.UpperIncluded, dataValueNormalRange.UpperUnbounded, ehrClassesNormalRangeLower, dataValueNormalRange.LowerIncluded, dataValueNormalRange.LowerUnbounded);
				// The reference range is typed by the parent's constraint type, and the new range
				// replaces any normal range the target had.
				EhrClasses.openEHR.Data_types.ReferenceRange ehrClassesNormalRange = new EhrClasses.openEHR.Data_types.ReferenceRange(ehrClassesValue.DataConstraint.DataConstraintType);
				ehrClassesNormalRange.SetRange(range);
				ehrClassesValue.NormalRange = ehrClassesNormalRange;
            }
            // Other ranges are appended to the target's existing ReferenceRanges. Their bounds are
            // set only from their text forms through SetFromString, not by the typed setters, so
            // nested ranges and accuracy on a bound are not carried over.
            TalroTor.OpenEhrV1.Support.Assumed.List<ReferenceRange<U>> dataValueOtherRanges = dataValue.OtherReferenceRanges;
            if (dataValueOtherRanges != null && dataValueOtherRanges.Count > 0)
            {
            	foreach (ReferenceRange<U> dataValueOtherRange in dataValueOtherRanges)
            	{
            		DvInterval<U> range = dataValueOtherRange.Range;
            		T ehrClassesOtherRangeLower = default(T);
            		if (range.Lower != null)
            		{
            			ehrClassesOtherRangeLower = new T();
		            	ehrClassesOtherRangeLower.DataConstraint = ehrClassesValue.DataConstraint;
            			ehrClassesOtherRangeLower.SetFromString(range.Lower.ToString());
            		}
            		T ehrClassesOtherRangeUpper = default(T);
            		if (range.Upper != null)
            		{
            			ehrClassesOtherRangeUpper = new T();
		            	ehrClassesOtherRangeUpper.DataConstraint = ehrClassesValue.DataConstraint;
            			ehrClassesOtherRangeUpper.SetFromString(range.Upper.ToString());
            		}
					EhrClasses.openEHR.Data_types.DV_INTERVAL<T> ehrClassesRange = new EhrClasses.openEHR.Data_types.DV_INTERVAL<T>(ehrClassesOtherRangeUpper, range.UpperIncluded, range.UpperUnbounded, ehrClassesOtherRangeLower, range.LowerIncluded, range.LowerUnbounded);
					EhrClasses.openEHR.Data_types.ReferenceRange ehrClassesOtherRange = new EhrClasses.openEHR.Data_types.ReferenceRange(ehrClassesValue.DataConstraint.DataConstraintType);
					ehrClassesOtherRange.SetRange(ehrClassesRange);
					// The meaning is carried over through its text form, parsed by the target's
					// meaning object.
					ehrClassesOtherRange.Meaning.SetFromString(dataValueOtherRange.Meaning.ToString());
					ehrClassesValue.ReferenceRanges.Add(ehrClassesOtherRange);
            	}
            }
            // The normal status is created when absent; otherwise its code and terminology id are
            // updated in place, and the terminology id object is created if it is missing.
            CodePhrase dataValueNormalStatus = dataValue.NormalStatus;
            if (dataValueNormalStatus != null)
            {
            	if (ehrClassesValue.NormalStatus == null)
            	{
            		ehrClassesValue.NormalStatus = new EhrClasses.openEHR.Data_types.CODE_PHRASE(dataValueNormalStatus.CodeString, ((TalroTor.OpenEhrV1.Support.Identification.ObjectId) dataValueNormalStatus.TerminologyId).Value);
            	}
            	else
            	{
            		ehrClassesValue.NormalStatus.CodeString = dataValueNormalStatus.CodeString;
            		if (ehrClassesValue.NormalStatus.TerminologyID == null)
            		{
            			ehrClassesValue.NormalStatus.TerminologyID = new EhrClasses.openEHR.Common.Generic.TERMINOLOGY_ID(((TalroTor.OpenEhrV1.Support.Identification.ObjectId) dataValueNormalStatus.TerminologyId).Value);
            		}
            		else
            		{
            			ehrClassesValue.NormalStatus.TerminologyID.Value = ((TalroTor.OpenEhrV1.Support.Identification.ObjectId) dataValueNormalStatus.TerminologyId).Value;
            		}
            	}
            }
        }
        
        /// <summary>
        /// The ordered attributes are copied first. Magnitude status is copied only when non-empty,
        /// so a null or empty source leaves the target's status as it was.
        /// </summary>
        private void SetDvQuantified<T, U>(T ehrClassesValue, U dataValue)
        where T  : EhrClasses.openEHR.Data_types.DV_QUANTIFIED, new()
        where U : DvQuantified<U>
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetDvOrdered<T, U>(ehrClassesValue, dataValue);
            
            if (string.IsNullOrEmpty(dataValue.MagnitudeStatus) == false)
            {
				ehrClassesValue.MagnitudeStatus = dataValue.MagnitudeStatus;
			}
        }
        
        /// <summary>
        /// A date, time or date-time: its ordering and magnitude status. Its accuracy, a U (a
        /// duration), has no place in the EhrClasses value, whose accuracy is a number.
        /// </summary>
        private void SetDvAbsoluteQuantity<T, U>(EhrClasses.openEHR.Data_types.DV_DATE_TIME ehrClassesValue, T dataValue)
        where T : DvQuantified<T>
        where U : DvAmount<U>
        {
            SetDvQuantified<EhrClasses.openEHR.Data_types.DV_DATE_TIME, T>(ehrClassesValue, dataValue);
        }

        /// <summary>
        /// Accuracy and its percent flag are copied only when accuracy is above -1. For example -1
        /// (unset) leaves both untouched, while 0.5 copies 0.5 and the flag.
        /// </summary>
        private void SetDvAmount<T, U>(T ehrClassesValue, U dataValue)
        where T  : EhrClasses.openEHR.Data_types.DV_QUANTIFIED, new()
        where U : DvAmount<U>
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            SetDvQuantified<T, U>(ehrClassesValue, dataValue);

			if (dataValue.Accuracy > -1f)
			{
				ehrClassesValue.Accuracy = dataValue.Accuracy;
				ehrClassesValue.AccuracyIsPercent = dataValue.AccuracyIsPercent;
			}
        }
        
        #endregion
        
        #region source of Factory method
        
        public void  SetDataValue(EhrClasses.openEHR.Data_types.DATA_VALUE ehrClassesValue, TalroTor.OpenEhrV1.DataTypes.Basic.DataValue dataValue)
        {
			Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null");
			Check.Require(dataValue != null, "dataValue must not be null");
        	
			// This string is both the method name looked up by reflection and the start of the
			// error text.
			string exceptionMessage = "SetDataValue";
            try
            {
            	// NonPublic with Instance excludes this public method itself, and ExactBinding
            	// requires the runtime types to match the parameter types exactly. For example a
            	// DV_QUANTITY target with a DvQuantity value selects SetDataValue(DV_QUANTITY,
            	// DvQuantity), while a DvCodedText value with a DV_TEXT target matches no
            	// overload.
            	MethodInfo method = this.GetType().GetMethod(exceptionMessage, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.ExactBinding, Type.DefaultBinder, new Type[] { ehrClassesValue.GetType(), dataValue.GetType() }, new ParameterModifier[] {});
            	if (method != null)
            	{
            		// A call identical in method, value and target to the previous dispatch is
            		// treated as endless recursion, and an ApplicationException is thrown instead
            		// of invoking.
            		if (method != lastMethod || dataValue != lastDataValue || ehrClassesValue != lastEhrClassesValue)
            		{
	            		lastMethod = method;
	            		lastDataValue = dataValue;
	            		lastEhrClassesValue = ehrClassesValue;
		            	// MethodInfo.Invoke wraps any exception thrown inside the overload in a
		            	// TargetInvocationException, which is handled below. The loop and
		            	// not-implemented exceptions thrown directly in this block are not caught
		            	// and propagate as they are.
		            	method.Invoke(this, new Object[] { ehrClassesValue, dataValue });
            		}
            		else
            		{
            			exceptionMessage = "The method '" + exceptionMessage + "' with parameter type '" + dataValue.GetType().ToString() + "' is looping and is terminated.";
	            		throw new ApplicationException(exceptionMessage);
            		}
            	}
            	else
            	{
            		exceptionMessage = "The method '" + exceptionMessage + "' with parameter type '" + dataValue.GetType().ToString() + "' is not implemented.";
            		throw new ApplicationException(exceptionMessage);
            	}
            }
            catch (TargetInvocationException exception)
            {
            	if (exception.InnerException != null)
            	{
            		// A nested SetDataValue rethrows an ApplicationException carrying its inner
            		// exception's message. When the message matches, that wrapper layer is
            		// skipped, so repeated recursion does not stack identical wrappers.
            		if (exception.InnerException is ApplicationException && exception.InnerException.InnerException != null && exception.InnerException.Message == exception.InnerException.InnerException.Message)
            		{
            			throw new ApplicationException(exception.InnerException.Message, exception.InnerException.InnerException);
            		}
            		throw new ApplicationException(exception.InnerException.Message, exception.InnerException);
            	}
            	throw new ApplicationException(exception.Message, exception);
            }
        }
        
        /// <summary>
        /// The private overloads are reached only through the reflective lookup above, each
        /// forwarding to its typed setter. Supporting a new pair of types needs a private overload
        /// whose parameter types are exactly those runtime types.
        /// </summary>
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_DATE_TIME ehrClassesValue, DvDateTime dataValue)
        {
        	SetDateTimeValue(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_DATE_TIME ehrClassesValue, DvDate dataValue)
        {
        	SetDateValue(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_DATE_TIME ehrClassesValue, DvTime dataValue)
        {
        	SetTimeValue(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_DURATION ehrClassesValue, DvDuration dataValue)
        {
        	SetDurationValue(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_COUNT ehrClassesValue, DvCount dataValue)
        {
        	SetCountValue(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_QUANTITY ehrClassesValue, DvQuantity dataValue)
        {
        	SetQuantityValue(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_PROPORTION ehrClassesValue, DvProportion dataValue)
        {
        	SetProportionValue(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_ORDINAL ehrClassesValue, DvOrdinal dataValue)
        {
        	SetOrdinalValue(ehrClassesValue, dataValue);
        }
        
        /// <summary>
        /// Interval overloads match on the closed generic types, e.g.
        /// DV_INTERVAL&lt;DV_QUANTITY&gt; with DvInterval&lt;DvQuantity&gt;. Date, time and
        /// date-time intervals all use a DV_DATE_TIME interval target and are told apart by the
        /// source's type argument.
        /// </summary>
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_INTERVAL<EhrClasses.openEHR.Data_types.DV_QUANTITY> ehrClassesValue, DvInterval<DvQuantity> dataValue)
        {
        	SetIntervalValue<DvQuantity, EhrClasses.openEHR.Data_types.DV_QUANTITY>(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_INTERVAL<EhrClasses.openEHR.Data_types.DV_COUNT> ehrClassesValue, DvInterval<DvCount> dataValue)
        {
        	SetIntervalValue<DvCount, EhrClasses.openEHR.Data_types.DV_COUNT>(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_INTERVAL<EhrClasses.openEHR.Data_types.DV_PROPORTION> ehrClassesValue, DvInterval<DvProportion> dataValue)
        {
        	SetIntervalValue<DvProportion, EhrClasses.openEHR.Data_types.DV_PROPORTION>(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_INTERVAL<EhrClasses.openEHR.Data_types.DV_ORDINAL> ehrClassesValue, DvInterval<DvOrdinal> dataValue)
        {
        	SetIntervalValue<DvOrdinal, EhrClasses.openEHR.Data_types.DV_ORDINAL>(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_INTERVAL<EhrClasses.openEHR.Data_types.DV_DURATION> ehrClassesValue, DvInterval<DvDuration> dataValue)
        {
        	SetIntervalValue<DvDuration, EhrClasses.openEHR.Data_types.DV_DURATION>(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_INTERVAL<EhrClasses.openEHR.Data_types.DV_DATE_TIME> ehrClassesValue, DvInterval<DvDateTime> dataValue)
        {
        	SetIntervalValue<DvDateTime, EhrClasses.openEHR.Data_types.DV_DATE_TIME>(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_INTERVAL<EhrClasses.openEHR.Data_types.DV_DATE_TIME> ehrClassesValue, DvInterval<DvDate> dataValue)
        {
        	SetIntervalValue<DvDate, EhrClasses.openEHR.Data_types.DV_DATE_TIME>(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_INTERVAL<EhrClasses.openEHR.Data_types.DV_DATE_TIME> ehrClassesValue, DvInterval<DvTime> dataValue)
        {
        	SetIntervalValue<DvTime, EhrClasses.openEHR.Data_types.DV_DATE_TIME>(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_MULTIMEDIA ehrClassesValue, DvMultimedia dataValue)
        {
        	SetMultimediaValue(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_PARSABLE ehrClassesValue, DvParsable dataValue)
        {
        	SetParsableValue(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_TEXT ehrClassesValue, DvText dataValue)
        {
        	SetTextValue(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_CODED_TEXT ehrClassesValue, DvCodedText dataValue)
        {
        	SetCodedValue(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_URI ehrClassesValue, DvUri dataValue)
        {
        	SetUriValue(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_EHR_URI ehrClassesValue, DvEhrUri dataValue)
        {
        	SetEhrUriValue(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_BOOLEAN ehrClassesValue, DvBoolean dataValue)
        {
        	SetBooleanValue(ehrClassesValue, dataValue);
        }
        
        private void SetDataValue(EhrClasses.openEHR.Data_types.DV_IDENTIFIER ehrClassesValue, DvIdentifier dataValue)
		{
			SetIdentifierValue(ehrClassesValue, dataValue);
		}
		
        #endregion
        
        #region Methods by consenting of the BeanAdapter implementation
        
        /// <summary>
        /// Sets the CodePhrase value.
        /// </summary>
        /// <param name="ehrClassesDataValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void SetCodePhrase(EhrClasses.openEHR.Data_types.CODE_PHRASE ehrClassesDataValue, CodePhrase dataValue)
        {
            // The code string is overwritten. The terminology id object is reused when present and
            // created only when the target has none.
            Check.Require(ehrClassesDataValue != null, "ehrClassesDataValue must not be null.");
            Check.Require(dataValue != null, "dataValue must not be null.");
			
			ehrClassesDataValue.CodeString = dataValue.CodeString;
			if (ehrClassesDataValue.TerminologyID == null)
			{
				ehrClassesDataValue.TerminologyID = new EhrClasses.openEHR.Common.Generic.TERMINOLOGY_ID((dataValue.TerminologyId).Value);
			}
			else
			{
				ehrClassesDataValue.TerminologyID.Value = (dataValue.TerminologyId).Value;
			}
        }
        
        /// <summary>
        /// Copies the attributes common to plain and coded text. The hyperlink is copied only when
        /// non-null, formatting always, and each mapping is appended to the target's mappings with
        /// its purpose converted through SetCodedValue. Language and encoding are replaced by new
        /// CODE_PHRASE objects when given.
        /// </summary>
        private void SetTextBaseValue(EhrClasses.openEHR.Data_types.DV_TEXT ehrClassesValue, DvText dataValue)
        {
			if (dataValue.Hyperlink != null)
			{
				ehrClassesValue.Hyperlink = dataValue.Hyperlink.Value;
			}
			ehrClassesValue.Formatting = dataValue.Formatting;
			if (dataValue.Mappings != null)
			{
				foreach (TermMapping mapping in dataValue.Mappings)
				{
					EhrClasses.openEHR.Data_types.CODE_PHRASE mappingTarget = new EhrClasses.openEHR.Data_types.CODE_PHRASE();
					SetCodePhrase(mappingTarget, mapping.Target);
					EhrClasses.openEHR.Data_types.TERM_MAPPING termMapping = new EhrClasses.openEHR.Data_types.TERM_MAPPING(mappingTarget, mapping.Match);
					if (mapping.Purpose != null)
					{
						EhrClasses.openEHR.Data_types.DV_CODED_TEXT mappingPurpose = new EhrClasses.openEHR.Data_types.DV_CODED_TEXT();
						SetCodedValue(mappingPurpose, mapping.Purpose);
						termMapping.Purpose = mappingPurpose;
					}
					ehrClassesValue.AddMapping(termMapping);
				}
			}
			if (dataValue.Language != null)
			{
				ehrClassesValue.Language = new EhrClasses.openEHR.Data_types.CODE_PHRASE(dataValue.Language.CodeString, ((TalroTor.OpenEhrV1.Support.Identification.ObjectId) dataValue.Language.TerminologyId).Value);
			}
			if (dataValue.Encoding != null)
			{
				EhrClasses.openEHR.Data_types.CODE_PHRASE charSet = new EhrClasses.openEHR.Data_types.CODE_PHRASE(dataValue.Encoding.CodeString, ((TalroTor.OpenEhrV1.Support.Identification.ObjectId) dataValue.Encoding.TerminologyId).Value);
				ehrClassesValue.Encoding = charSet;
			}
        }
        
        public void  SetTextValue(EhrClasses.openEHR.Data_types.DV_TEXT ehrClassesValue, DvText dataValue)
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");

			SetTextBaseValue(ehrClassesValue, dataValue);
            
			// The base attributes are already written at this point, so a rejected value throws
			// but leaves them on the target.
			if (ehrClassesValue.isAllowedValue(dataValue.Value))
			{
	            ehrClassesValue.SetFromString(dataValue.Value);
			}
			else
			{
				throw new ApplicationException("value is not allowed: " + dataValue.Value);
			}
        }
        
        /// <summary>
        /// Sets the DvCodedText value.
        /// </summary>
        /// <param name="ehrClassesValue">Value with state.</param>
        /// <param name="dataValue">The value.</param>
        public void SetCodedValue(EhrClasses.openEHR.Data_types.DV_CODED_TEXT ehrClassesValue, DvCodedText dataValue)
        {
            Check.Require(ehrClassesValue != null, "ehrClassesValue must not be null or empty.");
            Check.Require(dataValue != null, "dataValue must not be null.");

            // The full coded-text form is the default. For the "local" terminology, or when the
            // text is empty, the defining code's own text form is used instead. Here, unlike
            // SetTextValue, the value is written before the base attributes.
            string stringValue = dataValue.ToString();
            
            if (dataValue.DefiningCode.TerminologyId.Value == "local" || string.IsNullOrEmpty(dataValue.Value))
            {
            	stringValue = dataValue.DefiningCode.ToString();
            }

            if (string.IsNullOrEmpty(stringValue))
            {
                throw new ApplicationException("codedText must not be null or empty.");
            }
            
            ehrClassesValue.SetFromString(stringValue);
            
            SetTextBaseValue(ehrClassesValue, dataValue);
        }

        /// <summary>
        /// A string in the DV_CODED_TEXT text format is parsed by an EhrClasses coded-text object,
        /// and a DvCodedText is built from its text, code string and terminology id. Any other
        /// non-empty string becomes a plain DvText.
        /// </summary>
        internal static DvText ToDvText(string textValue)
        {
        	Check.Require(string.IsNullOrEmpty(textValue) == false, "textValue must not be null or empty.");
        	
        	DvText dataValue = new DvText(textValue);
        	
        	if (EhrClasses.openEHR.Data_types.DV_CODED_TEXT.ValidStringFormat(textValue))
        	{
				EhrClasses.openEHR.Data_types.DV_CODED_TEXT dvCodedText = new EhrClasses.openEHR.Data_types.DV_CODED_TEXT();
				
				dvCodedText.SetFromString(textValue);
				
				dataValue = new DvCodedText(dvCodedText.Text, dvCodedText.DefiningCode.CodeString, dvCodedText.DefiningCode.TerminologyID.Value);
			}
        	
        	return dataValue;
		}
        
        #endregion
    }
}
