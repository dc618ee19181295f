/*
 * Holds a proportion as a float numerator and denominator with a kind. The constructor checks that
 * the two numbers fit the kind, CompareTo orders proportions of one kind by numerator divided by
 * denominator, and ToString writes them in the form the kind calls for. The shorter constructors
 * chain to the full one with no normal range and no other reference ranges, and the full one
 * passes no magnitude status to the base amount.
 */
using System.Globalization;
using DesignByContract;
using TalroTor.OpenEhrV1.Support.Assumed;

namespace TalroTor.OpenEhrV1.DataTypes.Quantity
{
    /// <summary>
    /// A ratio of two numbers of a given kind. A unitary proportion has denominator 1, a percent
    /// denominator 100, and a fraction whole numbers; the denominator is never 0. Proportions
    /// are ordered by their value, numerator divided by denominator, within one kind.
    /// </summary>
    public class DvProportion : DvAmount<DvProportion>
    {
        private float numerator;
        private float denominator;
        private ProportionKind type;
        /// <summary>
        /// The parameterless constructor leaves this at -1, the same value the shortest constructor
        /// passes on.
        /// </summary>
        private int precision = -1;

        public DvProportion()
        {
        }

        public DvProportion(float numerator, float denominator, ProportionKind type)
            : this(numerator, denominator, type, false, -1, null, null)
        {
        }

        public DvProportion(float numerator, float denominator, ProportionKind type, bool isIntegral, int precision)
            : this(numerator, denominator, type, isIntegral, precision, null, null)
        {
        }

        public DvProportion(float numerator, float denominator, ProportionKind type, bool isIntegral, int precision,
            DvInterval<DvProportion> normalRange, List<ReferenceRange<DvProportion>> otherReferenceRanges)
            : base(normalRange, otherReferenceRanges, null, -1f, false)
        {
            // Rejects 0, which CompareTo would otherwise use as a divisor.
            Check.Require(denominator != 0, "denominator must not be 0");
            // Each kind check is an implication: it passes for every other kind, and for a unitary
            // proportion only when the denominator is exactly 1.
            Check.Require(type != ProportionKind.Unitary || denominator == 1, "a unitary proportion has denominator 1");
            Check.Require(type != ProportionKind.Percent || denominator == 100, "a percent proportion has denominator 100");
            // x % 1 == 0 tests that a float has no fractional part: 2.5 % 1 is 0.5 and fails,
            // while 3 % 1 is 0 and passes.
            Check.Require(type != ProportionKind.Fraction || (numerator % 1 == 0 && denominator % 1 == 0),
                "a fraction has whole numerator and denominator");
            Check.Require(!isIntegral || (numerator % 1 == 0 && denominator % 1 == 0),
                "an integral proportion has whole numerator and denominator");
            // Precision 0 means whole numbers, so the same whole-number test applies; -1 and
            // positive precisions skip it.
            Check.Require(precision != 0 || (numerator % 1 == 0 && denominator % 1 == 0),
                "a proportion of precision 0 has whole numerator and denominator");
            this.numerator = numerator;
            this.denominator = denominator;
            this.type = type;
            this.precision = precision;
        }

        public float Numerator
        {
            get { return this.numerator; }
            set { this.numerator = value; }
        }

        public float Denominator
        {
            get { return this.denominator; }
            set { this.denominator = value; }
        }

        public ProportionKind Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public int Precision
        {
            get { return this.precision; }
            set { this.precision = value; }
        }

        public override int CompareTo(object obj)
        {
            DvProportion other = obj as DvProportion;
            // A null, an object that is not a proportion, or a proportion of another kind fails
            // this precondition instead of being ordered.
            Check.Require(other != null && other.type == this.type, "only proportions of the same kind are comparable");
            // Divides in double to order by value: the ratios 1:128 and 1:64 give about 0.0078 and
            // 0.0156, so the first compares below the second.
            return ((double)this.numerator / this.denominator).CompareTo((double)other.numerator / other.denominator);
        }

        /// <summary>
        /// The text DV_PROPORTION reads back as the same kind: a percent "75%", a unitary
        /// proportion its numerator "0.7", a ratio "1:128", a fraction "3/4".
        /// </summary>
        public override string ToString()
        {
            // Invariant culture keeps the decimal separator a dot, so 0.7 is never written as 0,7.
            string text = this.numerator.ToString(CultureInfo.InvariantCulture);
            switch (this.type)
            {
                // Percent and unitary leave out the denominator, because the constructor fixes it
                // at 100 or 1.
                case ProportionKind.Percent: return text + "%";
                case ProportionKind.Unitary: return text;
                case ProportionKind.Ratio: return text + ":" + this.denominator.ToString(CultureInfo.InvariantCulture);
                // Fraction and every kind not named above, Rate included, take this slash form;
                // for example, a rate of 30 over 1 becomes "30/1".
                default: return text + "/" + this.denominator.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
