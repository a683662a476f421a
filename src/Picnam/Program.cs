/*
 * A Windows Forms window that lists the pictures of one folder in a ListView and lets the user
 * rename a picture, edit its comment text and tag (check) files for bulk actions. Thumbnails load
 * in the background as a chain: each finished load calls LoadThumbCallback on the UI thread, which
 * picks the next item still lacking an image and starts one more load. Background callbacks, from
 * thumbnail loads, move/copy/delete jobs and the folder watcher, are re-posted to the UI thread
 * with BeginInvoke before they touch any control. Menu popups recompute which items are enabled
 * from the focus, selection, checked items and CurrentFile. Column clicks keep the sort column and
 * direction in Module and sort with ListViewItemComparer.
 */
using System;
using System.IO;
using System.Resources;
using System.Drawing; 
using System.Windows.Forms; 
using System.ComponentModel; 
using System.ComponentModel.Design; 
using System.ComponentModel.Design.Serialization; 
using System.Collections; 
using System.Reflection; 
using Microsoft.Win32; 
using System.Drawing.Imaging;
using System.Threading;
using System.Security.Cryptography;
using System.Runtime.Remoting.Messaging;
using Picnam1;
namespace Picnam{
	/// <summary>
	/// Orders FileInfo objects by Name with the invariant-culture comparer; passing anything other
	/// than a FileInfo throws InvalidCastException at the cast.
	/// </summary>
	public class FileNameCompare: IComparer {
	
		public virtual int Compare( Object x, Object y) 
		{
			return System.Collections.Comparer.DefaultInvariant.Compare( ((FileInfo)x).Name, ((FileInfo)y).Name);
		}
	}

	/// <summary>
	/// Sorts list items by one column: size and the two date columns compare the PicnamFileset held
	/// in each item's Tag, and every other column compares the sub-item text.
	/// </summary>
	internal class ListViewItemComparer:IComparer {
		private int col;
		private SortOrder order; 
		public ListViewItemComparer( int column,SortOrder Order) {
			col=column;
			order = Order;
		}
		
		/// <summary>
		/// Leaves order at its default value, SortOrder.None, which Compare treats like ascending
		/// because only Descending swaps the arguments.
		/// </summary>
		public ListViewItemComparer() {
			col=0;
		}
		
		public virtual int Compare( Object x, Object y) {
			long L1, L2;
			Object temp = null; 

			// Swapping the arguments reverses every comparison below with no other change; for
			// sizes 10 and 20, ascending gives -1 and descending gives 1.
			if (order == SortOrder.Descending) { 
				temp = x; 
				x = y; 
				y = temp;
			}
		
			switch (col)
			{ 
				case 1: // size
					L1 = ((PicnamFileset)(((ListViewItem)x).Tag)).Length;
				 
					L2 = ((PicnamFileset)(((ListViewItem)y).Tag)).Length;

					// An explicit three-way comparison returns the sign directly, so a large long
					// difference never has to fit into the int result.
					if (L1 == L2)
						return 0;
					else if (L1 > L2)
						return 1;
					else
						return -1;
				case 2: // last write time
					return DateTime.Compare(((PicnamFileset)(((ListViewItem)x).Tag)).LastWriteTime,((PicnamFileset)(((ListViewItem)y).Tag)).LastWriteTime);
				case 3:	// EXIF Date & Time
					return DateTime.Compare(((PicnamFileset)(((ListViewItem)x).Tag)).EXIFDateTimeNoWait,((PicnamFileset)(((ListViewItem)y).Tag)).EXIFDateTimeNoWait);
				// Columns 0 and any column above 3 compare the sub-item text culture-sensitively;
				// an item with fewer sub-items than col throws.
				default:
					return string.Compare(((ListViewItem) x).SubItems[col].Text,((ListViewItem) y).SubItems[col].Text);
			}
		}
	}


