/*
 * Tests the rules under the window directly, without a form. These are PicnamDirectory's
 * depth-first folder walk, FileTransaction's replace-with-backup, EXIF date and orientation
 * reading in PicnamFileset, and name-template expansion by NameComponent. The template test feeds
 * one dated and one undated file through the same parsed components, so every counter advances
 * once per file.
 */
using System;
using System.Collections;
using System.IO;
using Xunit;

namespace Picnam.Tests {
	public class RulesTests {
		[Fact]
		public void FolderWalkIsDepthFirst() {
			string root = Helpers.TempFolder();
			foreach (string path in new string[] {"A/A1", "A/A2/A2x", "B"}) {
				Directory.CreateDirectory(Path.Combine(root, path));
			}
			Func<string, string> next = delegate(string path) { return new PicnamDirectory(Path.Combine(root, path)).NextDirectory().FullName; };
			Func<string, string> previous = delegate(string path) { return new PicnamDirectory(Path.Combine(root, path)).PrevDirectory().FullName; };
			// The next folder is the first child when there is one, otherwise the next sibling of
			// the nearest folder that has one. From A2x that is B.
			Assert.Equal(Path.Combine(root, "A"), new PicnamDirectory(root).NextDirectory().FullName);
			Assert.Equal(Path.Combine(root, "A/A1"), next("A"));
			Assert.Equal(Path.Combine(root, "A/A2"), next("A/A1"));
			Assert.Equal(Path.Combine(root, "B"), next("A/A2/A2x"));
			// The previous folder is the deepest last descendant of the previous sibling; with no
			// earlier sibling it is the parent. From B this gives A/A2/A2x.
			Assert.Equal(Path.Combine(root, "A/A2/A2x"), previous("B"));
			Assert.Equal(Path.Combine(root, "A"), previous("A/A1"));
			Assert.Equal(root, previous("A"));
			// The file-system root has no previous folder, and moving up from it gives null.
			Assert.Null(new PicnamDirectory("/").PrevDirectory());
			Assert.Null(Helpers.Call(new PicnamDirectory(root), "MoveUpDirectory", new DirectoryInfo("/")));
		}

		[Fact]
		public void ReplaceKeepsTheBackupUntilCompleteAndRestoresItOnFailure() {
			string folder = Helpers.TempFolder();
			string from = Path.Combine(folder, "from.jpg");
			string to = Path.Combine(folder, "to.jpg");
			File.WriteAllText(from, "new");
			File.WriteAllText(to, "old");
			FileTransaction move = new FileTransaction(from, to);
			move.MoveReplace();
			Assert.Equal("new", File.ReadAllText(to));
			// MoveReplace keeps the replaced file as to.1 until Complete, so a failure can restore
			// it.
			Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "to.1")));
			// A transaction that has already moved throws when asked to move again.
			Assert.Throws<ApplicationException>(delegate { move.Move(); });
			move.Complete();
			Assert.False(File.Exists(Path.Combine(folder, "to.1")));

			FileTransaction copy = new FileTransaction(Path.Combine(folder, "missing.jpg"), to);
			Assert.Throws<FileNotFoundException>(delegate { copy.CopyReplace(); });
			Assert.Equal("new", File.ReadAllText(to));
			// The failed copy must leave to.jpg unchanged and no backup behind. from.jpg was moved
			// away earlier, so one file is left.
			Assert.Equal(new string[] {from, to}.Length - 1, Directory.GetFiles(folder).Length);

			File.WriteAllText(from, "newer");
			copy = new FileTransaction(from, to);
			copy.CopyReplace();
			copy.Complete();
			Assert.Equal("newer", File.ReadAllText(to));
			Assert.True(File.Exists(from));
		}

		[Fact]
		public void ExifDateAndOrientationAreRead() {
			string folder = Helpers.TempFolder();
			PicnamFileset turned = new PicnamFileset(Helpers.ExifPicture(folder, "a.jpg", 40, 20, 6, "2004:07:15 13:45:02"));
			// The no-wait property returns DateTime(0) while the date is not yet read; the waiting
			// property returns it.
			Assert.Equal(new DateTime(0), turned.EXIFDateTimeNoWait);
			Assert.Equal(new DateTime(2004, 7, 15, 13, 45, 2), turned.EXIFDateTime);
			Assert.Equal(new System.Drawing.Size(20, 40), turned.Picture.Size);
			// Orientation 3 is a half turn and keeps the 40x20 size, while 6 and 8 swap it to
			// 20x40.
			Assert.Equal(new System.Drawing.Size(40, 20), new PicnamFileset(Helpers.ExifPicture(folder, "b.jpg", 40, 20, 3, "2004:07:15 13:45:02")).Picture.Size);
			Assert.Equal(new System.Drawing.Size(20, 40), new PicnamFileset(Helpers.ExifPicture(folder, "c.jpg", 40, 20, 8, "2004:07:15 13:45:02")).Picture.Size);
			// A picture without EXIF gives DateTime(0) as its date.
			Assert.Equal(new DateTime(0), new PicnamFileset(Helpers.Picture(folder, "d.jpg", 4, 4)).EXIFDateTime);
		}

		/// <summary>
		/// Concatenates each component's text for one file. Each call advances the auto counters,
		/// so the order in which files are expanded matters.
		/// </summary>
		static string Expand(ArrayList components, PicnamFileset file) {
			string result = "";
			foreach (NameComponent component in components) {
				result = result + component.NextComponent(file);
			}
			return result;
		}

		[Fact]
		public void TemplateExpandsEachComponentForm() {
			string folder = Helpers.TempFolder();
			PicnamFileset dated = new PicnamFileset(Helpers.ExifPicture(folder, "IMG_1234.jpg", 4, 4, 1, "2004:07:15 13:45:02"));
			PicnamFileset undated = new PicnamFileset(Helpers.Picture(folder, "Holiday.png", 4, 4));
			ArrayList components = NameComponent.ParseTemplate(
				"{auto}-{auto~#}-{auto(startat:5)}-{auto(startat:1,increment:5)}-{auto(startat:001%digits)}-{auto(startat:12)}");
			// The first file gives the start values. The second shows each step: 1 to 2 by
			// default, 1 to 6 with increment 5, and 001 to 002 keeping the given digits.
			Assert.Equal("1-1-5-1-001-12", Expand(components, dated));
			Assert.Equal("2-2-6-6-002-13", Expand(components, undated));
			components = NameComponent.ParseTemplate("{auto(startat:10,increment:5)}{name(startat:0,length:3,basename)}");
			// A name part starting at 0 adds nothing. Starting at 2 with length 3 takes MG_ from
			// IMG_1234, so positions count from 1.
			Assert.Equal("10", Expand(components, dated));
			Assert.Equal("15", Expand(components, undated));

			components = NameComponent.ParseTemplate("{name~} {name(startat:2,length:3,basename)} {name(3,basename)} {name(end:4%basename)} {x}");
			// {name(3,...)} takes the first three characters, end:4 the last four, and the unknown
			// {x} expands to nothing.
			Assert.Equal("IMG_1234 MG_ IMG 1234 ", Expand(components, dated));
			Assert.Equal("Holiday oli Hol iday ", Expand(components, undated));

			components = NameComponent.ParseTemplate("{date}_{date(format:yyyyMMdd)}");
			Assert.Equal("2004-07-15_20040715", Expand(components, dated));
			// The plain date uses yyyy-MM-dd. The undated PNG gives empty text, leaving only the
			// underscore.
			Assert.Equal("_", Expand(components, undated));
		}
	}
}
