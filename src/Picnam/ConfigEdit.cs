/*
 * Lets the user choose the editor program's path, which is stored as the Editor value under the
 * settings key of the current user. The constructor preloads the box from EditorProgram. OK writes
 * the trimmed text back, and Cancel writes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Picnam {
	/// <summary>
	/// Sets the program that Edit Photo starts; it is kept in the settings.
	/// </summary>
	public class ConfigEdit : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblEditor;
		private System.Windows.Forms.TextBox tbxEditor;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public ConfigEdit()
		{
			InitializeComponent();
			tbxEditor.Text = EditorProgram;
		}

		/// <summary>
		/// The editor program's path, or null when none is set.
		/// </summary>
		public static string EditorProgram
		{
			get {
				return Form1.ReadSetting("Editor");
			}
			set {
				// CreateSubKey opens the key or creates it if absent, so saving works before any
				// setting exists.
				RegistryKey key = Registry.CurrentUser.CreateSubKey(Form1.SettingsKey);
				key.SetValue("Editor", value);
				key.Close();
			}
		}

		private void InitializeComponent()
		{
			this.lblEditor = new System.Windows.Forms.Label();
			this.tbxEditor = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblEditor
			// 
			this.lblEditor.Location = new System.Drawing.Point(8, 12);
			this.lblEditor.Name = "lblEditor";
			this.lblEditor.Size = new System.Drawing.Size(88, 20);
			this.lblEditor.TabIndex = 0;
			this.lblEditor.Text = "Editor program:";
			// 
			// tbxEditor
			// 
			this.tbxEditor.Location = new System.Drawing.Point(96, 8);
			this.tbxEditor.Name = "tbxEditor";
			this.tbxEditor.Size = new System.Drawing.Size(272, 20);
			this.tbxEditor.TabIndex = 1;
			this.tbxEditor.Text = "";
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(376, 8);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "Browse...";
			this.btnBrowse.Click += new System.EventHandler(this.OnBrowseClick);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(296, 48);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.OnOKClick);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(376, 48);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// ConfigEdit
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(460, 84);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.tbxEditor);
			this.Controls.Add(this.lblEditor);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfigEdit";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Configure Editor";
			this.ResumeLayout(false);
		}

		private void OnBrowseClick(object sender, System.EventArgs e)
		{
			OpenFileDialog dlgOpen = new OpenFileDialog();
			dlgOpen.FileName = tbxEditor.Text;
			if (dlgOpen.ShowDialog(this) == DialogResult.OK) {
				tbxEditor.Text = dlgOpen.FileName;
			}
		}

		private void OnOKClick(object sender, System.EventArgs e)
		{
			// Blank input is stored as an empty string.
			EditorProgram = tbxEditor.Text.Trim();
		}
	}
}