	[LicenseProvider(typeof(Infralution.Licensing.EncryptedLicenseProvider))]
	public partial class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuItem mFile;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.MenuItem mOpenFolder;
		private System.Windows.Forms.MenuItem Exit;
		private System.Windows.Forms.ComboBox tbxNewname;
		private System.Windows.Forms.Label extension;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lbNewName;
		private System.Windows.Forms.Button btnRefresh;
		private System.Windows.Forms.Button btnOpenFolder;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.StatusBarPanel statusBarCurrentStatus;
		private System.Windows.Forms.StatusBarPanel statusBarSizeLabel;
		private System.Windows.Forms.StatusBarPanel statusBarSize;
		private System.Windows.Forms.StatusBarPanel statusBarImageLabel;
		private System.Windows.Forms.StatusBarPanel statusBarImageWidth;
		private System.Windows.Forms.StatusBarPanel statusBarImageHeight;
		private System.Windows.Forms.StatusBarPanel statusBarDisplayLabel;
		private System.Windows.Forms.StatusBarPanel statusBarDisplayWidth;
		private System.Windows.Forms.StatusBarPanel statusBarDisplayHeight;
		private System.Windows.Forms.StatusBarPanel statusBarDisplayPercent;
		private System.Windows.Forms.StatusBarPanel statusBarSpacer1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.Splitter splitter1;


		/// <summary>
		/// The folder being shown; LoadThumbCallback compares it by reference so that results from
		/// a folder that has since been replaced are dropped.
		/// </summary>
		PicnamDirectory currentdirectory;
		String previousnewname;
		Rectangle windowbounds;
		/// <summary>
		/// Handed to every thumbnail loader, so all of them share the one lock object.
		/// </summary>
		object fileOperationLock;
		object nextFileLock;
		PicnamFileset NextImage;
		/// <summary>
		/// Splitter position restored when tbxInfo gains focus; it is recorded only while the
		/// comment box holds non-blank text.
		/// </summary>
		int cySplit;
		private PicturePanelViewMenu ImageMenu;
		private System.Windows.Forms.MenuItem ToggleFile;
		private System.Windows.Forms.MenuItem TagAll;
		private System.Windows.Forms.MenuItem UntagAll;
		private System.Windows.Forms.MenuItem MoveTagged;
		private System.Windows.Forms.MenuItem CopyTagged;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem EditCut;
		private System.Windows.Forms.MenuItem EditCopy;
		private System.Windows.Forms.MenuItem EditPaste;
		private System.Windows.Forms.MenuItem Retrieve;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog2;
		private System.Windows.Forms.MenuItem DeleteTagged;
		private System.Windows.Forms.MenuItem MenuBulkRename;
		private System.Windows.Forms.Button btnPrev;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem mRefresh;
		private System.Windows.Forms.MenuItem mNext;
		private System.Windows.Forms.MenuItem mPrevious;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.MenuItem MenuNextPic;
		private System.Windows.Forms.MenuItem MenuPreviousPic;
		private System.Windows.Forms.MainMenu menuMain;
		private System.Windows.Forms.MenuItem mFont;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.MenuItem EditUndo;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.Panel pnlDir;
		private System.Windows.Forms.Panel pnlRename;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Panel pnlPicInfo;
		private Picnam1.PicturePanel pnlPic;
		private System.Windows.Forms.Panel pnlText;
		private System.Windows.Forms.ListView lbxPictures;
		private System.Windows.Forms.ColumnHeader Filename;
		private System.Windows.Forms.ColumnHeader Size;
		private System.Windows.Forms.ColumnHeader Modified;
		private System.Windows.Forms.MenuItem mNewWindow;
		private System.Windows.Forms.ImageList thumbList;
		private System.Windows.Forms.MenuItem ViewMenu;
		private System.Windows.Forms.MenuItem DetailView;
		private System.Windows.Forms.MenuItem ThumbnailView;
		private System.Windows.Forms.Label ItemCount;
		private System.Windows.Forms.ContextMenu listBoxMenu;
		private System.Windows.Forms.MenuItem mOpenNewWindow;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mEditPhoto;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mConfigEditor;
		private System.Windows.Forms.MenuItem cmEditImage;


