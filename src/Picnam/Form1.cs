/*
 * Lists the picture files of one folder, shows the selected picture with a text comment kept in a
 * .txt file beside it, and renames, moves, copies or deletes pictures together with their
 * comments. Any step that changes the current picture, the folder or the files first calls
 * CheckAndSave, and the step is dropped when that save fails. Bulk operations run on a worker
 * started with BeginInvoke while a modal progress dialog blocks the form; the worker collects
 * errors in failedFiles, a callback closes the dialog, and the form then reports the failures and
 * reloads the folder. File changes on the UI thread and on the workers hold fileOperationLock, the
 * lock the thumbnail loader also takes while reading a picture. The window bounds and the last
 * folder are written under the current user's registry key when the form closes and are read back
 * at start.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using System.Runtime.Remoting.Messaging;
using Microsoft.Win32;

namespace Picnam {
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Compared against the file's lowercased extension, so "IMG.JPG" and "img.jpg" are both
		/// listed.
		/// </summary>
		static readonly string[] pictureExtensions = {".jpg", ".jpeg", ".gif", ".png", ".bmp", ".tif", ".tiff"};
		// the bulk rename's pictures and template, for the worker that RenameDelegate starts
		ArrayList renameList;
		/// <summary>
		/// Built once per bulk rename from the name box's text; for each file, the components are
		/// asked in order and their outputs are joined into the new name.
		/// </summary>
		ArrayList nameComponents;
		// files that a move, copy, delete or bulk rename left as they were
		ArrayList failedFiles;

		#region "Folder and picture"

		/// <summary>
		/// Saves the comment first and stays in the current folder if that save fails; otherwise it
		/// resets the picture state, fills the list and selects the first picture.
		/// </summary>
		void LoadDirectory(PicnamDirectory directory) {
			ArrayList pictures = new ArrayList();

			if (!CheckAndSave()) {
				return;
			}
			DisableFSWatch();
			currentdirectory = directory;
			folderBrowserDialog1.SelectedPath = directory.FullName;
			CurrentFile = null;
			CurrentItem = null;
			// With InfoFile null, the CheckAndSave at the start of LoadPicture returns true at
			// once, since the comment was already saved above.
			InfoFile = null;

			// Only the folder's own files are read, not its subfolders, and a file whose extension
			// is not in pictureExtensions is skipped.
			foreach (FileInfo file in new DirectoryInfo(directory.FullName).GetFiles()) {
				if (Array.IndexOf(pictureExtensions, file.Extension.ToLower()) != -1) {
					pictures.Add(file);
				}
			}
			pictures.Sort(new FileNameCompare());

			lbxPictures.BeginUpdate();
			lbxPictures.Items.Clear();
			// each folder starts with an empty image list; a load still running for the previous
			// folder adds to that folder's list
			largeImageList = new ImageList();
			largeImageList.ColorDepth = thumbList.ColorDepth;
			largeImageList.ImageSize = thumbList.ImageSize;
			lbxPictures.LargeImageList = largeImageList;
			foreach (FileInfo file in pictures) {
				// Columns are name, size with group separators (1234567 shows as "1,234,567" in an
				// English culture), last write time, and an empty date-taken column that the
				// thumbnail loader fills in later.
				ListViewItem item = new ListViewItem(new string[] {file.Name, file.Length.ToString("N0"), file.LastWriteTime.ToString(), ""});
				item.Tag = new PicnamFileset(file);
				// No image until its thumbnail is added to largeImageList.
				item.ImageIndex = -1;
				lbxPictures.Items.Add(item);
			}
			lbxPictures.EndUpdate();

			ItemCount.Text = lbxPictures.Items.Count.ToString() + " pictures";
			label1.Text = directory.FullName;
			Text = "Picnam - " + directory.FullName;
			SetDirectoryControlsEnabled(true);

			if (lbxPictures.Items.Count > 0) {
				lbxPictures.Items[0].Selected = true;
				// Selecting the item can raise OnSelectedPictureChanged, which loads it already;
				// this check keeps it from being loaded a second time.
				if (CurrentItem != lbxPictures.Items[0]) {
					LoadPicture((PicnamFileset)lbxPictures.Items[0].Tag, lbxPictures.Items[0]);
				}
			}
			else {
				// An empty folder leaves no current picture, so the picture controls are disabled
				// and every field and status panel is blanked.
				SetPictureControlsEnabled(false);
				pnlPic.ClearImage();
				pnlPic.PictureMessage = null;
				tbxInfo.Text = "";
				defaultText = "";
				tbxNewname.Text = "";
				extension.Text = "";
				foreach (StatusBarPanel panel in new StatusBarPanel[] {statusBarSize, statusBarImageWidth, statusBarImageHeight,
						statusBarDisplayWidth, statusBarDisplayHeight, statusBarDisplayPercent, statusBarDate}) {
					panel.Text = "";
				}
			}
			LoadThumbNails();
		}

		void LoadPicture(PicnamFileset file, ListViewItem item) {
			DateTime taken;

			if (!CheckAndSave()) {
				return;
			}
			CurrentFile = file;
			CurrentItem = item;
			// The comment file is the picture's path with its extension swapped, so
			// "C:\Pics\a.jpg" pairs with "C:\Pics\a.txt".
			InfoFile = Path.ChangeExtension(file.FullName, ".txt");
			try {
				// A file that cannot be read as a picture still loads its comment and name; the
				// panel shows the error text instead of an image.
				pnlPic.Image = file.Picture;
			}
			catch (Exception ex) {
				pnlPic.ClearImage();
				pnlPic.PictureMessage = file.Name + " cannot be shown: " + ex.Message;
			}
			if (File.Exists(InfoFile)) {
				using (StreamReader reader = new StreamReader(InfoFile)) {
					tbxInfo.Text = reader.ReadToEnd();
				}
			}
			else {
				tbxInfo.Text = "";
			}
			// The loaded text becomes the baseline that CheckAndSave compares against, so a
			// picture whose comment is not edited is never written back.
			defaultText = tbxInfo.Text;
			// "IMG_01.jpg" splits into "IMG_01" for editing and ".jpg", which RenamePicture adds
			// back unchanged.
			tbxNewname.Text = Path.GetFileNameWithoutExtension(file.Name);
			extension.Text = Path.GetExtension(file.Name);

			statusBarSize.Text = file.Length.ToString("N0");
			statusBarImageWidth.Text = pnlPic.ImageSize.Width.ToString();
			statusBarImageHeight.Text = pnlPic.ImageSize.Height.ToString();
			OnPictureSized(pnlPic, EventArgs.Empty);
			taken = file.EXIFDateTime;
			// A date with zero ticks means the picture has no date taken, and the panel is left
			// blank.
			statusBarDate.Text = (taken.Ticks == 0 ? "" : taken.ToString());
			SetPictureControlsEnabled(true);
		}

		/// <summary>
		/// Writes the comment to InfoFile when it has changed, or deletes InfoFile when the comment
		/// is blank. Returns false when that fails, after telling the user if warn is true.
		/// </summary>
		bool CheckAndSave(bool warn) {
			// Nothing to save when no picture is loaded or the text still equals what was loaded.
			if (InfoFile == null || tbxInfo.Text == defaultText) {
				return true;
			}
			try {
				if (HaveCommentText()) {
					using (StreamWriter writer = new StreamWriter(InfoFile, false)) {
						writer.Write(tbxInfo.Text);
					}
				}
				else if (File.Exists(InfoFile)) {
					File.Delete(InfoFile);
				}
				defaultText = tbxInfo.Text;
			}
			catch (Exception ex) {
				// Only file-system and access errors turn into a false result; any other exception
				// is rethrown to the caller.
				if (ex is IOException || ex is UnauthorizedAccessException) {
					if (warn) {
						MessageBox.Show(this, "The comment could not be saved to " + InfoFile + ":" + Environment.NewLine + ex.Message,
							"Picnam", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					return false;
				}
				throw;
			}
			return true;
		}

		private void OnSelectedPictureChanged(object sender, System.EventArgs e) {
			// While the selection moves, the old item may still be the first one selected.
			if (lbxPictures.SelectedItems.Count > 0 && lbxPictures.SelectedItems[0] != CurrentItem) {
				LoadPicture((PicnamFileset)lbxPictures.SelectedItems[0].Tag, lbxPictures.SelectedItems[0]);
			}
		}

		/// <summary>
		/// Shows the size the picture is drawn at and its scale as a percentage; LoadPicture calls
		/// it too, so the panels are filled for each new picture.
		/// </summary>
		private void OnPictureSized(object sender, System.EventArgs e) {
			statusBarDisplayWidth.Text = pnlPic.DisplaySize.Width.ToString();
			statusBarDisplayHeight.Text = pnlPic.DisplaySize.Height.ToString();
			statusBarDisplayPercent.Text = pnlPic.PictureScale.ToString() + "%";
		}

		void SetColumnHeaders(int column, SortOrder order) {
			foreach (ColumnHeader header in lbxPictures.Columns) {
				// Trailing spaces and any ▲ or ▼ are stripped first, so repeated sorts never pile
				// up arrows: "Name ▲" becomes "Name" once Size is sorted, and Size becomes "Size
				// ▼" when descending.
				string text = header.Text.TrimEnd(' ', '\u25B2', '\u25BC');
				if (header.Index == column) {
					text = text + (order == SortOrder.Descending ? " \u25BC" : " \u25B2");
				}
				header.Text = text;
			}
		}

		/// <summary>
		/// Reading file.Picture can throw for an unreadable file; the error is shown in a message
		/// box instead of opening a window.
		/// </summary>
		private void OpenNewWindow(PicnamFileset file) {
			try {
				OpenNewWindow(file.Picture, file);
			}
			catch (Exception ex) {
				MessageBox.Show(this, file.Name + " cannot be shown: " + ex.Message, "Open in New Window", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void ChangeDirectory(object sender, System.EventArgs e) {
			DirectoryInfo directory = null;
			if (CheckAndSave()) {
				// The sender picks the direction: mNext or btnNext goes forward, any other sender
				// goes back.
				if (sender == mNext || sender == btnNext) {
					directory = currentdirectory.NextDirectory();
				}
				else {
					directory = currentdirectory.PrevDirectory();
				}
				// null: the end of the walk, where nothing changes
				if (directory != null) {
					LoadDirectory(new PicnamDirectory(directory));
				}
			}
		}

		#endregion

		#region "Rename and edit"

		/// <summary>
		/// Checks run in this order: an unchanged name returns silently, a blank name warns, the
		/// comment is saved, a taken name warns, and only then are the files moved.
		/// </summary>
		private void RenamePicture(object sender, System.EventArgs e) {
			string newname = tbxNewname.Text;
			string newFile = Path.Combine(currentdirectory.FullName, newname + extension.Text);
			string newInfo = Path.ChangeExtension(newFile, ".txt");

			// The comparison is case-sensitive, so changing only the case of a name, as "a.jpg" to
			// "A.jpg", goes on to the later checks.
			if (newname + extension.Text == CurrentFile.Name) {
				return;
			}
			if (newname.Trim().Length == 0) {
				MessageBox.Show(this, "Please type a new name.", "Rename", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if (!CheckAndSave()) {
				return;
			}
			if (NameTaken(CurrentFile.FullName, newFile)) {
				MessageBox.Show(this, "The name " + newname + " is already taken.", "Rename", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			lock (fileOperationLock) {
				try {
					// Called with replace false, so a file that appears at the new name between
					// the check and the move makes the move fail instead of being overwritten.
					TransferPicture(CurrentFile.FullName, newFile, OperationType.Move, false);
				}
				catch (Exception ex) {
					MessageBox.Show(this, CurrentFile.Name + " could not be renamed:" + Environment.NewLine + ex.Message, "Rename", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			// The list item, InfoFile and the row are pointed at the new path, so later comment
			// saves go to the renamed .txt.
			CurrentFile = new PicnamFileset(newFile);
			CurrentItem.Tag = CurrentFile;
			InfoFile = newInfo;
			UpdateList(CurrentIndex(), CurrentFile);
			previousnewname = newname;
			// The history keeps the newest name first and holds each name once.
			if (!tbxNewname.Items.Contains(newname)) {
				tbxNewname.Items.Insert(0, newname);
			}
		}

		private void OnClearHistory(object sender, System.EventArgs e) {
			tbxNewname.Items.Clear();
			previousnewname = null;
		}

		/// <summary>
		/// The sender picks cut, copy or paste, and the focused box receives it; with neither box
		/// focused, nothing happens.
		/// </summary>
		private void EditClipboard(object sender, System.EventArgs e) {
			if (tbxInfo.Focused) {
				if (sender == EditCut) {
					tbxInfo.Cut();
				}
				else if (sender == EditCopy) {
					tbxInfo.Copy();
				}
				else {
					tbxInfo.Paste();
				}
			}
			else if (tbxNewname.Focused) {
				// a combo box has no clipboard methods of its own
				if (sender != EditPaste) {
					// Cut and copy both put the selection on the clipboard; passing true keeps it
					// there after the program exits.
					Clipboard.SetDataObject(tbxNewname.SelectedText, true);
				}
				if (sender == EditCut) {
					tbxNewname.SelectedText = "";
				}
				else if (sender == EditPaste) {
					IDataObject clipboard = Clipboard.GetDataObject();
					if (clipboard != null) {
						tbxNewname.SelectedText = (string)clipboard.GetData(DataFormats.StringFormat);
					}
				}
			}
		}

		private void OnInsertTemplate(object sender, System.EventArgs e) {
			if (currentdirectory == null) {
				return;
			}
			string template = Path.Combine(currentdirectory.FullName, "template.txt");
			if (File.Exists(template)) {
				using (StreamReader reader = new StreamReader(template)) {
					// The template's text replaces the comment's selection, or is inserted at the
					// caret when nothing is selected.
					tbxInfo.SelectedText = reader.ReadToEnd();
				}
			}
			else {
				MessageBox.Show(this, "There is no template.txt in " + currentdirectory.FullName + ".", "Insert Template", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void OnEditPhoto(object sender, System.EventArgs e) {
			ProcessStartInfo editor = null;
			string program = ConfigEdit.EditorProgram;

			if (program == null || program.Length == 0) {
				// With no editor set, the configuration dialog opens; if it still leaves none,
				// nothing is started.
				OnConfigureEditorClick(sender, e);
				program = ConfigEdit.EditorProgram;
			}
			if (CurrentFile == null || program == null || program.Length == 0) {
				return;
			}
			DisableFSWatch();
			// Watches only the current picture's file, so an edit saved by the editor raises
			// OnWatchedFileChanged; DisableFSWatch drops any earlier watcher first.
			fsWatch = new FileSystemWatcher(Path.GetDirectoryName(CurrentFile.FullName), CurrentFile.Name);
			fsWatch.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.Size;
			fsWatch.Changed += new FileSystemEventHandler(OnWatchedFileChanged);
			fsWatch.EnableRaisingEvents = true;

			// The path is quoted so that a path with spaces reaches the editor as a single
			// argument.
			editor = new ProcessStartInfo(program, "\"" + CurrentFile.FullName + "\"");
			editor.UseShellExecute = false;
			Process.Start(editor);
		}

		#endregion

		#region "Tagged pictures"

		private void OnMoveCopyDeleteTagged(object sender, System.EventArgs e) {
			// Delete asks for confirmation, while move and copy ask for the destination folder;
			// cancelling either dialog does nothing.
			if (sender == DeleteTagged) {
				if (MessageBox.Show(this, "Delete the tagged pictures and their comments?", "Delete Tagged",
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
					MoveCopyDelete(OperationType.Delete, null);
				}
			}
			else if (folderBrowserDialog2.ShowDialog(this) == DialogResult.OK) {
				MoveCopyDelete(sender == MoveTagged ? OperationType.Move : OperationType.Copy, folderBrowserDialog2.SelectedPath);
			}
		}

		void MoveCopyDelete(OperationType operation, string destination) {
			// A null list from FilesTagged ends the operation before anything is saved or started.
			ArrayList todo = FilesTagged();
			MoveCopyDeleteDelegate worker = new MoveCopyDeleteDelegate(MoveCopyDeleteFiles);

			if (todo == null || !CheckAndSave()) {
				return;
			}
			DisableFSWatch();
			failedFiles = new ArrayList();
			progressDialog = new ProgressDialog(operation.ToString() + ": " + todo.Count.ToString() + " pictures", todo.Count);
			// The worker starts before the modal dialog opens; ShowDialog returns only once the
			// given callback closes it, so the report and the reload below see the finished run.
			worker.BeginInvoke(todo, new ArrayList(), operation, destination, new AsyncCallback(MoveCopyDeleteCallback), null);
			progressDialog.ShowDialog(this);
			ReportFailures(operation.ToString());
			LoadDirectory(currentdirectory);
		}

		void MoveCopyDeleteFiles(ArrayList todo, ArrayList done, OperationType operation, string destination) {
			// Cancellation is checked before each file, so a cancel takes effect after the current
			// file is done.
			for (int i = 0; i < todo.Count && !progressDialog.Cancelled; i++) {
				PicnamFileset file = (PicnamFileset)((ListViewItem)todo[i]).Tag;
				string info = Path.ChangeExtension(file.FullName, ".txt");
				lock (fileOperationLock) {
					try {
						if (operation == OperationType.Delete) {
							// The picture goes first, and its comment only once the picture's
							// delete has succeeded.
							File.Delete(file.FullName);
							if (File.Exists(info)) {
								File.Delete(info);
							}
						}
						else {
							// Called with replace true, so a file of the same name at the
							// destination is replaced, not reported as a failure.
							TransferPicture(file.FullName, Path.Combine(destination, file.Name), operation, true);
						}
						done.Add(todo[i]);
					}
					catch (Exception ex) {
						// One file's error is recorded, and the loop moves on to the next file.
						failedFiles.Add(file.Name + ": " + ex.Message);
					}
				}
				// Counts files handled, not files succeeded: after the third file the bar shows 3
				// whatever the outcome.
				progressDialog.UpdateProgress(i + 1);
			}
		}

		/// <summary>
		/// Moves or copies a picture to toFilename, and its comment, when it has one, beside it; both
		/// are completed once both have gone. With replace, a file already at the destination is
		/// replaced; without it, the transfer fails there.
		/// </summary>
		void TransferPicture(string fromFilename, string toFilename, OperationType operation, bool replace) {
			string info = Path.ChangeExtension(fromFilename, ".txt");
			FileTransaction picture = Transfer(fromFilename, toFilename, operation, replace);
			if (File.Exists(info)) {
				// The comment's transaction is completed at once, the picture's only after it; if
				// the comment's transfer throws, the picture's Complete is never reached.
				Transfer(info, Path.ChangeExtension(toFilename, ".txt"), operation, replace).Complete();
			}
			picture.Complete();
		}

		/// <summary>
		/// A name is taken when a file holds it, or when the picture has a comment and one holds the
		/// comment's name.
		/// </summary>
		static bool NameTaken(string fromFilename, string toFilename) {
			// Renaming "a.jpg" to "b.jpg" is refused when b.jpg exists, or when a.txt and b.txt
			// both exist.
			return File.Exists(toFilename) ||
				(File.Exists(Path.ChangeExtension(fromFilename, ".txt")) && File.Exists(Path.ChangeExtension(toFilename, ".txt")));
		}

		FileTransaction Transfer(string fromFilename, string toFilename, OperationType operation, bool replace) {
			FileTransaction transaction = new FileTransaction(fromFilename, toFilename);
			// Replacing applies only when it is asked for and a file is actually there; otherwise
			// a plain move or copy is used.
			replace = replace && File.Exists(toFilename);
			if (operation == OperationType.Move) {
				if (replace) {
					transaction.MoveReplace();
				}
				else {
					transaction.Move();
				}
			}
			else {
				if (replace) {
					transaction.CopyReplace();
				}
				else {
					transaction.Copy();
				}
			}
			return transaction;
		}

		void ReportFailures(string operation) {
			if (failedFiles.Count > 0) {
				// One line per failed file, under the operation's name as the title.
				MessageBox.Show(this, "These pictures were left as they were:" + Environment.NewLine +
					String.Join(Environment.NewLine, (string[])failedFiles.ToArray(typeof(string))),
					operation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void OnBulkRename(object sender, System.EventArgs e) {
			RenameDelegate worker = new RenameDelegate(BulkRenameFiles);

			// Kept in fields because the worker delegate takes no arguments.
			renameList = FilesTagged();
			if (renameList == null || !CheckAndSave()) {
				return;
			}
			DisableFSWatch();
			// The name box's text is read as a template here, before the worker starts, so edits
			// made during the run do not change it.
			nameComponents = NameComponent.ParseTemplate(tbxNewname.Text);
			failedFiles = new ArrayList();
			progressDialog = new ProgressDialog("Bulk rename: " + renameList.Count.ToString() + " pictures", renameList.Count);
			worker.BeginInvoke(new AsyncCallback(RenameCallback), null);
			progressDialog.ShowDialog(this);
			ReportFailures("Bulk Rename");
			LoadDirectory(currentdirectory);
		}

		/// <summary>
		/// Renames each picture of renameList to the template's name plus its own extension, its
		/// comment along. A name that is taken leaves the picture as it was.
		/// </summary>
		void BulkRenameFiles() {
			for (int i = 0; i < renameList.Count && !progressDialog.Cancelled; i++) {
				PicnamFileset file = (PicnamFileset)((ListViewItem)renameList[i]).Tag;
				StringBuilder name = new StringBuilder();
				foreach (NameComponent component in nameComponents) {
					name.Append(component.NextComponent(file));
				}
				// The new name stays in the picture's folder and keeps its extension: a template
				// output of "Trip_001" for "DSC1.JPG" gives "Trip_001.JPG".
				string newFile = Path.Combine(Path.GetDirectoryName(file.FullName), name.ToString() + Path.GetExtension(file.Name));
				lock (fileOperationLock) {
					// A picture that already has its target name is left alone and counts as
					// neither a rename nor a failure.
					if (newFile == file.FullName) {
						// already has its name
					}
					else if (NameTaken(file.FullName, newFile)) {
						failedFiles.Add(file.Name + ": " + Path.GetFileName(newFile) + " is taken");
					}
					else {
						try {
							TransferPicture(file.FullName, newFile, OperationType.Move, false);
						}
						catch (Exception ex) {
							failedFiles.Add(file.Name + ": " + ex.Message);
						}
					}
				}
				progressDialog.UpdateProgress(i + 1);
			}
		}

		private void RenameCallback(System.IAsyncResult ar) {
			if (this.InvokeRequired) { // Callback is not in main UI thread - so we dispatch it to main thread
				this.BeginInvoke(new RenameCallbackDelegate(RenameCallback), new object[] {ar});
			}
			else {
				((RenameDelegate)((AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
				// Closing the dialog makes ShowDialog in OnBulkRename return, which then reports
				// the failures and reloads the folder.
				progressDialog.Close();
			}
		}

		#endregion

		/// <summary>
		/// Mono raises no menu Popup before it looks up a shortcut, so the File and Tag menus'
		/// items are brought up to date here first.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			// Only keys that match a Shortcut value refresh the menus; every other key goes
			// straight to the base handling.
			if (Enum.IsDefined(typeof(Shortcut), (Shortcut)keyData)) {
				OnFileMenuPopup(this, EventArgs.Empty);
				OnTagMenuPopup(this, EventArgs.Empty);
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		#region "Settings"

		/// <summary>
		/// The value of the setting name, or null when it is not set.
		/// </summary>
		internal static string ReadSetting(string name) {
			string result = null;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsKey);
			if (key != null) {
				// The value is cast to string, so a setting is expected to be stored as a string
				// value.
				result = (string)key.GetValue(name);
				key.Close();
			}
			return result;
		}

		/// <summary>
		/// Sets the folder the Open Folder dialog starts in: the last one opened.
		/// </summary>
		void LoadSettings() {
			string folder = ReadSetting("LastFolder");

			// The fallback order is the last folder, then My Pictures, then Personal, each used
			// only if it exists.
			if (folder == null || !Directory.Exists(folder)) {
				folder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
				if (!Directory.Exists(folder)) {
					folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				}
			}
			folderBrowserDialog1.SelectedPath = folder;
		}

		/// <summary>
		/// Restores the window's bounds once the form has been scaled to its font.
		/// </summary>
		private void OnFormLoad(object sender, System.EventArgs e) {
			string bounds = ReadSetting("WindowBounds");

			if (bounds != null) {
				string[] values = bounds.Split(',');
				// The stored form is "X,Y,Width,Height", as "10,20,800,600", the format that
				// OnFormClosing writes.
				DesktopBounds = new Rectangle(int.Parse(values[0]), int.Parse(values[1]), int.Parse(values[2]), int.Parse(values[3]));
			}
		}

		private void OnFormClosing(object sender, System.ComponentModel.CancelEventArgs e) {
			if (!CheckAndSave()) {
				// A comment that cannot be saved keeps the window open, so the edit is not lost.
				e.Cancel = true;
				return;
			}
			// CreateSubKey opens the settings key or creates it on the first close.
			RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey);
			// Bounds that were never recorded are not written, so the stored value is kept.
			if (!windowbounds.IsEmpty) {
				key.SetValue("WindowBounds", String.Format("{0},{1},{2},{3}", windowbounds.X, windowbounds.Y, windowbounds.Width, windowbounds.Height));
			}
			if (currentdirectory != null) {
				key.SetValue("LastFolder", currentdirectory.FullName);
			}
			key.Close();
		}

		#endregion
	}
}
