/*
 * Holds four independent integer padding values for a derived data grid column style. They can be
 * set one by one, all to the same value, or as four values given in top, right, bottom, left
 * order.
 */
using System.Windows.Forms;
using System.Timers;
using System.Drawing.Design;

namespace TalroTor.ComposEhr.WinControls {
    public class DataGridDerivedColumnStylePadding
    {
        int m_left;
        int m_right;  
        int m_top;
        int m_bottom;

        public int Left {
            set { this.m_left = value; }
            get { return this.m_left; }
        }
        public int Right {
            set { this.m_right = value; }
            get { return this.m_right; }
        }
        public int Top {
            set { this.m_top = value; }
            get { return this.m_top; }
        }
        public int Bottom {
            set { this.m_bottom = value; }
            get { return this.m_bottom; }
        }


        /// <summary>
        /// Sets all four sides to one value, so SetPadding(4) makes Left, Right, Top and Bottom all
        /// 4.
        /// </summary>
        public void SetPadding(int padValue) {
            m_left = padValue;
            m_right = padValue;
            m_top = padValue;
            m_bottom = padValue;
        }

        // Specify pad values
        public void SetPadding(int top, int right, int bottom, int left) {
            UpdatePaddingValues(top, right, bottom, left);
        }


        /// <summary>
        /// Every side starts at padValue.
        /// </summary>
        public DataGridDerivedColumnStylePadding(int padValue) {
            SetPadding(padValue);
        }

        // Specify pad values
        public DataGridDerivedColumnStylePadding(int top, int right, int bottom, int left) {
            UpdatePaddingValues(top, right, bottom, left);
        }

        // Update pad values
        private void UpdatePaddingValues(int top, int right, int bottom, int left) {
            // Callers pass the arguments clockwise from the top (top, right, bottom, left), which
            // differs from the order the fields are declared in.
            this.m_top = top;
            this.m_right = right;
            this.m_bottom = bottom;
            this.m_left = left;
        }
    }
}