		string defaultText;
		string InfoFile;
		PicnamFileset CurrentFile;
		ListViewItem CurrentItem;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.StatusBarPanel statusBarSpacer2;
		private System.Windows.Forms.MenuItem InsertTemplate;
		private System.Windows.Forms.ColumnHeader Date;
		private System.Windows.Forms.StatusBarPanel statusBarDate;
		private System.Windows.Forms.MenuItem mTools;
		private System.Windows.Forms.MenuItem mClearHistory;
		private System.Windows.Forms.Button PrevPic;
		private System.Windows.Forms.Button NextPic;
		private System.Windows.Forms.MenuItem menuItem10;
		ImageList largeImageList;
		/// <summary>
		/// Top visible item and scan index from the previous thumbnail callback, used to resume the
		/// search after the last spot instead of restarting it.
		/// </summary>
		ListViewItem previousTopItem;
		int previousIxItem;
		int md;
		FileSystemWatcher fsWatch;
		string licenceParameters;
		ListViewItem MouseCurrentItem;
		ProgressDialog progressDialog;
		private System.Windows.Forms.TextBox tbxInfo;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void btnCancelClick(object sender, System.EventArgs e)
		{
			// reset the newname textbox
			tbxNewname.Text = Path.GetFileNameWithoutExtension(CurrentFile.Name);
		}

		private void CloseApp(object sender, System.EventArgs e)
		{
			Close();
		}

		private System.Collections.ArrayList FilesTagged() {
			// Returns null rather than an empty list when nothing is checked, so callers must test
			// for null; the list holds ListViewItems, not files.
			if (lbxPictures.CheckedItems.Count == 0) {
				return null;
			}
			 
			else  {
				System.Collections.ArrayList taggedFiles = new System.Collections.ArrayList();  

				for (int	i=0;i<lbxPictures.CheckedItems.Count;i++) {
					taggedFiles.Add(lbxPictures.CheckedItems[i]); 
				}
				return taggedFiles;
			}
		}

		void LoadThumbNails() {
			LoadThumbNailDelegate d = null;
			ThumbnailLoader thumbnailLoader = null;

			// An empty list starts nothing. The delegate goes in as the async state so that
			// LoadThumbCallback can call EndInvoke on it.
			if (lbxPictures.Items.Count > 0) {
				thumbnailLoader = new ThumbnailLoader();
				d = new LoadThumbNailDelegate(thumbnailLoader.LoadThumbNail);
				d.BeginInvoke(currentdirectory, fileOperationLock, lbxPictures, lbxPictures.Items[0], lbxPictures.LargeImageList.Images, new AsyncCallback(LoadThumbCallback), d);

			}


		}

		/// <summary>
		/// Runs after each thumbnail load, picks the next item that still shows no image and starts
		/// its load, so each chain has one load in flight at a time.
		/// </summary>
		private void LoadThumbCallback(IAsyncResult ar) { 
			LoadThumbCallbackDelegate d = null;
			object[] args;
			AsyncResult result;
			LoadThumbNailDelegate ltn;
			PicnamDirectory loadedDirectory;
			ListViewItem item;
			ListViewItem nextItem;
			int ixItem;
	
			args = null;
			result = null;
			ltn = null;
			loadedDirectory = null;
			item = null;
			nextItem = null;
 
			// if InvokeRequired then callback must be executed in main thread
			// this requires us to dispatch the callback to the main thread using BeginInvoke
			if (lbxPictures.InvokeRequired) { // Callback is not in main UI thread - so we dispatch it to main thread
				d = new LoadThumbCallbackDelegate(LoadThumbCallback);
				args = new object[1];
				args[0] = ar;
				// Re-enters this method on the UI thread with the same IAsyncResult, so EndInvoke
				// and all control access happen there.
				this.BeginInvoke(d, args);
			}
			else {
				// the following code will always execute in the main UI thread
				result = (AsyncResult)ar;
				ltn = (LoadThumbNailDelegate)result.AsyncState;
				// EndInvoke gives the directory the load was started for, and it rethrows any
				// exception raised on the worker thread.
				loadedDirectory = ltn.EndInvoke(ar);
				// only do something if the current directory has not changed since we loaded this file
				if (loadedDirectory == currentdirectory) {
					// find next item without an image assigned to it
					item = FindFirstItem(lbxPictures);
					if (item != null) {
						if (item.ImageIndex == -1) {
							nextItem = item;
						}
						else {
							// If the top item has not changed since the last callback, the scan
							// resumes one past where it stopped before. Otherwise it starts just
							// after the new top item, so items near the view fill first.
							if (item == previousTopItem) {
								ixItem = previousIxItem + 1;
							}
							else {
								previousTopItem = item;
								ixItem = item.Index + 1;
							}
							// Wraps to the start: with 10 items and the top item at index 9, the
							// scan begins at index 0.
							if (ixItem > lbxPictures.Items.Count-1) {
								ixItem = 0;
							}

							// Walks forward with wraparound until it finds an item with no image
							// or comes back to the top item. Example: 10 items, top at 3, all done
							// except index 1, gives the path 4 to 9, then 0, then 1.
							while ((lbxPictures.Items[ixItem].ImageIndex != -1)  &&
								(ixItem != item.Index)){
								ixItem = ixItem + 1;
								if (ixItem > lbxPictures.Items.Count-1) {
									ixItem = 0;
								}
							}
							previousIxItem = ixItem;

							// If every item already has an image, the loop stops on the top item,
							// nextItem stays null and the chain ends.
							if (lbxPictures.Items[ixItem].ImageIndex == -1) {
								nextItem = lbxPictures.Items[ixItem];
							}
						}
					}

					if (nextItem != null)  {
						ThumbnailLoader thumbnailLoader;

						thumbnailLoader = new ThumbnailLoader();
						ltn = new LoadThumbNailDelegate(thumbnailLoader.LoadThumbNail);
						// currentdirectory equals loadedDirectory here, so the next load belongs
						// to the same folder.
						ltn.BeginInvoke(currentdirectory, fileOperationLock, lbxPictures, nextItem, lbxPictures.LargeImageList.Images, new AsyncCallback(LoadThumbCallback),ltn);
					}
				}
			}
		}


