/*
 * Drives a real Form1 to check two things: that the configured external editor runs on the shown
 * picture and the changed picture then appears, and that the window bounds and the last folder
 * survive closing and reopening the form. Both tests reach the form only through its menu items,
 * its fields and Helpers' reflection calls.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Picnam.Tests {
	public class EditorAndSettingsTests {
		[Fact]
		public void EditPhotoStartsTheEditorAndShowsTheChangedPicture() {
			string folder = Helpers.TempFolder();
			Helpers.Picture(folder, "a.png", 30, 20);
			string edited = Helpers.Picture(Helpers.TempFolder(), "edited.png", 12, 40);
			string editor = Path.Combine(Helpers.TempFolder(), "editor.sh");
			// The script waits one second and then copies the prepared 12x40 picture over its
			// first argument. The change therefore lands after the click has returned, and the
			// test has to wait for it.
			File.WriteAllText(editor, "#!/bin/sh\nsleep 1\ncp '" + edited + "' \"$1\"\n");
			Process.Start("chmod", "+x " + editor).WaitForExit();
			RegistryKey key = Registry.CurrentUser.CreateSubKey(Form1.SettingsKey);
			key.SetValue("Editor", editor);
			key.Close();

			Form1 form = Helpers.Open(folder);
			ListView list = Helpers.List(form);
			Helpers.WaitFor(delegate { return list.Items[0].ImageIndex != -1; }, "the first thumbnail");
			Picnam1.PicturePanel panel = Helpers.Get<Picnam1.PicturePanel>(form, "pnlPic");
			Helpers.Click(form, "mEditPhoto");
			Helpers.WaitFor(delegate { return panel.ImageSize == new Size(12, 40); }, "the edited picture");
			// The edited thumbnail is appended as the last image rather than replacing index 0,
			// and the next assertion confirms that the original entry was kept.
			Assert.Equal(list.LargeImageList.Images.Count - 1, list.Items[0].ImageIndex);
			Assert.True(list.Items[0].ImageIndex > 0);
			Helpers.Close(form);
		}

		[Fact]
		public void BoundsAndLastFolderAreKeptBetweenRuns() {
			string folder = Helpers.TempFolder();
			Form1 form = Helpers.Open(folder);
			form.DesktopBounds = new Rectangle(40, 50, 900, 640);
			Helpers.Pump();
			// Exit must dispose the form, so the second Form1 can only get the bounds and folder
			// from what the first one stored.
			Helpers.Click(form, "Exit");
			Assert.True(form.IsDisposed);

			form = new Form1();
			form.Show();
			Helpers.Pump();
			Assert.Equal(new Rectangle(40, 50, 900, 640), form.DesktopBounds);
			Assert.Equal(folder, Helpers.Get<FolderBrowserDialog>(form, "folderBrowserDialog1").SelectedPath);
			Helpers.Close(form);
		}
	}
}
