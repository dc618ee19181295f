/*
 * A label that keeps the full path in Path and shows a shortened form, with an ellipsis, that fits
 * its current size; the full path is shown as a tooltip. Setting Text stores the path and
 * refreshes the shown text, and every paint recomputes it so that resizing re-shortens it.
 */
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System;
using System.Drawing;

namespace TemplateTool
{
    public class PathTextBox : Label
    {
        #region Constructors
        
        public PathTextBox() 
        {
            this.AutoEllipsis = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets the text of the control using the current size and the 
        /// current archetype path.
        /// </summary>
        protected void SetText()
        {
            var newText = ShortPath();

            if (base.Text != newText)
                base.Text = newText;
        }

        private string ShortPath()
        {
            // A null or empty path is shown as it is, without measuring.
            if (string.IsNullOrEmpty(Path))
                return Path;

            string input;

            // MeasureText with ModifyString rewrites the string it is given in place, so a copy is
            // measured to leave Path untouched; slashes become backslashes because PathEllipsis
            // elides at backslash separators.
            input = new string(Path.ToCharArray()).Replace('/', '\\');

            TextRenderer.MeasureText(input, Font, new Size(Width, Height),
                            TextFormatFlags.ModifyString |
                            TextFormatFlags.PathEllipsis);
            // Converting back means a backslash already in Path is also shown as '/'; the regex
            // then removes control characters from the measured text.
            input = input.Replace('\\', '/');
            input = Regex.Replace(input, "[\\u0000-\\u001F]", "");

            return input;
        }

        #endregion

        #region Overrides

        protected override void OnPaint(PaintEventArgs e)
        {
            SetText();

            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (tip != null)
            {
                tip.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Fields

        private readonly ToolTip tip = new ToolTip();

        #endregion

        #region Properties

        public string Path { get; private set; }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                Path = value;
                tip.SetToolTip(this, value);
                SetText();
            }
        }

        #endregion
    }
}