		ListViewItem FindFirstItem(ListView lv) {
			ListViewItem item = null;
			int x, y;
			if (lv.Items.Count == 0) {
				return null;
			}
			// don't bother trying to guess the first item if this is a detail view
			if (lv.View == View.Details) {
				// Detail view exposes TopItem directly, so no probing is needed.
				return lv.TopItem; 

			}

			// try a few different locations to find an item
			x = Math.Min(50, lv.ClientSize.Width);
			for (y = 40; (y < lv.ClientSize.Height) && (item == null); y = y + 10) {
				item = lv.GetItemAt(x, y);
			}
			// if item is still null grab the first one we can find
			if ((item == null) && (lv.Items.Count > 0)) {
				item = lv.Items[0];
			}
			return item;
		}



		private void UndoEdit(object sender, System.EventArgs e)
		{
			// Undo applies only to the comment box; the rename box is left alone.
			if (tbxInfo.Focused) {
				tbxInfo.Undo();
			}
		}
		private void OpenDirectory(object sender, System.EventArgs e)
		{
			// CheckAndSave returning false stops the folder change, leaving the current folder and
			// its unsaved edits in place.
			if (CheckAndSave())  {	 
				// Makes the dialog's starting path absolute, resolving a relative path against the
				// process's current directory.
				folderBrowserDialog1.SelectedPath = Path.GetFullPath(folderBrowserDialog1.SelectedPath);

				if (folderBrowserDialog1.ShowDialog() == DialogResult.OK) {
					LoadDirectory(new PicnamDirectory(folderBrowserDialog1.SelectedPath));
				}
			}
		}

		private void ReloadList(object sender, System.EventArgs e)
		{
			if (CheckAndSave())  { 
				LoadDirectory(currentdirectory);
			}
		}

		private void RetrieveValue(object sender, System.EventArgs e)
		{
			// previousnewname stays null until a name has been stored, and then the menu does
			// nothing.
			if (previousnewname != null) {
				tbxNewname.Text = previousnewname;
				tbxNewname.SelectAll();
			}
		}


		void SetDirectoryControlsEnabled(bool value) {
			btnRefresh.Enabled = value; 
			btnPrev.Enabled = value;
			btnNext.Enabled = value;
		}

		void SetPictureControlsEnabled(bool value) {		
			btnOK.Enabled = value;
			btnCancel.Enabled = value;
			tbxInfo.Enabled = value;
			tbxNewname.Enabled = value;
		}

