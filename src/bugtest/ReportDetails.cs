/*
 * A resizable window that shows a block of text read-only, with an OK button that closes it.
 * Callers set strDetails before the form is shown; OnLoad copies it into the text box, so changes
 * made after loading do not appear.
 */
using System;
using System.Web;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace bugtest
{
	public class ReportDetails : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox tbDetails;
		private System.Windows.Forms.Button btnOK;
		// New String to contain any details that should be placed into the details
		public string strDetails;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ReportDetails() 
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.tbDetails = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tbDetails
			// 
			this.tbDetails.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.tbDetails.Location = new System.Drawing.Point(8, 8);
			this.tbDetails.Multiline = true;
			this.tbDetails.Name = "tbDetails";
			this.tbDetails.ReadOnly = true;
			this.tbDetails.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbDetails.Size = new System.Drawing.Size(536, 208);
			this.tbDetails.TabIndex = 0;
			this.tbDetails.Text = "";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOK.Location = new System.Drawing.Point(472, 224);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.OnOKClick);
			// 
			// ReportDetails
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(552, 269);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tbDetails);
			this.MinimumSize = new System.Drawing.Size(250, 250);
			this.Name = "ReportDetails";
			this.ShowInTaskbar = false;
			this.Text = "Report Details";
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);

		}
		#endregion

		private void OnOKClick(object sender, System.EventArgs e)
		{
			Close();
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			// Focus goes to OK, which is also the accept button, so pressing Enter closes the
			// window at once.
			tbDetails.Text	= strDetails;
			ActiveControl	= btnOK;
		}
	}
}
