/*
 * Opens Form1 on temporary folders of generated pictures and checks, through its fields and status
 * bar, what the main window shows. The behaviour covered is the menus and list layout, listing,
 * selecting and stepping through pictures, saving comments, thumbnails, sorting, the picture
 * panel's turning and zooming, and opening pictures in separate windows. Private handlers are
 * reached through Helpers.Call, and modal dialogs through Helpers.AnswerDialogs.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Picnam.Tests {
	public class MainWindowTests {
		[Fact]
		public void StartLaysOutMenusAndList() {
			Form1 form = new Form1();
			form.Show();
			Helpers.Pump();
			ArrayList menus = new ArrayList();
			foreach (MenuItem item in form.Menu.MenuItems) {
				// The ampersands that mark the menu access keys are stripped, so only the visible
				// captions are compared.
				menus.Add(item.Text.Replace("&", ""));
			}
			Assert.Equal(new string[] {"File", "Edit", "Tag", "View", "Image", "Tools", "Help"}, menus.ToArray(typeof(string)));
			ListView list = Helpers.List(form);
			Assert.Same(Helpers.Get<ContextMenu>(form, "listBoxMenu"), list.ContextMenu);
			Assert.True(list.CheckBoxes);
			Assert.Equal(View.Details, list.View);
			Assert.Equal(4, list.Columns.Count);
			// Column 3 is the date column; the thumbnail test reads the EXIF date from
			// SubItems[3].
			Assert.Equal("Date", list.Columns[3].Text);
			Helpers.Close(form);
		}

		[Fact]
		public void AboutReadsUnlicensed() {
			Form1 form = Helpers.Open(Helpers.TempFolder());
			About about = null;
			// The look callback keeps the dialog, and the OK answer closes it so that the click
			// can return.
			Helpers.AnswerDialogs(DialogResult.OK, delegate(Form dialog) { about = (About)dialog; }, delegate { Helpers.Click(form, "menuItem13"); });
			Assert.NotNull(about);
			Assert.False(about.Licensed);
			Helpers.Close(form);
		}

		[Fact]
		public void OpenFolderListsItsPictures() {
			// Seven picture files are given in scrambled order. The .txt comment and the .doc file
			// must not be listed, and the list comes back sorted by name, from a.jpg to g.tiff.
			string folder = Helpers.Folder("d.bmp", "b.png", "a.jpg", "c.gif", "e.tif", "f.jpeg", "g.tiff");
			File.WriteAllText(Path.Combine(folder, "a.txt"), "comment");
			File.WriteAllText(Path.Combine(folder, "notes.doc"), "no picture");
			Form1 form = Helpers.Open(folder);
			ListView list = Helpers.List(form);
			Assert.Equal(7, list.Items.Count);
			Assert.Equal("a.jpg", list.Items[0].Text);
			Assert.Equal("g.tiff", list.Items[6].Text);
			Assert.StartsWith("7", Helpers.Get<Label>(form, "ItemCount").Text);
			Assert.True(Helpers.Get<TextBox>(form, "tbxInfo").Enabled);
			Helpers.Close(form);

			form = Helpers.Open(Helpers.TempFolder());
			Assert.Empty(Helpers.List(form).Items);
			// With no pictures nothing is selected, so the comment box and the OK button stay
			// disabled.
			Assert.False(Helpers.Get<TextBox>(form, "tbxInfo").Enabled);
			Assert.False(Helpers.Get<Button>(form, "btnOK").Enabled);
			Helpers.Close(form);
		}

		[Fact]
		public void SelectingAPictureShowsItTurnedWithItsCommentAndFigures() {
			string folder = Helpers.TempFolder();
			// EXIF orientation 6 on a 40x20 JPEG must be shown turned as 20x40; the status bar
			// widths below confirm the turned size.
			Helpers.ExifPicture(folder, "a.jpg", 40, 20, 6, "2004:07:15 13:45:02");
			File.WriteAllText(Path.Combine(folder, "a.txt"), "at the lake");
			File.WriteAllText(Path.Combine(folder, "b.jpg"), "not a picture");
			Form1 form = Helpers.Open(folder);
			Picnam1.PicturePanel panel = Helpers.Get<Picnam1.PicturePanel>(form, "pnlPic");
			Assert.Equal(new System.Drawing.Size(20, 40), panel.ImageSize);
			Assert.Equal("a", Helpers.Get<ComboBox>(form, "tbxNewname").Text);
			Assert.Equal(".jpg", Helpers.Get<Label>(form, "extension").Text);
			Assert.Equal("at the lake", Helpers.Get<TextBox>(form, "tbxInfo").Text);
			// The byte count is formatted with group separators under the current culture, as is
			// the date below.
			Assert.Equal(new FileInfo(Path.Combine(folder, "a.jpg")).Length.ToString("N0"), Helpers.Get<StatusBarPanel>(form, "statusBarSize").Text);
			Assert.Equal("20", Helpers.Get<StatusBarPanel>(form, "statusBarImageWidth").Text);
			Assert.Equal("40", Helpers.Get<StatusBarPanel>(form, "statusBarImageHeight").Text);
			Assert.Equal(panel.DisplaySize.Width.ToString(), Helpers.Get<StatusBarPanel>(form, "statusBarDisplayWidth").Text);
			Assert.Equal(panel.PictureScale.ToString() + "%", Helpers.Get<StatusBarPanel>(form, "statusBarDisplayPercent").Text);
			Assert.Equal(new DateTime(2004, 7, 15, 13, 45, 2).ToString(), Helpers.Get<StatusBarPanel>(form, "statusBarDate").Text);

			// The first picture is selected on opening, so it is cleared before the second one is
			// selected.
			Helpers.List(form).Items[0].Selected = false;
			Helpers.List(form).Items[1].Selected = true;
			Helpers.Pump();
			Assert.False(panel.HaveImage());
			// A .jpg that is no picture leaves the panel empty with a message naming the file, yet
			// the name box still follows the selection.
			Assert.Contains("b.jpg", panel.PictureMessage);
			Assert.Equal("b", Helpers.Get<ComboBox>(form, "tbxNewname").Text);
			Helpers.Close(form);
		}

		[Fact]
		public void NextAndPreviousStepThroughThePictures() {
			string folder = Helpers.Folder("a.png", "b.png", "c.png");
			Form1 form = Helpers.Open(folder);
			ComboBox name = Helpers.Get<ComboBox>(form, "tbxNewname");
			Helpers.Click(form, "MenuNextPic");
			Assert.Equal("b", name.Text);
			Helpers.Get<Button>(form, "NextPic").PerformClick();
			Helpers.Pump();
			Assert.Equal("c", name.Text);
			Helpers.Get<Button>(form, "PrevPic").PerformClick();
			Helpers.Pump();
			Assert.Equal("b", name.Text);
			Helpers.Click(form, "MenuPreviousPic");
			Assert.Equal("a", name.Text);
			// Stepping moves the selection instead of adding to it.
			Assert.Single(Helpers.List(form).SelectedItems);
			Helpers.Close(form);
		}

		[Fact]
		public void CommentIsSavedOnLeavingAndBlankTextDeletesIt() {
			string folder = Helpers.Folder("a.png", "b.png");
			string info = Path.Combine(folder, "a.txt");
			Form1 form = Helpers.Open(folder);
			TextBox comment = Helpers.Get<TextBox>(form, "tbxInfo");
			comment.Text = "first line";
			Helpers.Click(form, "MenuNextPic");
			// Leaving a picture writes its comment file. The next picture has none, so the box
			// comes back empty.
			Assert.Equal("first line", File.ReadAllText(info));
			Assert.Equal("", comment.Text);

			Helpers.Click(form, "MenuPreviousPic");
			Assert.Equal("first line", comment.Text);
			// Whitespace-only text counts as blank, and the comment file is deleted on leaving.
			comment.Text = "  ";
			Helpers.Click(form, "MenuNextPic");
			Assert.False(File.Exists(info));
			Helpers.Close(form);
		}

		[Fact]
		public void ThumbnailViewGetsThumbnailsAndDates() {
			string folder = Helpers.TempFolder();
			Helpers.ExifPicture(folder, "a.jpg", 40, 20, 1, "2004:07:15 13:45:02");
			Helpers.Picture(folder, "b.png", 30, 30);
			Form1 form = Helpers.Open(folder);
			Helpers.Click(form, "ThumbnailView");
			ListView list = Helpers.List(form);
			Assert.Equal(View.LargeIcon, list.View);
			// Thumbnails load in the background, and ImageIndex stays -1 until each one is ready.
			Helpers.WaitFor(delegate { return list.Items[0].ImageIndex != -1 && list.Items[1].ImageIndex != -1; }, "thumbnails");
			Assert.Equal(2, list.LargeImageList.Images.Count);
			Assert.Equal(new DateTime(2004, 7, 15, 13, 45, 2).ToString(), list.Items[0].SubItems[3].Text);
			// The PNG has no EXIF date, so its date cell is empty.
			Assert.Equal("", list.Items[1].SubItems[3].Text);
			Helpers.Click(form, "DetailView");
			Assert.Equal(View.Details, list.View);
			Helpers.Close(form);
		}

		[Fact]
		public void HeaderClickSortsBySizeThenReverses() {
			string folder = Helpers.TempFolder();
			Helpers.Picture(folder, "a.bmp", 40, 40);
			Helpers.Picture(folder, "b.bmp", 4, 4);
			Helpers.Picture(folder, "c.bmp", 20, 20);
			Form1 form = Helpers.Open(folder);
			ListView list = Helpers.List(form);
			// Column 1 sorts by file size ascending: the 4x4 bitmap is smallest, then 20x20, then
			// 40x40. The header text changes to mark the sort, and clicking column 0 restores it.
			Helpers.Call(form, "LbxColumnClick", list, new ColumnClickEventArgs(1));
			Assert.Equal(new string[] {"b.bmp", "c.bmp", "a.bmp"}, new string[] {list.Items[0].Text, list.Items[1].Text, list.Items[2].Text});
			Assert.NotEqual("Size", list.Columns[1].Text);
			Helpers.Call(form, "LbxColumnClick", list, new ColumnClickEventArgs(1));
			Assert.Equal(new string[] {"a.bmp", "c.bmp", "b.bmp"}, new string[] {list.Items[0].Text, list.Items[1].Text, list.Items[2].Text});
			Helpers.Call(form, "LbxColumnClick", list, new ColumnClickEventArgs(0));
			Assert.Equal("Size", list.Columns[1].Text);
			Helpers.Close(form);
		}

		[Fact]
		public void PicturePanelTurnsFitsZoomsAndDragsSideways() {
			string folder = Helpers.TempFolder();
			Helpers.Picture(folder, "wide.png", 3000, 100);
			Form1 form = Helpers.Open(folder);
			Picnam1.PicturePanel panel = Helpers.Get<Picnam1.PicturePanel>(form, "pnlPic");
			PicturePanelViewMenu menu = Helpers.Get<PicturePanelViewMenu>(form, "ImageMenu");
			Panel scroll = Helpers.Get<Panel>(panel, "ScrollPanel");
			// A 3000x100 picture turned left becomes 100x3000. Turned back, it is scaled below
			// 100% to fit the panel.
			menu.RotateLeft.PerformClick();
			Assert.Equal(new System.Drawing.Size(100, 3000), panel.ImageSize);
			menu.RotateRight.PerformClick();
			Assert.True(panel.PictureScale < 100);
			// A press and release at the same point counts as a click and switches to zooming at
			// 100%.
			Helpers.Call(panel, "OnImagePanelMouseDown", scroll, new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0));
			Helpers.Call(panel, "OnImagePanelMouseUp", scroll, new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0));
			Assert.True(panel.Zooming);
			Assert.Equal(100, panel.PictureScale);
			Assert.Equal("100%", Helpers.Get<StatusBarPanel>(form, "statusBarDisplayPercent").Text);
			menu.mZoomX2.PerformClick();
			Assert.Equal(200, panel.PictureScale);

			// a sideways drag scrolls the picture and is no click
			menu.menuItemHeight.PerformClick();
			Helpers.Pump();
			// AutoScrollPosition reports negative offsets, so it is negated. Dragging 100 pixels
			// left must scroll 100 pixels further right.
			int from = -scroll.AutoScrollPosition.X;
			Helpers.Call(panel, "OnImagePanelMouseDown", scroll, new MouseEventArgs(MouseButtons.Left, 1, 200, 50, 0));
			Helpers.Call(panel, "OnImagePanelMouseMove", scroll, new MouseEventArgs(MouseButtons.Left, 0, 100, 50, 0));
			Helpers.Call(panel, "OnImagePanelMouseUp", scroll, new MouseEventArgs(MouseButtons.Left, 1, 100, 50, 0));
			Assert.Equal(from + 100, -scroll.AutoScrollPosition.X);
			Assert.False(panel.Zooming);

			// Setting Image to null must leave the panel with no image.
			panel.Image = null;
			Assert.False(panel.HaveImage());
			Helpers.Close(form);
		}

		[Fact]
		public void OpenInNewWindowShowsTheSelectedPictures() {
			string folder = Helpers.TempFolder();
			Helpers.Picture(folder, "a.png", 30, 20);
			Form1 form = Helpers.Open(folder);
			Helpers.Click(form, "mOpenNewWindow");
			PictureForm window = PictureWindow();
			Assert.NotNull(window);
			Assert.Equal("a.png", window.Text);
			// The window title holds the file name and its status bar holds the full path.
			Assert.Equal(Path.Combine(folder, "a.png"), window.SBar.Text);
			Assert.Equal(new System.Drawing.Size(30, 20), window.PPanel.ImageSize);
			window.Close();
			Helpers.Close(form);
		}

		[Fact]
		public void UnreadablePictureInNewWindowGivesAMessageAndTheOthersOpen() {
			string folder = Helpers.Folder("b.png");
			File.WriteAllText(Path.Combine(folder, "a.jpg"), "not a picture");
			Form1 form = Helpers.Open(folder);
			foreach (ListViewItem item in Helpers.List(form).Items) item.Selected = true;
			// The unreadable a.jpg must raise exactly one message, while b.png still opens in its
			// own window.
			ArrayList messages = Helpers.AnswerDialogs(DialogResult.OK, null, delegate { Helpers.Click(form, "mOpenNewWindow"); });
			Assert.Single(messages);
			PictureForm window = PictureWindow();
			Assert.Equal("b.png", window.Text);
			window.Close();
			Helpers.Close(form);
		}

		/// <summary>
		/// Returns the last PictureForm among the open forms, or null when none is open.
		/// </summary>
		static PictureForm PictureWindow() {
			PictureForm window = null;
			foreach (Form open in Application.OpenForms) {
				if (open is PictureForm) window = (PictureForm)open;
			}
			return window;
		}
	}
}