		private void ShowAbout(object sender, System.EventArgs e)
		{
			About aboutDlg = null; 
			Infralution.Licensing.EncryptedLicense license;
			License license2;

			license = null; 
			aboutDlg = new About(); 
			// The provider parameters must be set before LicenseManager.IsValid, which uses the
			// provider named in Form1's LicenseProvider attribute.
			Infralution.Licensing.EncryptedLicenseProvider.SetParameters(licenceParameters);
			license2 = null;
			if (LicenseManager.IsValid(typeof(Form1), this, out license2)) 
			{
				// The cast to the encrypted license type is needed to read the serial number and
				// product info.
				license = (Infralution.Licensing.EncryptedLicense) license2;
				aboutDlg.Licensed = true;
				aboutDlg.LicenseSerial = license.SerialNo;
				aboutDlg.LicenseProductInfo = license.ProductInfo;
			}
			else
			{
				aboutDlg.Licensed = false;
			}
			 
			aboutDlg.ShowDialog(this);  
		}

	
		private void TagUntag(object sender, System.EventArgs e) {
			// One handler serves three menu items, told apart by comparing sender with each item;
			// Toggle flips only the first selected item.
			if (sender == ToggleFile) {
				if (lbxPictures.SelectedItems.Count > 0) {
					lbxPictures.Items[lbxPictures.SelectedIndices[0]].Checked = !(lbxPictures.Items[lbxPictures.SelectedIndices[0]].Checked);
				}

			}
			else {
				if (sender == TagAll) {
					for (int	i=0;i<lbxPictures.Items.Count;i++) {
						// Only items whose state differs are assigned.
						if (lbxPictures.Items[i].Checked == false) {
							lbxPictures.Items[i].Checked = true;
						}
						 
					}
				}
				else if (sender == UntagAll) {
					for (int	i=0;i<lbxPictures.Items.Count;i++) {
						if (lbxPictures.Items[i].Checked == true) {
							lbxPictures.Items[i].Checked = false;
						}
						 
					}
				}
			}
		}

		private void OnFormResize(object sender, System.EventArgs e)
		{
			// Bounds are stored only in Normal state, so windowbounds keeps the last restored size
			// and position while the window is maximized or minimized.
			if (WindowState == FormWindowState.Normal) {
				windowbounds = DesktopBounds;
			}
		}

		private void OnFormMove(object sender, System.EventArgs e)
		{
			if (WindowState == FormWindowState.Normal) {
				windowbounds = DesktopBounds;
			}
		}

		private void OnEditMenuPopup(object sender, System.EventArgs e)
		{
			// Recomputed each time the menu opens, so the items follow the current focus,
			// selection and clipboard contents.
			if (tbxInfo.Focused && tbxInfo.CanUndo) {
				EditUndo.Enabled = true;
			}
			else {
				EditUndo.Enabled = false;
			}
			if ((tbxNewname.Focused && tbxNewname.SelectionLength > 0) || 
				(tbxInfo.Focused && tbxInfo.SelectionLength > 0)) {
				EditCut.Enabled = true;
				EditCopy.Enabled = true;
			}
			else {
				EditCut.Enabled = false;
				EditCopy.Enabled = false;
			}
			// Paste is offered only when one of the two text boxes has focus and the clipboard
			// holds text.
			if ((tbxNewname.Focused || tbxInfo.Focused) && Clipboard.GetDataObject() != null && (Clipboard.GetDataObject().GetDataPresent(DataFormats.StringFormat))) {
				
					EditPaste.Enabled = true;

			}
			else {
					EditPaste.Enabled = false;
			}
			// Retrieve enabled if tbxNewname Focused and last rename available
			if (tbxNewname.Focused && previousnewname != null) {
				Retrieve.Enabled = true;
			}
			else {
				Retrieve.Enabled = false;
			}

			if (CurrentFile != null) {
				mEditPhoto.Enabled = true;
			}
			else {
				mEditPhoto.Enabled = false;
			}

			if (tbxInfo.Focused) {
				InsertTemplate.Enabled = true;
			}
			else {
				InsertTemplate.Enabled = false;
			}
		}

