/*
 * Shows a fixed dialog with the product name, version and licence state, filled once when the form
 * loads from public fields that the caller sets beforehand.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Picnam {
	/// <summary>
	/// Shows the program's name, version and licence state.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblLicence;
		private System.Windows.Forms.Button btnOK;
		public bool Licensed;
		public string LicenseSerial;
		public string LicenseProductInfo;

		public About()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.lblLicence = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(16, 16);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(264, 23);
			this.lblName.TabIndex = 0;
			// 
			// lblLicence
			// 
			this.lblLicence.Location = new System.Drawing.Point(16, 48);
			this.lblLicence.Name = "lblLicence";
			this.lblLicence.Size = new System.Drawing.Size(264, 48);
			this.lblLicence.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(112, 104);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 144);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblLicence);
			this.Controls.Add(this.lblName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			lblName.Text = Application.ProductName + " " + Application.ProductVersion;
			// The serial and product info are shown only when Licensed is true, on two lines.
			if (Licensed) {
				lblLicence.Text = "Licensed: " + LicenseSerial + Environment.NewLine + LicenseProductInfo;
			}
			else {
				lblLicence.Text = "Unlicensed";
			}
		}
	}
}
