/*
 * Text box for entering a decimal quantity. OnKeyPress filters each keystroke against the current
 * culture's digits, decimal separator and negative sign, then against DecimalPlaces and the
 * MinValue and MaxValue bounds. Value parses the text into a nullable decimal, giving null for
 * empty or unparsable text. The bounds start at the full decimal range, and each setter rejects a
 * bound that is not strictly on its own side of the other.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TalroTor.ComposEhr.WinControls
{
    public class QuanityMagnitude : TextBox
    {
        #region Constructors

        public QuanityMagnitude()
        {
            // These are set through the fields, which skips the cross-check the property setters
            // make.
            this.maxValue = Decimal.MaxValue;
            this.minValue = Decimal.MinValue;
            this.Text = "";
        }

        #endregion

        #region Properties

        /// <summary>
        /// With the default of 0, the pattern allows a separator followed by no digits, so "12." is
        /// accepted and "12.3" is rejected.
        /// </summary>
        public int DecimalPlaces
        {
            get { return this.decimalPlaces; }
            set { this.decimalPlaces = value; }
        }

        public decimal MaxValue
        {
            get { return this.maxValue; }
            set
            {
                // Because each bound is checked against the other, order matters when moving a
                // range. To go from [0, 10] to [20, 30], set MaxValue to 30 first; setting
                // MinValue to 20 first throws.
                if (value <= this.minValue)
                    throw new ArgumentException("MaxValue cannot be less than or equal to MinValue");
                this.maxValue = value;
            }
        }

        public decimal MinValue
        {
            get { return this.minValue; }
            set
            {
                if (value >= this.maxValue)
                    throw new ArgumentException("MinValue cannot be greater than or equal to MaxValue");
                this.minValue = value;
            }
        }

        public decimal? Value
        {
            get
            {
                decimal value;
                // Parses with the current culture, so "" or a lone "-" returns null.
                if (!Decimal.TryParse(this.Text, out value))
                    return null;
                return value;
            }
            set
            {
                if (value.HasValue == false)
                {
                    this.Text = "";
                    return;
                }
                // Formats with the current culture, the same culture Value's getter and OnKeyPress
                // use, so the text parses back.
                this.Text = ((decimal)value).ToString();
            }
        }

        #endregion

        #region Overridden Methods

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // When text is selected, the key is turned into a backspace (char 8). The box then
            // deletes the selection, and the typed character is not inserted.
            if (string.IsNullOrEmpty(this.SelectedText) == false)
            {
                e.KeyChar = (char)8;
            }
            var nfi = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            var dc = nfi.NumberDecimalSeparator;
            var ns = nfi.NegativeSign;
            var key = e.KeyChar.ToString();

            // A disallowed character is blocked only when neither Ctrl nor Alt is held, which lets
            // shortcuts through.
            if (!char.IsDigit(e.KeyChar) && !key.Equals(dc) && !key.Equals(ns) && e.KeyChar != (char)8)
            {
                //if not a digit or an allowed char, don't allow it
                if ((ModifierKeys & (Keys.Control | Keys.Alt)) == 0)
                {
                    e.Handled = true;
                }
                return;
            }

            if (e.KeyChar != (char)8)
            {
                // For example, with DecimalPlaces 2, "-12.34" is accepted and "12.345" is
                // rejected. The pattern checks for the culture's decimal separator.
                var pattern = "^\\-{0,1}\\d*(?:" + Regex.Escape(dc) + "\\d{0," +
                    this.decimalPlaces.ToString() + "})?$";

                // The candidate tested is the current text with the new key appended.
                if (!Regex.Match(Text + key, pattern).Success)
                {
                    e.Handled = true;
                    return;
                }
                else if (!key.Equals(ns))
                {
                    decimal d;
                    if (Decimal.TryParse(Text + key, out d))
                    {
                        // A negative candidate is checked only against MinValue and any other only
                        // against MaxValue. With bounds -100 and 50, typing "5" after "-10" gives
                        // -105 and is blocked; typing "1" after "5" gives 51 and is blocked.
                        if ((Text + key).StartsWith(ns) ? d < this.minValue : d > this.maxValue)
                            e.Handled = true;
                    }
                }
            }
        }

        #endregion

        #region Fields

        private int decimalPlaces;
        private decimal maxValue;
        private decimal minValue;

        #endregion
    }
}