		private void OnTagMenuPopup(object sender, System.EventArgs e)
		{
			if (lbxPictures.Items.Count > 0) {
				TagAll.Enabled = true;
				UntagAll.Enabled = true;
			}
			else {
				TagAll.Enabled = false;
				UntagAll.Enabled = false;
			}
			if (lbxPictures.SelectedItems.Count != 0) {
				ToggleFile.Enabled = true;
			}
			else {
				ToggleFile.Enabled = false;
			}

			// Move, copy, delete and bulk rename act on checked items, so they need at least one
			// checked item.
			if (lbxPictures.CheckedItems.Count > 0) {
				MoveTagged.Enabled = true;  
				CopyTagged.Enabled = true;
				DeleteTagged.Enabled = true;
				MenuBulkRename.Enabled = true;
			}
			else {
				MoveTagged.Enabled = false;
				CopyTagged.Enabled = false;
				DeleteTagged.Enabled = false;
				MenuBulkRename.Enabled = false;
			}
		}
		
		private void OnFileMenuPopup(object sender, System.EventArgs e)
		{
			if (currentdirectory != null) {
				mRefresh.Enabled = true;
				mNext.Enabled = true;
				mPrevious.Enabled = true;

				if (lbxPictures.SelectedItems.Count > 0) {
					mNewWindow.Enabled = true;
					// Based on the first selected index; with 5 items and index 4 selected, Next
					// is disabled and Previous enabled.
					if (lbxPictures.SelectedIndices[0] < lbxPictures.Items.Count-1) {
						MenuNextPic.Enabled = true;
					}
					else {
						MenuNextPic.Enabled = false;
					}
					if (lbxPictures.SelectedIndices[0] > 0) {
						MenuPreviousPic.Enabled = true;
					}
					else {
						MenuPreviousPic.Enabled = false;
					}
				}
				else {
					MenuNextPic.Enabled = false;
					MenuPreviousPic.Enabled = false; 
					mNewWindow.Enabled = false;

				}

			}
			else {
				mRefresh.Enabled = false;
				mNext.Enabled = false;
				mPrevious.Enabled = false;
				MenuPreviousPic.Enabled = false;
				MenuNextPic.Enabled = false;
				mNewWindow.Enabled = false;
			}

		}


		private void OnClickNextPic(object sender, System.EventArgs e)
		{
			if (lbxPictures.SelectedItems.Count > 0) { 
				int index = lbxPictures.SelectedIndices[0];
				if (index < lbxPictures.Items.Count-1)  {
					// The neighbour is selected before the current item is cleared, so the
					// selection is never empty between the two steps; at either end nothing
					// changes.
					lbxPictures.Items[index+1].Selected = true;
					lbxPictures.Items[index].Selected = false;
				}

			}
		}

		private void OnClickPreviousPic(object sender, System.EventArgs e)
		{
			if (lbxPictures.SelectedItems.Count > 0) { 
				int index = lbxPictures.SelectedIndices[0];
				if (index > 0)  {
					lbxPictures.Items[index-1].Selected = true;
					lbxPictures.Items[index].Selected = false;
				}
			}
		}

		private void OnSplitter2Move(object sender, SplitterEventArgs e)
		{
			// Blank comment text leaves cySplit unchanged, so the collapsed position set in
			// OnTbxInfoLeave is not stored as the user's choice.
			if (HaveCommentText()) {
				cySplit = splitter2.SplitPosition;
			}
		}

		private void FontSelect(object sender, System.EventArgs e)
		{	
			FontDialog dlgFont = new FontDialog();
			dlgFont.Font =tbxInfo.Font;

			if (dlgFont.ShowDialog() == DialogResult.OK) { 
				tbxInfo.Font = dlgFont.Font;
			}
			// Runs even when the dialog is cancelled, so the minimum size always matches the
			// current font.
			SetTbxInfoSize();
		}

		private void OnTbxInfoEnter(object sender, System.EventArgs e)
		{
			// Expands the comment panel to the saved height while the user edits it.
			splitter2.SplitPosition = cySplit;
			if (HaveCommentText())  {
				// With existing text, the caret moves to the start with nothing selected.
				tbxInfo.SelectionStart = 0;
				tbxInfo.SelectionLength = 0;
			}
				 
		}

