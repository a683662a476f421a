/*
 * Builds small folder trees and picture sets in temporary folders and drives Form1 to check two
 * things: stepping between folders, and moving, copying or deleting tagged pictures together with
 * their .txt comments. Menu clicks go through Helpers.Click, which pumps messages. Button
 * PerformClick calls need an explicit Helpers.Pump afterwards.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Picnam.Tests {
	public class FolderTests {
		[Fact]
		public void NextAndPreviousFolderWalkTheTree() {
			string root = Helpers.TempFolder();
			foreach (string tree in new string[] {"A/A1", "A/A2", "B"}) {
				Directory.CreateDirectory(Path.Combine(root, tree));
			}
			// Only A/A2 gets a picture, so the item counts below show which folder was really
			// loaded, not just what the path label says.
			Helpers.Picture(Path.Combine(root, "A/A2"), "p.png", 8, 6);
			Form1 form = Helpers.Open(Path.Combine(root, "A"));
			Label path = Helpers.Get<Label>(form, "label1");
			// From A the walk goes into its first child A1, then to the sibling A2, then up and
			// over to B. The previous steps retrace that order back to A.
			Helpers.Click(form, "mNext");
			Assert.Equal(Path.Combine(root, "A/A1"), path.Text);
			Helpers.Get<Button>(form, "btnNext").PerformClick();
			Helpers.Pump();
			Assert.Equal(Path.Combine(root, "A/A2"), path.Text);
			Assert.Single(Helpers.List(form).Items);
			Helpers.Click(form, "mNext");
			Assert.Equal(Path.Combine(root, "B"), path.Text);
			Assert.Empty(Helpers.List(form).Items);
			Helpers.Get<Button>(form, "btnPrev").PerformClick();
			Helpers.Pump();
			Assert.Equal(Path.Combine(root, "A/A2"), path.Text);
			Helpers.Click(form, "mPrevious");
			Helpers.Click(form, "mPrevious");
			Assert.Equal(Path.Combine(root, "A"), path.Text);
			Helpers.Close(form);
		}

		[Fact]
		public void TaggedPicturesAreMovedCopiedAndDeletedWithTheirComments() {
			string folder = Helpers.TempFolder();
			string elsewhere = Helpers.TempFolder();
			foreach (string file in new string[] {"a.jpg", "b.jpg", "c.jpg", "d.jpg"}) {
				Helpers.Picture(folder, file, 8, 6);
				File.WriteAllText(Path.Combine(folder, Path.ChangeExtension(file, ".txt")), file);
			}
			// A different b.jpg already in the target shows that a clashing name is replaced by
			// the moved picture.
			File.WriteAllText(Path.Combine(elsewhere, "b.jpg"), "older b");
			Form1 form = Helpers.Open(folder);
			ListView list = Helpers.List(form);
			list.Items[0].Checked = true;
			list.Items[1].Checked = true;
			// Calls the private method directly with the target folder. The two checked items, a
			// and b, are the ones expected to move.
			Helpers.Call(form, "MoveCopyDelete", OperationType.Move, elsewhere);
			Assert.Equal(2, list.Items.Count);
			Assert.Equal("c.jpg", list.Items[0].Text);
			Assert.False(File.Exists(Path.Combine(folder, "a.jpg")));
			Assert.Equal("b.jpg", File.ReadAllText(Path.Combine(elsewhere, "b.txt")));
			Assert.Equal(new System.Drawing.Size(8, 6), new PicnamFileset(Path.Combine(elsewhere, "b.jpg")).Picture.Size);
			// Four files means a and b with their comments, and no spare copy of the replaced
			// b.jpg left behind.
			Assert.Equal(4, Directory.GetFiles(elsewhere).Length);

			list.Items[0].Checked = true;
			Helpers.Call(form, "MoveCopyDelete", OperationType.Copy, elsewhere);
			Assert.True(File.Exists(Path.Combine(folder, "c.txt")));
			Assert.Equal("c.jpg", File.ReadAllText(Path.Combine(elsewhere, "c.txt")));

			list.Items[1].Checked = true;
			// Every modal dialog that DeleteTagged opens is answered Yes.
			Helpers.AnswerDialogs(DialogResult.Yes, null, delegate { Helpers.Click(form, "DeleteTagged"); });
			Assert.Single(list.Items);
			Assert.False(File.Exists(Path.Combine(folder, "d.jpg")));
			Assert.False(File.Exists(Path.Combine(folder, "d.txt")));
			Helpers.Close(form);
		}
	}
}
