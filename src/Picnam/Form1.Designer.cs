using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Picnam {
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// The application's settings: HKEY_CURRENT_USER\Software\Picnam.
		/// </summary>
		internal const string SettingsKey = @"Software\Picnam";

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			ImageMenu = new PicturePanelViewMenu(pnlPic);
			menuMain.MenuItems.Add(4, ImageMenu);
			fileOperationLock = new object();
			nextFileLock = new object();
			cySplit = 96;
			// a placeholder: the licence provider stand-in reads nothing from it
			licenceParameters = "Picnam";
			SetTbxInfoSize();
			SetDirectoryControlsEnabled(false);
			SetPictureControlsEnabled(false);
			LoadSettings();
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new Form1());
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.menuMain = new System.Windows.Forms.MainMenu();
			this.mFile = new System.Windows.Forms.MenuItem();
			this.mOpenFolder = new System.Windows.Forms.MenuItem();
			this.mRefresh = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.mNext = new System.Windows.Forms.MenuItem();
			this.mPrevious = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.MenuNextPic = new System.Windows.Forms.MenuItem();
			this.MenuPreviousPic = new System.Windows.Forms.MenuItem();
			this.mNewWindow = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.Exit = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.EditUndo = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.EditCut = new System.Windows.Forms.MenuItem();
			this.EditCopy = new System.Windows.Forms.MenuItem();
			this.EditPaste = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.Retrieve = new System.Windows.Forms.MenuItem();
			this.InsertTemplate = new System.Windows.Forms.MenuItem();
			this.mEditPhoto = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.ToggleFile = new System.Windows.Forms.MenuItem();
			this.TagAll = new System.Windows.Forms.MenuItem();
			this.UntagAll = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.MoveTagged = new System.Windows.Forms.MenuItem();
			this.CopyTagged = new System.Windows.Forms.MenuItem();
			this.DeleteTagged = new System.Windows.Forms.MenuItem();
			this.MenuBulkRename = new System.Windows.Forms.MenuItem();
			this.ViewMenu = new System.Windows.Forms.MenuItem();
			this.DetailView = new System.Windows.Forms.MenuItem();
			this.ThumbnailView = new System.Windows.Forms.MenuItem();
			this.mFont = new System.Windows.Forms.MenuItem();
			this.mTools = new System.Windows.Forms.MenuItem();
			this.mConfigEditor = new System.Windows.Forms.MenuItem();
			this.mClearHistory = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.mOpenNewWindow = new System.Windows.Forms.MenuItem();
			this.cmEditImage = new System.Windows.Forms.MenuItem();
			this.listBoxMenu = new System.Windows.Forms.ContextMenu();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.folderBrowserDialog2 = new System.Windows.Forms.FolderBrowserDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.thumbList = new System.Windows.Forms.ImageList(this.components);
			this.pnlDir = new System.Windows.Forms.Panel();
			this.btnOpenFolder = new System.Windows.Forms.Button();
			this.btnRefresh = new System.Windows.Forms.Button();
			this.btnPrev = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.ItemCount = new System.Windows.Forms.Label();
			this.lbxPictures = new System.Windows.Forms.ListView();
			this.Filename = new System.Windows.Forms.ColumnHeader();
			this.Size = new System.Windows.Forms.ColumnHeader();
			this.Modified = new System.Windows.Forms.ColumnHeader();
			this.Date = new System.Windows.Forms.ColumnHeader();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.pnlRename = new System.Windows.Forms.Panel();
			this.lbNewName = new System.Windows.Forms.Label();
			this.tbxNewname = new System.Windows.Forms.ComboBox();
			this.extension = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.PrevPic = new System.Windows.Forms.Button();
			this.NextPic = new System.Windows.Forms.Button();
			this.pnlPicInfo = new System.Windows.Forms.Panel();
			this.pnlPic = new Picnam1.PicturePanel();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.pnlText = new System.Windows.Forms.Panel();
			this.tbxInfo = new System.Windows.Forms.TextBox();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarCurrentStatus = new System.Windows.Forms.StatusBarPanel();
			this.statusBarSizeLabel = new System.Windows.Forms.StatusBarPanel();
			this.statusBarSize = new System.Windows.Forms.StatusBarPanel();
			this.statusBarSpacer1 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarImageLabel = new System.Windows.Forms.StatusBarPanel();
			this.statusBarImageWidth = new System.Windows.Forms.StatusBarPanel();
			this.statusBarImageHeight = new System.Windows.Forms.StatusBarPanel();
			this.statusBarSpacer2 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarDisplayLabel = new System.Windows.Forms.StatusBarPanel();
			this.statusBarDisplayWidth = new System.Windows.Forms.StatusBarPanel();
			this.statusBarDisplayHeight = new System.Windows.Forms.StatusBarPanel();
			this.statusBarDisplayPercent = new System.Windows.Forms.StatusBarPanel();
			this.statusBarDate = new System.Windows.Forms.StatusBarPanel();
			this.pnlDir.SuspendLayout();
			this.pnlMain.SuspendLayout();
			this.pnlRename.SuspendLayout();
			this.pnlPicInfo.SuspendLayout();
			this.pnlText.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuMain
			// 
			this.menuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mFile,
																					 this.menuItem3,
																					 this.menuItem6,
																					 this.ViewMenu,
																					 this.mTools,
																					 this.menuItem12});
			// 
			// mFile
			// 
			this.mFile.Index = 0;
			this.mFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									  this.mOpenFolder,
																									  this.mRefresh,
																									  this.menuItem7,
																									  this.mNext,
																									  this.mPrevious,
																									  this.menuItem4,
																									  this.MenuNextPic,
																									  this.MenuPreviousPic,
																									  this.mNewWindow,
																									  this.menuItem10,
																									  this.Exit});
			this.mFile.Text = "&File";
			this.mFile.Popup += new System.EventHandler(this.OnFileMenuPopup);
			// 
			// mOpenFolder
			// 
			this.mOpenFolder.Index = 0;
			this.mOpenFolder.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mOpenFolder.Text = "&Open Folder...";
			this.mOpenFolder.Click += new System.EventHandler(this.OpenDirectory);
			// 
			// mRefresh
			// 
			this.mRefresh.Index = 1;
			this.mRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.mRefresh.Text = "&Refresh";
			this.mRefresh.Click += new System.EventHandler(this.ReloadList);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 2;
			this.menuItem7.Text = "-";
			// 
			// mNext
			// 
			this.mNext.Index = 3;
			this.mNext.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftN;
			this.mNext.Text = "Ne&xt Folder";
			this.mNext.Click += new System.EventHandler(this.ChangeDirectory);
			// 
			// mPrevious
			// 
			this.mPrevious.Index = 4;
			this.mPrevious.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftP;
			this.mPrevious.Text = "Pre&vious Folder";
			this.mPrevious.Click += new System.EventHandler(this.ChangeDirectory);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 5;
			this.menuItem4.Text = "-";
			// 
			// MenuNextPic
			// 
			this.MenuNextPic.Index = 6;
			this.MenuNextPic.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.MenuNextPic.Text = "&Next Picture";
			this.MenuNextPic.Click += new System.EventHandler(this.OnClickNextPic);
			// 
			// MenuPreviousPic
			// 
			this.MenuPreviousPic.Index = 7;
			this.MenuPreviousPic.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.MenuPreviousPic.Text = "&Previous Picture";
			this.MenuPreviousPic.Click += new System.EventHandler(this.OnClickPreviousPic);
			// 
			// mNewWindow
			// 
			this.mNewWindow.Index = 8;
			this.mNewWindow.Text = "View in New &Window";
			this.mNewWindow.Click += new System.EventHandler(this.OnViewInNewWindow);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 9;
			this.menuItem10.Text = "-";
			// 
			// Exit
			// 
			this.Exit.Index = 10;
			this.Exit.Text = "E&xit";
			this.Exit.Click += new System.EventHandler(this.CloseApp);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									  this.EditUndo,
																									  this.menuItem8,
																									  this.EditCut,
																									  this.EditCopy,
																									  this.EditPaste,
																									  this.menuItem1,
																									  this.Retrieve,
																									  this.InsertTemplate,
																									  this.mEditPhoto});
			this.menuItem3.Text = "&Edit";
			this.menuItem3.Popup += new System.EventHandler(this.OnEditMenuPopup);
			// 
			// EditUndo
			// 
			this.EditUndo.Index = 0;
			this.EditUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.EditUndo.Text = "&Undo";
			this.EditUndo.Click += new System.EventHandler(this.UndoEdit);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 1;
			this.menuItem8.Text = "-";
			// 
			// EditCut
			// 
			this.EditCut.Index = 2;
			this.EditCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.EditCut.Text = "Cu&t";
			this.EditCut.Click += new System.EventHandler(this.EditClipboard);
			// 
			// EditCopy
			// 
			this.EditCopy.Index = 3;
			this.EditCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.EditCopy.Text = "&Copy";
			this.EditCopy.Click += new System.EventHandler(this.EditClipboard);
			// 
			// EditPaste
			// 
			this.EditPaste.Index = 4;
			this.EditPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.EditPaste.Text = "&Paste";
			this.EditPaste.Click += new System.EventHandler(this.EditClipboard);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 5;
			this.menuItem1.Text = "-";
			// 
			// Retrieve
			// 
			this.Retrieve.Index = 6;
			this.Retrieve.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			this.Retrieve.Text = "&Retrieve Last Name";
			this.Retrieve.Click += new System.EventHandler(this.RetrieveValue);
			// 
			// InsertTemplate
			// 
			this.InsertTemplate.Index = 7;
			this.InsertTemplate.Shortcut = System.Windows.Forms.Shortcut.CtrlT;
			this.InsertTemplate.Text = "&Insert Template";
			this.InsertTemplate.Click += new System.EventHandler(this.OnInsertTemplate);
			// 
			// mEditPhoto
			// 
			this.mEditPhoto.Index = 8;
			this.mEditPhoto.Text = "Edit P&hoto";
			this.mEditPhoto.Click += new System.EventHandler(this.OnEditPhoto);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 2;
			this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									  this.ToggleFile,
																									  this.TagAll,
																									  this.UntagAll,
																									  this.menuItem5,
																									  this.MoveTagged,
																									  this.CopyTagged,
																									  this.DeleteTagged,
																									  this.MenuBulkRename});
			this.menuItem6.Text = "&Tag";
			this.menuItem6.Popup += new System.EventHandler(this.OnTagMenuPopup);
			// 
			// ToggleFile
			// 
			this.ToggleFile.Index = 0;
			this.ToggleFile.Shortcut = System.Windows.Forms.Shortcut.CtrlG;
			this.ToggleFile.Text = "&Toggle";
			this.ToggleFile.Click += new System.EventHandler(this.TagUntag);
			// 
			// TagAll
			// 
			this.TagAll.Index = 1;
			this.TagAll.Text = "Tag &All";
			this.TagAll.Click += new System.EventHandler(this.TagUntag);
			// 
			// UntagAll
			// 
			this.UntagAll.Index = 2;
			this.UntagAll.Text = "&Untag All";
			this.UntagAll.Click += new System.EventHandler(this.TagUntag);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 3;
			this.menuItem5.Text = "-";
			// 
			// MoveTagged
			// 
			this.MoveTagged.Index = 4;
			this.MoveTagged.Text = "&Move Tagged...";
			this.MoveTagged.Click += new System.EventHandler(this.OnMoveCopyDeleteTagged);
			// 
			// CopyTagged
			// 
			this.CopyTagged.Index = 5;
			this.CopyTagged.Text = "&Copy Tagged...";
			this.CopyTagged.Click += new System.EventHandler(this.OnMoveCopyDeleteTagged);
			// 
			// DeleteTagged
			// 
			this.DeleteTagged.Index = 6;
			this.DeleteTagged.Text = "&Delete Tagged";
			this.DeleteTagged.Click += new System.EventHandler(this.OnMoveCopyDeleteTagged);
			// 
			// MenuBulkRename
			// 
			this.MenuBulkRename.Index = 7;
			this.MenuBulkRename.Text = "&Bulk Rename";
			this.MenuBulkRename.Click += new System.EventHandler(this.OnBulkRename);
			// 
			// ViewMenu
			// 
			this.ViewMenu.Index = 3;
			this.ViewMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									  this.DetailView,
																									  this.ThumbnailView,
																									  this.mFont});
			this.ViewMenu.Text = "&View";
			this.ViewMenu.Popup += new System.EventHandler(this.OnViewPopup);
			// 
			// DetailView
			// 
			this.DetailView.Index = 0;
			this.DetailView.Text = "&Details";
			this.DetailView.Click += new System.EventHandler(this.OnDetailViewClick);
			// 
			// ThumbnailView
			// 
			this.ThumbnailView.Index = 1;
			this.ThumbnailView.Text = "&Thumbnails";
			this.ThumbnailView.Click += new System.EventHandler(this.OnThumbnailViewClick);
			// 
			// mFont
			// 
			this.mFont.Index = 2;
			this.mFont.Text = "&Font...";
			this.mFont.Click += new System.EventHandler(this.FontSelect);
			// 
			// mTools
			// 
			this.mTools.Index = 4;
			this.mTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									  this.mConfigEditor,
																									  this.mClearHistory});
			this.mTools.Text = "T&ools";
			// 
			// mConfigEditor
			// 
			this.mConfigEditor.Index = 0;
			this.mConfigEditor.Text = "&Configure Editor...";
			this.mConfigEditor.Click += new System.EventHandler(this.OnConfigureEditorClick);
			// 
			// mClearHistory
			// 
			this.mClearHistory.Index = 1;
			this.mClearHistory.Text = "C&lear History";
			this.mClearHistory.Click += new System.EventHandler(this.OnClearHistory);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 5;
			this.menuItem12.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									  this.menuItem13});
			this.menuItem12.Text = "&Help";
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 0;
			this.menuItem13.Text = "&About";
			this.menuItem13.Click += new System.EventHandler(this.ShowAbout);
			// 
			// mOpenNewWindow
			// 
			this.mOpenNewWindow.Index = 0;
			this.mOpenNewWindow.Text = "Open in &New Window";
			this.mOpenNewWindow.Click += new System.EventHandler(this.OpenInNewWindow);
			// 
			// cmEditImage
			// 
			this.cmEditImage.Index = 1;
			this.cmEditImage.Text = "&Edit Image";
			this.cmEditImage.Click += new System.EventHandler(this.OnEditPhoto);
			// 
			// listBoxMenu
			// 
			this.listBoxMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mOpenNewWindow,
																						this.cmEditImage});
			this.listBoxMenu.Popup += new System.EventHandler(this.OnListBoxMenuPopup);
			// 
			// folderBrowserDialog1
			// 
			this.folderBrowserDialog1.Description = "Choose the folder of pictures to open.";
			this.folderBrowserDialog1.ShowNewFolderButton = false;
			// 
			// folderBrowserDialog2
			// 
			this.folderBrowserDialog2.Description = "Choose the folder for the tagged pictures.";
			// 
			// thumbList
			// 
			this.thumbList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.thumbList.ImageSize = new System.Drawing.Size(PicnamFileset.ThumbnailSize, PicnamFileset.ThumbnailSize);
			// 
			// pnlDir
			// 
			this.pnlDir.Controls.Add(this.lbxPictures);
			this.pnlDir.Controls.Add(this.ItemCount);
			this.pnlDir.Controls.Add(this.label1);
			this.pnlDir.Controls.Add(this.btnNext);
			this.pnlDir.Controls.Add(this.btnPrev);
			this.pnlDir.Controls.Add(this.btnRefresh);
			this.pnlDir.Controls.Add(this.btnOpenFolder);
			this.pnlDir.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlDir.Location = new System.Drawing.Point(0, 0);
			this.pnlDir.Name = "pnlDir";
			this.pnlDir.Size = new System.Drawing.Size(296, 538);
			this.pnlDir.TabIndex = 0;
			// 
			// btnOpenFolder
			// 
			this.btnOpenFolder.Location = new System.Drawing.Point(4, 4);
			this.btnOpenFolder.Name = "btnOpenFolder";
			this.btnOpenFolder.Size = new System.Drawing.Size(64, 23);
			this.btnOpenFolder.TabIndex = 0;
			this.btnOpenFolder.Text = "&Open...";
			this.toolTip1.SetToolTip(this.btnOpenFolder, "Open a folder of pictures");
			this.btnOpenFolder.Click += new System.EventHandler(this.OpenDirectory);
			// 
			// btnRefresh
			// 
			this.btnRefresh.Location = new System.Drawing.Point(72, 4);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(64, 23);
			this.btnRefresh.TabIndex = 1;
			this.btnRefresh.Text = "&Refresh";
			this.toolTip1.SetToolTip(this.btnRefresh, "Reload the folder");
			this.btnRefresh.Click += new System.EventHandler(this.ReloadList);
			// 
			// btnPrev
			// 
			this.btnPrev.Location = new System.Drawing.Point(140, 4);
			this.btnPrev.Name = "btnPrev";
			this.btnPrev.Size = new System.Drawing.Size(72, 23);
			this.btnPrev.TabIndex = 2;
			this.btnPrev.Text = "<< Folder";
			this.toolTip1.SetToolTip(this.btnPrev, "Previous folder");
			this.btnPrev.Click += new System.EventHandler(this.ChangeDirectory);
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(216, 4);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(72, 23);
			this.btnNext.TabIndex = 3;
			this.btnNext.Text = "Folder >>";
			this.toolTip1.SetToolTip(this.btnNext, "Next folder");
			this.btnNext.Click += new System.EventHandler(this.ChangeDirectory);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.label1.Location = new System.Drawing.Point(4, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(288, 18);
			this.label1.TabIndex = 4;
			// 
			// ItemCount
			// 
			this.ItemCount.Location = new System.Drawing.Point(4, 52);
			this.ItemCount.Name = "ItemCount";
			this.ItemCount.Size = new System.Drawing.Size(288, 18);
			this.ItemCount.TabIndex = 5;
			// 
			// lbxPictures
			// 
			this.lbxPictures.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.lbxPictures.CheckBoxes = true;
			this.lbxPictures.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.Filename,
																						  this.Size,
																						  this.Modified,
																						  this.Date});
			this.lbxPictures.ContextMenu = this.listBoxMenu;
			this.lbxPictures.FullRowSelect = true;
			this.lbxPictures.HideSelection = false;
			this.lbxPictures.LargeImageList = this.thumbList;
			this.lbxPictures.Location = new System.Drawing.Point(4, 72);
			this.lbxPictures.Name = "lbxPictures";
			this.lbxPictures.Size = new System.Drawing.Size(288, 462);
			this.lbxPictures.TabIndex = 6;
			this.lbxPictures.View = System.Windows.Forms.View.Details;
			this.lbxPictures.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.LbxColumnClick);
			this.lbxPictures.SelectedIndexChanged += new System.EventHandler(this.OnSelectedPictureChanged);
			// 
			// Filename
			// 
			this.Filename.Text = "Filename";
			this.Filename.Width = 120;
			// 
			// Size
			// 
			this.Size.Text = "Size";
			this.Size.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Size.Width = 64;
			// 
			// Modified
			// 
			this.Modified.Text = "Modified";
			this.Modified.Width = 120;
			// 
			// Date
			// 
			this.Date.Text = "Date";
			this.Date.Width = 120;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(296, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(4, 538);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// pnlMain
			// 
			this.pnlMain.Controls.Add(this.pnlPicInfo);
			this.pnlMain.Controls.Add(this.pnlRename);
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Location = new System.Drawing.Point(300, 0);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(500, 538);
			this.pnlMain.TabIndex = 2;
			// 
			// pnlRename
			// 
			this.pnlRename.Controls.Add(this.NextPic);
			this.pnlRename.Controls.Add(this.PrevPic);
			this.pnlRename.Controls.Add(this.btnCancel);
			this.pnlRename.Controls.Add(this.btnOK);
			this.pnlRename.Controls.Add(this.extension);
			this.pnlRename.Controls.Add(this.tbxNewname);
			this.pnlRename.Controls.Add(this.lbNewName);
			this.pnlRename.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlRename.Location = new System.Drawing.Point(0, 0);
			this.pnlRename.Name = "pnlRename";
			this.pnlRename.Size = new System.Drawing.Size(500, 60);
			this.pnlRename.TabIndex = 0;
			// 
			// lbNewName
			// 
			this.lbNewName.Location = new System.Drawing.Point(4, 8);
			this.lbNewName.Name = "lbNewName";
			this.lbNewName.Size = new System.Drawing.Size(64, 18);
			this.lbNewName.TabIndex = 0;
			this.lbNewName.Text = "New name:";
			// 
			// tbxNewname
			// 
			this.tbxNewname.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.tbxNewname.Location = new System.Drawing.Point(72, 4);
			this.tbxNewname.Name = "tbxNewname";
			this.tbxNewname.Size = new System.Drawing.Size(216, 21);
			this.tbxNewname.TabIndex = 1;
			// 
			// extension
			// 
			this.extension.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.extension.Location = new System.Drawing.Point(292, 8);
			this.extension.Name = "extension";
			this.extension.Size = new System.Drawing.Size(48, 18);
			this.extension.TabIndex = 2;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnOK.Location = new System.Drawing.Point(344, 4);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.toolTip1.SetToolTip(this.btnOK, "Rename the picture");
			this.btnOK.Click += new System.EventHandler(this.RenamePicture);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.Location = new System.Drawing.Point(420, 4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.toolTip1.SetToolTip(this.btnCancel, "Restore the name");
			this.btnCancel.Click += new System.EventHandler(this.btnCancelClick);
			// 
			// PrevPic
			// 
			this.PrevPic.Location = new System.Drawing.Point(72, 32);
			this.PrevPic.Name = "PrevPic";
			this.PrevPic.Size = new System.Drawing.Size(72, 23);
			this.PrevPic.TabIndex = 5;
			this.PrevPic.Text = "< Previous";
			this.toolTip1.SetToolTip(this.PrevPic, "Previous picture");
			this.PrevPic.Click += new System.EventHandler(this.ClickChangePic);
			// 
			// NextPic
			// 
			this.NextPic.Location = new System.Drawing.Point(148, 32);
			this.NextPic.Name = "NextPic";
			this.NextPic.Size = new System.Drawing.Size(72, 23);
			this.NextPic.TabIndex = 6;
			this.NextPic.Text = "Next >";
			this.toolTip1.SetToolTip(this.NextPic, "Next picture");
			this.NextPic.Click += new System.EventHandler(this.ClickChangePic);
			// 
			// pnlPicInfo
			// 
			this.pnlPicInfo.Controls.Add(this.pnlPic);
			this.pnlPicInfo.Controls.Add(this.splitter2);
			this.pnlPicInfo.Controls.Add(this.pnlText);
			this.pnlPicInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlPicInfo.Location = new System.Drawing.Point(0, 60);
			this.pnlPicInfo.Name = "pnlPicInfo";
			this.pnlPicInfo.Size = new System.Drawing.Size(500, 478);
			this.pnlPicInfo.TabIndex = 1;
			// 
			// pnlPic
			// 
			this.pnlPic.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlPic.Fit = FitType.FitWindow;
			this.pnlPic.Location = new System.Drawing.Point(0, 0);
			this.pnlPic.Name = "pnlPic";
			this.pnlPic.Size = new System.Drawing.Size(500, 378);
			this.pnlPic.TabIndex = 0;
			this.pnlPic.OnSizePicture += new SizePictureEventHandler(this.OnPictureSized);
			// 
			// splitter2
			// 
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter2.Location = new System.Drawing.Point(0, 378);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(500, 4);
			this.splitter2.TabIndex = 1;
			this.splitter2.TabStop = false;
			this.splitter2.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnSplitter2Move);
			// 
			// pnlText
			// 
			this.pnlText.Controls.Add(this.tbxInfo);
			this.pnlText.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlText.Location = new System.Drawing.Point(0, 382);
			this.pnlText.Name = "pnlText";
			this.pnlText.Size = new System.Drawing.Size(500, 96);
			this.pnlText.TabIndex = 2;
			// 
			// tbxInfo
			// 
			this.tbxInfo.AcceptsReturn = true;
			this.tbxInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbxInfo.Location = new System.Drawing.Point(0, 0);
			this.tbxInfo.Multiline = true;
			this.tbxInfo.Name = "tbxInfo";
			this.tbxInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbxInfo.Size = new System.Drawing.Size(500, 96);
			this.tbxInfo.TabIndex = 0;
			this.tbxInfo.Text = "";
			this.tbxInfo.Enter += new System.EventHandler(this.OnTbxInfoEnter);
			this.tbxInfo.Leave += new System.EventHandler(this.OnTbxInfoLeave);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 538);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.statusBarCurrentStatus,
																						 this.statusBarSizeLabel,
																						 this.statusBarSize,
																						 this.statusBarSpacer1,
																						 this.statusBarImageLabel,
																						 this.statusBarImageWidth,
																						 this.statusBarImageHeight,
																						 this.statusBarSpacer2,
																						 this.statusBarDisplayLabel,
																						 this.statusBarDisplayWidth,
																						 this.statusBarDisplayHeight,
																						 this.statusBarDisplayPercent,
																						 this.statusBarDate});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(800, 22);
			this.statusBar.TabIndex = 3;
			// 
			// statusBarCurrentStatus
			// 
			this.statusBarCurrentStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarCurrentStatus.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.statusBarCurrentStatus.Width = 10;
			// 
			// statusBarSizeLabel
			// 
			this.statusBarSizeLabel.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.statusBarSizeLabel.Text = "Size:";
			this.statusBarSizeLabel.Width = 34;
			// 
			// statusBarSize
			// 
			this.statusBarSize.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.statusBarSize.Width = 72;
			// 
			// statusBarSpacer1
			// 
			this.statusBarSpacer1.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.statusBarSpacer1.Width = 8;
			// 
			// statusBarImageLabel
			// 
			this.statusBarImageLabel.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.statusBarImageLabel.Text = "Image:";
			this.statusBarImageLabel.Width = 48;
			// 
			// statusBarImageWidth
			// 
			this.statusBarImageWidth.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.statusBarImageWidth.Width = 44;
			// 
			// statusBarImageHeight
			// 
			this.statusBarImageHeight.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.statusBarImageHeight.Width = 44;
			// 
			// statusBarSpacer2
			// 
			this.statusBarSpacer2.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.statusBarSpacer2.Width = 8;
			// 
			// statusBarDisplayLabel
			// 
			this.statusBarDisplayLabel.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.statusBarDisplayLabel.Text = "Display:";
			this.statusBarDisplayLabel.Width = 56;
			// 
			// statusBarDisplayWidth
			// 
			this.statusBarDisplayWidth.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.statusBarDisplayWidth.Width = 44;
			// 
			// statusBarDisplayHeight
			// 
			this.statusBarDisplayHeight.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.statusBarDisplayHeight.Width = 44;
			// 
			// statusBarDisplayPercent
			// 
			this.statusBarDisplayPercent.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.statusBarDisplayPercent.Width = 44;
			// 
			// statusBarDate
			// 
			this.statusBarDate.Width = 128;
			// 
			// Form1
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(800, 560);
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.pnlDir);
			this.Controls.Add(this.statusBar);
			this.Menu = this.menuMain;
			this.Name = "Form1";
			this.Text = "Picnam";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnFormClosing);
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.Move += new System.EventHandler(this.OnFormMove);
			this.Resize += new System.EventHandler(this.OnFormResize);
			this.pnlDir.ResumeLayout(false);
			this.pnlMain.ResumeLayout(false);
			this.pnlRename.ResumeLayout(false);
			this.pnlPicInfo.ResumeLayout(false);
			this.pnlText.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