		private void OnTbxInfoLeave(object sender, System.EventArgs e)
		{
			if (HaveCommentText() == false)  { // need to reset panel
				// Blank comment text collapses the panel back to its minimum height.
				splitter2.SplitPosition = splitter2.MinSize;
			}
		}
		// dynamically calculate Text box min size based on height of font
		void SetTbxInfoSize() {
			// Example: PreferredHeight 20 plus a splitter height of 3 gives 23; a split position
			// below 23 is raised to it and 23 becomes the new MinSize.
			int minInfoPanelSize = tbxInfo.PreferredHeight + splitter2.Height;
			if (splitter2.SplitPosition < minInfoPanelSize) 
				splitter2.SplitPosition = minInfoPanelSize;
			splitter2.MinSize = minInfoPanelSize;
		} 
		#region "Utility methods"

		bool CheckAndSave() {
			// The no-argument form always passes true.
			return CheckAndSave(true);
		}

		bool HaveCommentText() {
			// Whitespace-only text counts as no comment.
			return (tbxInfo.Text.Trim().Length != 0);
		}

		int CurrentIndex()  {
			// Returns -1 when CurrentItem is null or no longer in the list.
			return lbxPictures.Items.IndexOf(CurrentItem);
		}

		void UpdateList(int ixItem, PicnamFileset file ) {
			// Only the item's main text (the Filename column) is updated; other columns keep their
			// values.
			lbxPictures.Items[ixItem].Text = file.Name;
		}



		#endregion

		#region "List box column header click handler"
		private void LbxColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			ListViewItem selectedItem = null;
			if (lbxPictures.SelectedItems.Count > 0) {
				selectedItem = CurrentItem;
			}

			// Clicking the sorted column again flips its direction, and a new column starts
			// ascending; clicking Size twice gives ascending, then descending. Module keeps this
			// state between clicks.
			if (e.Column == Module.iColumn)
			{
				if (Module.Sorting == SortOrder.Ascending) {
					Module.Sorting = SortOrder.Descending;
				}
				else {
				  Module.Sorting =  SortOrder.Ascending; 
				}
			}
			else
			{ 			
				Module.Sorting =  SortOrder.Ascending;
			}
			Module.iColumn = e.Column;

			// A new comparer is built each time because column and direction are fixed when it is
			// constructed.
			lbxPictures.ListViewItemSorter = new ListViewItemComparer(e.Column, Module.Sorting);

			lbxPictures.Sort(); 

