using System;
using System.Windows.Forms;

namespace TemplateTool
{
	/// <summary>
	/// The about window: the program's name and version.
	/// </summary>
	public class Splash : Form
	{
		public Splash()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = false;
			MinimizeBox = false;
			Width = 360;
			Height = 160;
			Text = InternationalisationText.OceanTemplateDesigner;
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			label.Text = InternationalisationText.OceanTemplateDesigner + Environment.NewLine + ApplicatonVersion.LongValue;
			label.Click += delegate { Close(); };
			Controls.Add(label);
		}

		/// <summary>
		/// Shows the window; at start it closes itself after a few seconds, as about box it stays
		/// until clicked.
		/// </summary>
		public void Show(bool closeAfterStart)
		{
			if (closeAfterStart)
			{
				Timer timer = new Timer();
				timer.Interval = 3000;
				timer.Tick += delegate { timer.Stop(); Close(); };
				timer.Start();
			}
			Show();
		}
	}
}
