namespace TalroTor.OpenEhrV1.DataTypes.Quantity
{
    /// <summary>
    /// The kind of a proportion, with the openEHR proportion kind codes.
    /// </summary>
    public enum ProportionKind
    {
        /// <summary>Numerator and denominator of any value, e.g. 1:128.</summary>
        Ratio = 0,
        /// <summary>Denominator 1, e.g. a concentration of 0.7.</summary>
        Unitary = 1,
        /// <summary>Denominator 100, e.g. 27%.</summary>
        Percent = 2,
        /// <summary>Whole numerator and denominator, shown as a fraction, e.g. 3/4.</summary>
        Fraction = 3,
        /// <summary>Numerator per denominator, e.g. 30 per minute.</summary>
        Rate = 4
    }
}