			SetColumnHeaders(e.Column, Module.Sorting);

		}
		#endregion
		#region "List Box Event Handlers"

		private void OnViewInNewWindow(object sender, System.EventArgs e)
		{
			// Passes the image already shown in the picture panel together with the current file.
			OpenNewWindow(pnlPic.Image, CurrentFile);
		}

		// This method assumes the file is already loaded in the picture box and the information is current
		private void OpenNewWindow(Bitmap windowImage, PicnamFileset file) {
			// The caller supplies the image, so nothing is read from disk here; the status bar
			// gets the full path and the title gets the bare name.
			PictureForm pictureForm = new PictureForm(); 

			// load current image into form
			pictureForm.PPanel.Image=windowImage;          
			// load filename into status bar            
			pictureForm.SBar.Text=file.FullName; 
			// Set form Title to file name
			pictureForm.Text = file.Name;
			// show the new window
			pictureForm.Show();
		}




		private void OnViewPopup(object sender, System.EventArgs e)
		{
			// set checkmarks on menu items
			if (lbxPictures.View == View.Details) {
				DetailView.Checked = true;
				ThumbnailView.Checked = false;
			}
			else {
				ThumbnailView.Checked = true;
				DetailView.Checked = false;
			} 
		}

		private void OnDetailViewClick(object sender, System.EventArgs e)
		{
			lbxPictures.View = View.Details;
		}

		private void OnThumbnailViewClick(object sender, System.EventArgs e)
		{
			lbxPictures.View = View.LargeIcon;
		}

		private void OnListBoxMenuPopup(object sender, System.EventArgs e)
		{
			if (lbxPictures.SelectedItems.Count > 0) {
				mOpenNewWindow.Enabled = true;
			}
			else {
				mOpenNewWindow.Enabled = false;
			}
			// edit item
			if (CurrentFile != null) {
				cmEditImage.Enabled = true;
			}
			else {
				cmEditImage.Enabled = false;
			}
		}

		private void OpenInNewWindow(object sender, System.EventArgs e)
		{
			PicnamFileset newfile = null; 
			// Opens one window per selected item, using the PicnamFileset stored in each item's
			// Tag.
			for (int	i=0;i<lbxPictures.SelectedIndices.Count;i++) {
				newfile = (PicnamFileset)(lbxPictures.Items[lbxPictures.SelectedIndices[i]].Tag);
				OpenNewWindow(newfile);
			}
		}

		#endregion

		#region "File and Directory Dialog Code"

		// disable directory watcher
		void DisableFSWatch()
		{
			// Stops raising events but keeps the watcher; does nothing if no watcher exists yet.
			if (fsWatch != null) {
				fsWatch.EnableRaisingEvents = false;
			} 
		}

		
		private void OnConfigureEditorClick(object sender, System.EventArgs e)
		{
			Form form = new ConfigEdit(); 

			form.ShowDialog(this);  

		}

		private void OnWatchedFileChanged(object sender, FileSystemEventArgs e)
		{
			object[] args;
			OnWatchedFileChangedDelegate d = null;

			args = null;
			// Watcher events arrive off the UI thread. The one-second sleep runs on that thread,
			// and then the same arguments are re-posted to the UI thread.
			if (lbxPictures.InvokeRequired) { // Callback is not in main UI thread - so we dispatch it to main thread
				// add a one-second delay, to give editor time to finish saving the file
				Module.Sleep(1000);
				d = new OnWatchedFileChangedDelegate(OnWatchedFileChanged);
				args = new object[2];
				args[0] = sender;
				args[1] = e;
				this.BeginInvoke(d, args);
			}
			else {
			
				// Reloads whatever file is current, whichever path e names.
				LoadPicture(CurrentFile, CurrentItem);

				// The new thumbnail is appended, not replaced, and the current item is pointed at
				// the last index; the old image stays in the list.
				lbxPictures.LargeImageList.Images.Add(CurrentFile.Thumbnail);
				lbxPictures.Items[CurrentIndex()].ImageIndex = lbxPictures.LargeImageList.Images.Count-1;
				 
			}
		}


		private void MoveCopyDeleteCallback(System.IAsyncResult ar) { 
			MoveCopyDeleteCallbackDelegate d = null;
			object[] args;
			AsyncResult result;
			MoveCopyDeleteDelegate mcd;

			args = null;
			result = null;
			mcd = null;

			// Sleeps one second on the worker thread, then re-posts itself to the UI thread.
			if (this.InvokeRequired) { // Callback is not in main UI thread - so we dispatch it to main thread
				System.Threading.Thread.Sleep(1000);
				d = new MoveCopyDeleteCallbackDelegate(MoveCopyDeleteCallback);
				args = new object[1];
				args[0] = ar;
				this.BeginInvoke(d, args);
			}
			else {
				result = (AsyncResult)ar;
				// Unlike the thumbnail chain, the delegate is taken from AsyncDelegate, not the
				// async state.
				mcd = (MoveCopyDeleteDelegate)result.AsyncDelegate;
				// EndInvoke rethrows any exception from the background operation, and in that case
				// the Close call below is not reached.
				mcd.EndInvoke(ar);
				 
				progressDialog.Close();
			}
	
		}

		private void ClickChangePic(object sender, System.EventArgs e)
		{
			if (lbxPictures.SelectedItems.Count > 0) { 
				int index = lbxPictures.SelectedIndices[0];
				// One handler serves both buttons, told apart by sender; at either end of the list
				// the selection stays put.
				if (sender == PrevPic) {
					if (index > 0)  {
						lbxPictures.Items[index-1].Selected = true;
						lbxPictures.Items[index].Selected = false;
					}
				}
				else if (sender == NextPic) {
					if (index < lbxPictures.Items.Count-1)  {
						lbxPictures.Items[index+1].Selected = true;
						lbxPictures.Items[index].Selected = false;
					}			
				}
				// Focus always goes back to the rename box with its text selected, so typing
				// replaces the whole name.
				ActiveControl = tbxNewname;
				tbxNewname.SelectAll(); 
			}
		}
		#endregion

	}
}
