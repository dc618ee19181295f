using System.Windows.Forms;

namespace TemplateTool.FormDesigner
{
    class LoginButton : Button
    {
        #region Fields
        private LogInButtomState state = LogInButtomState.loggedOut;
        #endregion

        #region Properties
        [System.ComponentModel.Browsable(false)]
        public LogInButtomState State
        {
            get { return state; }
            // The caption shows the action now available, so a logged-out state shows the LogIn
            // text and any other state the LogOut text.
            set { state = value;
                if (value == LogInButtomState.loggedOut)
                {
                    this.Text = InternationalisationText.LogIn;
                }
                else
                {
                    this.Text = InternationalisationText.LogOut;
                }
            }
        }
        #endregion
    }
}
