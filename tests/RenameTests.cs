/*
 * Drives Form1's rename box, OK button and bulk-rename menu on generated pictures. Each rename
 * must carry the .txt comment along with the picture, and a name already taken by either file is
 * refused with one message and changes nothing. The tests also cover the name history and
 * inserting the folder's template.txt into the comment.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Picnam.Tests {
	public class RenameTests {
		[Fact]
		public void OkRenamesPictureAndCommentAndTakenNameIsRefused() {
			string folder = Helpers.Folder("a.jpg", "b.jpg");
			File.WriteAllText(Path.Combine(folder, "a.txt"), "lake");
			Form1 form = Helpers.Open(folder);
			ComboBox name = Helpers.Get<ComboBox>(form, "tbxNewname");
			name.Text = "Lake";
			Helpers.Get<Button>(form, "btnOK").PerformClick();
			Assert.True(File.Exists(Path.Combine(folder, "Lake.jpg")));
			Assert.Equal("lake", File.ReadAllText(Path.Combine(folder, "Lake.txt")));
			Assert.False(File.Exists(Path.Combine(folder, "a.jpg")));
			Assert.Equal("Lake.jpg", Helpers.List(form).Items[0].Text);
			// A successful name is added to the box's history list, which RetrieveValue and
			// mClearHistory use below.
			Assert.True(name.Items.Contains("Lake"));

			name.Text = "b";
			// b.jpg exists, so the rename is refused with a single message and both files stay as
			// they were.
			ArrayList messages = Helpers.AnswerDialogs(DialogResult.OK, null, delegate { Helpers.Get<Button>(form, "btnOK").PerformClick(); });
			Assert.Single(messages);
			Assert.True(File.Exists(Path.Combine(folder, "Lake.jpg")));
			Assert.True(File.Exists(Path.Combine(folder, "b.jpg")));
			Assert.Equal("Lake.jpg", Helpers.List(form).Items[0].Text);

			// The handler is called with a null sender. It must bring back the last name used,
			// Lake, from the history.
			Helpers.Call(form, "RetrieveValue", null, EventArgs.Empty);
			Assert.Equal("Lake", name.Text);
			Helpers.Click(form, "mClearHistory");
			Assert.Empty(name.Items);
			Helpers.Close(form);
		}

		[Fact]
		public void NewCommentIsSavedBeforeATakenCommentNameIsRefused() {
			string folder = Helpers.Folder("tower.jpg", "tower_2.png");
			File.WriteAllText(Path.Combine(folder, "tower_2.txt"), "other");
			Form1 form = Helpers.Open(folder);
			Helpers.Get<TextBox>(form, "tbxInfo").Text = "new";
			// tower_2.jpg would be free, but tower_2.txt is taken by the other picture's comment,
			// so the rename is refused. The comment typed before the click must still be saved as
			// tower.txt.
			Helpers.Get<ComboBox>(form, "tbxNewname").Text = "tower_2";
			ArrayList messages = Helpers.AnswerDialogs(DialogResult.OK, null, delegate { Helpers.Get<Button>(form, "btnOK").PerformClick(); });
			Assert.Single(messages);
			Assert.True(File.Exists(Path.Combine(folder, "tower.jpg")));
			Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "tower.txt")));
			Assert.Equal("other", File.ReadAllText(Path.Combine(folder, "tower_2.txt")));
			Helpers.Close(form);
		}

		[Fact]
		public void InsertTemplatePutsTheFolderTemplateAtTheCursor() {
			string folder = Helpers.Folder("a.jpg");
			Form1 form = Helpers.Open(folder);
			TextBox comment = Helpers.Get<TextBox>(form, "tbxInfo");
			// Without template.txt in the folder, inserting it gives exactly one message.
			ArrayList messages = Helpers.AnswerDialogs(DialogResult.OK, null, delegate { Helpers.Click(form, "InsertTemplate"); });
			Assert.Single(messages);

			File.WriteAllText(Path.Combine(folder, "template.txt"), "Place: ");
			comment.Text = "Seen. ";
			// The caret sits at the end of the six-character text, so the template is inserted
			// there.
			comment.SelectionStart = 6;
			comment.SelectionLength = 0;
			Helpers.Click(form, "InsertTemplate");
			Assert.Equal("Seen. Place: ", comment.Text);
			Helpers.Close(form);
		}

		[Fact]
		public void BulkRenameFollowsTheTemplateAndLeavesClashes() {
			string folder = Helpers.Folder("x.jpg", "y.png", "z.jpg");
			File.WriteAllText(Path.Combine(folder, "y.txt"), "why");
			Form1 form = Helpers.Open(folder);
			Helpers.Click(form, "TagAll");
			// With every picture tagged, the counter starts at 01 and keeps two digits. y.txt
			// follows its picture to Trip 02.txt.
			Helpers.Get<ComboBox>(form, "tbxNewname").Text = "Trip {auto(startat:01,digits)}";
			Helpers.Click(form, "MenuBulkRename");
			Assert.Equal(new string[] {"Trip 01.jpg", "Trip 02.png", "Trip 02.txt", "Trip 03.jpg"}, Names(folder));
			Assert.Equal("why", File.ReadAllText(Path.Combine(folder, "Trip 02.txt")));
			Assert.Equal(3, Helpers.List(form).Items.Count);
			Helpers.Close(form);

			folder = Helpers.TempFolder();
			Helpers.ExifPicture(folder, "a.jpg", 8, 6, 1, "2004:07:15 13:45:02");
			// a and b share the day 2004-07-15. b's rename would clash, so it gives the one
			// message and b.jpg keeps its name.
			Helpers.ExifPicture(folder, "b.jpg", 8, 6, 1, "2004:07:15 18:00:00");
			Helpers.ExifPicture(folder, "c.jpg", 8, 6, 1, "2005:01:02 10:00:00");
			form = Helpers.Open(folder);
			Helpers.Click(form, "TagAll");
			Helpers.Get<ComboBox>(form, "tbxNewname").Text = "{date(format:yyyyMMdd)}";
			ArrayList messages = Helpers.AnswerDialogs(DialogResult.OK, null, delegate { Helpers.Click(form, "MenuBulkRename"); });
			Assert.Single(messages);
			Assert.Equal(new string[] {"20040715.jpg", "20050102.jpg", "b.jpg"}, Names(folder));
			Helpers.Close(form);
		}

		/// <summary>
		/// Sorts the names ordinally so that the expected order does not depend on how the file
		/// system lists them; digits sort before letters.
		/// </summary>
		static string[] Names(string folder) {
			string[] names = Directory.GetFiles(folder);
			for (int i = 0; i < names.Length; i++) {
				names[i] = Path.GetFileName(names[i]);
			}
			Array.Sort(names, StringComparer.Ordinal);
			return names;
		}
	}
}
