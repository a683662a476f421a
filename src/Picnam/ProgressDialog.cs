/*
 * A fixed progress form that shows a message, a bar counting up to a given total and a count
 * label, and records a Cancel click for the caller to poll through Cancelled. UpdateProgress may
 * be called from a worker thread, because it passes the call over to the form's own thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace Picnam {
	public class ProgressDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ProgressBar progressBar1;
		/// <summary>
		/// Set by the Cancel button and never cleared; the dialog stops no work itself, so the
		/// worker must read Cancelled.
		/// </summary>
		private bool cancelling;
		private System.DateTime lastupdate;
		private System.Windows.Forms.Label InfoLabel;
		private System.Windows.Forms.Label lblCount;
		private System.Windows.Forms.Label lblTotal;
	
		// Required designer variable.
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Shows the information text and counts up to total.
		/// </summary>
		public ProgressDialog(string information, int total) {
			InitializeComponent();
			InfoLabel.Text = information;
			// progressBar1.Value must stay between 0 and this total, or setting it in
			// UpdateProgress throws.
			progressBar1.Maximum = total;
			lblCount.Text = "0";
			lblTotal.Text = " of " + total.ToString();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if ( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public bool Cancelled {
			get {
				return cancelling;
				}
			}

		private void InitializeComponent()
		{
			ResourceManager resources = new System.Resources.ResourceManager(typeof(ProgressDialog));
			this.btnCancel = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.InfoLabel = new System.Windows.Forms.Label();
			this.lblCount = new System.Windows.Forms.Label();
			this.lblTotal = new System.Windows.Forms.Label();
			this.SuspendLayout();

			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(88, 168);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.OnCancelClick);

			this.progressBar1.Location = new System.Drawing.Point(24, 80);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(192, 23);
			this.progressBar1.TabIndex = 1;

			this.InfoLabel.Location = new System.Drawing.Point(16, 32);
			this.InfoLabel.Name = "InfoLabel";
			this.InfoLabel.Size = new System.Drawing.Size(216, 24);
			this.InfoLabel.TabIndex = 2;
			this.InfoLabel.Text = "label1";

			this.lblCount.Location = new System.Drawing.Point(48, 128);
			this.lblCount.Name = "lblCount";
			this.lblCount.Size = new System.Drawing.Size(72, 23);
			this.lblCount.TabIndex = 3;
			this.lblCount.Text = "label2";
			this.lblCount.TextAlign = System.Drawing.ContentAlignment.TopRight;

			this.lblTotal.Location = new System.Drawing.Point(120, 128);
			this.lblTotal.Name = "lblTotal";
			this.lblTotal.Size = new System.Drawing.Size(88, 23);
			this.lblTotal.TabIndex = 4;
			this.lblTotal.Text = "label1";

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(242, 216);
			this.ControlBox = false;
			this.Controls.Add(this.lblTotal);
			this.Controls.Add(this.lblCount);
			this.Controls.Add(this.InfoLabel);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgressDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Progress...";
			this.ResumeLayout(false);
		}

		private void OnCancelClick(object sender, System.EventArgs e)
		{
			// root level method for checking state of cancel process
			cancelling = true;
		}

		public void UpdateProgress(int cDone) {
			// For easy updating from a worker thread
			// Invokes call back to UpDateProgress with the method's arguments as a parameter (cDone) just so we don't have to
			// create an alternate (isolated) data item for progress purposes.
            object[] paramArray;
			UpdateProgressDelegate updateProgress = null;
			paramArray = null;
			// Off the UI thread, BeginInvoke queues this same method on the form's thread and
			// returns without waiting, so the display updates a little later than the call.
			if (this.InvokeRequired) {
				updateProgress = new UpdateProgressDelegate(UpdateProgress);
				paramArray = new object[]{cDone};
				this.BeginInvoke(updateProgress,paramArray);
				}
			else {
				progressBar1.Value = cDone;
				lblCount.Text = cDone.ToString();
				}
			}
		}
	}
