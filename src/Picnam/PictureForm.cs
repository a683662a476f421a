/*
 * Shows one picture in a panel that fills the window above a status bar; callers reach both
 * through the public fields PPanel and SBar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Picnam {
	/// <summary>
	/// A window of its own for one picture, with its path in the status bar.
	/// </summary>
	public class PictureForm : System.Windows.Forms.Form
	{
		public Picnam1.PicturePanel PPanel;
		public System.Windows.Forms.StatusBar SBar;

		public PictureForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.PPanel = new Picnam1.PicturePanel();
			this.SBar = new System.Windows.Forms.StatusBar();
			this.SuspendLayout();
			// 
			// PPanel
			// 
			this.PPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PPanel.Location = new System.Drawing.Point(0, 0);
			this.PPanel.Name = "PPanel";
			this.PPanel.Size = new System.Drawing.Size(640, 458);
			this.PPanel.TabIndex = 0;
			// 
			// SBar
			// 
			this.SBar.Location = new System.Drawing.Point(0, 458);
			this.SBar.Name = "SBar";
			this.SBar.Size = new System.Drawing.Size(640, 22);
			this.SBar.TabIndex = 1;
			// 
			// PictureForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.PPanel);
			this.Controls.Add(this.SBar);
			this.Name = "PictureForm";
			this.ResumeLayout(false);
		}
	}
}
