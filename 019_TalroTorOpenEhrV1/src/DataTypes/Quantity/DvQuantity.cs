/*
 * Holds a magnitude in a units string, with a display precision and an optional magnitude status.
 * The constructor checks the units and the precision, CompareTo orders quantities only within
 * identical units, and ToString writes the status, the number and the units. Each shorter
 * constructor fills the remaining arguments with null or -1 and chains to the full one.
 */
using System.Globalization;
using DesignByContract;
using TalroTor.OpenEhrV1.Support.Assumed;

namespace TalroTor.OpenEhrV1.DataTypes.Quantity
{
    /// <summary>
    /// A measured quantity: a magnitude in units (UCUM), with the number of decimal places to
    /// show (Precision; -1 means no limit, 0 an integer). Quantities are comparable only when
    /// their units are the same.
    /// </summary>
    public class DvQuantity : DvAmount<DvQuantity>
    {
        private double magnitude;
        private string units;
        private int precision = -1;

        public DvQuantity()
        {
        }

        public DvQuantity(double magnitude, string units)
            : this(magnitude, units, -1, null, null, null)
        {
        }

        public DvQuantity(double magnitude, string units, int precision, DvInterval<DvQuantity> normalRange)
            : this(magnitude, units, precision, normalRange, null, null)
        {
        }

        public DvQuantity(double magnitude, string units, int precision, DvInterval<DvQuantity> normalRange,
            List<ReferenceRange<DvQuantity>> otherReferenceRanges)
            : this(magnitude, units, precision, normalRange, otherReferenceRanges, null)
        {
        }

        public DvQuantity(double magnitude, string units, int precision, DvInterval<DvQuantity> normalRange,
            List<ReferenceRange<DvQuantity>> otherReferenceRanges, string magnitudeStatus)
            : base(normalRange, otherReferenceRanges, magnitudeStatus, -1f, false)
        {
            Check.Require(units != null, "units must not be null");
            // Only -1 or above passes, so a precision of -2 fails here.
            Check.Require(precision >= -1, "precision must be -1 or more");
            this.magnitude = magnitude;
            this.units = units;
            this.precision = precision;
        }

        public double Magnitude
        {
            get { return this.magnitude; }
            set { this.magnitude = value; }
        }

        public string Units
        {
            get { return this.units; }
            set { this.units = value; }
        }

        public int Precision
        {
            get { return this.precision; }
            set { this.precision = value; }
        }

        public override int CompareTo(object obj)
        {
            DvQuantity other = obj as DvQuantity;
            // Units are compared as exact strings with ==, so "mg" and "MG" are not comparable; a
            // null argument also fails.
            Check.Require(other != null && other.units == this.units, "only quantities in the same units are comparable");
            // The order ignores precision and magnitude status, so <5.5 mg and 5.5 mg compare as
            // equal.
            return this.magnitude.CompareTo(other.magnitude);
        }

        /// <summary>
        /// Magnitude status, magnitude and units, e.g. "&lt;5.5 mg".
        /// </summary>
        public override string ToString()
        {
            // A null MagnitudeStatus adds nothing to the string, so 5.5 mg with no status gives
            // "5.5 mg"; precision is not applied to the number.
            return MagnitudeStatus + this.magnitude.ToString(CultureInfo.InvariantCulture) + " " + this.units;
        }
    }
}
