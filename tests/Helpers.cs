using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The forms share one display: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Picnam.Tests {
	/// <summary>
	/// Temporary folders, pictures, and a real Form1 driven through its own members.
	/// </summary>
	static class Helpers {
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		public static string TempFolder() {
			string folder = Path.Combine(Path.GetTempPath(), "picnam-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>
		/// A temporary folder holding small pictures of the given names.
		/// </summary>
		public static string Folder(params string[] pictures) {
			string folder = TempFolder();
			foreach (string name in pictures) {
				Picture(folder, name, 8, 6);
			}
			return folder;
		}

		/// <summary>
		/// Writes a picture of the given size in the format its extension names.
		/// </summary>
		public static string Picture(string folder, string name, int width, int height) {
			string path = Path.Combine(folder, name);
			using (Bitmap bitmap = new Bitmap(width, height)) {
				using (Graphics g = Graphics.FromImage(bitmap)) {
					g.Clear(Color.SteelBlue);
				}
				string ext = Path.GetExtension(name).ToLower();
				bitmap.Save(path, ext == ".png" ? ImageFormat.Png : ext == ".gif" ? ImageFormat.Gif :
					ext == ".bmp" ? ImageFormat.Bmp : ext.StartsWith(".tif") ? ImageFormat.Tiff : ImageFormat.Jpeg);
			}
			return path;
		}

		/// <summary>
		/// A JPEG whose little-endian EXIF holds the orientation and the date taken
		/// ("yyyy:MM:dd HH:mm:ss").
		/// </summary>
		public static string ExifPicture(string folder, string name, int width, int height, ushort orientation, string taken) {
			string path = Picture(folder, name, width, height);
			byte[] jpeg = File.ReadAllBytes(path);
			MemoryStream tiff = new MemoryStream();
			BinaryWriter w = new BinaryWriter(tiff);
			w.Write(Encoding.ASCII.GetBytes("II")); w.Write((ushort)42); w.Write(8);
			// IFD0: orientation, and the pointer to the Exif IFD at 38
			w.Write((ushort)2);
			w.Write((ushort)274); w.Write((ushort)3); w.Write(1); w.Write((int)orientation);
			w.Write((ushort)34665); w.Write((ushort)4); w.Write(1); w.Write(38);
			w.Write(0);
			// Exif IFD: DateTimeOriginal, its text at 56
			w.Write((ushort)1);
			w.Write((ushort)36867); w.Write((ushort)2); w.Write(20); w.Write(56);
			w.Write(0);
			w.Write(Encoding.ASCII.GetBytes(taken + "\0"));
			byte[] body = tiff.ToArray();
			MemoryStream result = new MemoryStream();
			result.Write(jpeg, 0, 2);
			int length = body.Length + 8;
			result.Write(new byte[] {0xFF, 0xE1, (byte)(length >> 8), (byte)length}, 0, 4);
			result.Write(Encoding.ASCII.GetBytes("Exif\0\0"), 0, 6);
			result.Write(body, 0, body.Length);
			result.Write(jpeg, 2, jpeg.Length - 2);
			File.WriteAllBytes(path, result.ToArray());
			return path;
		}

		public static object Call(object target, string method, params object[] args) {
			Type type = target as Type ?? target.GetType();
			foreach (MethodInfo m in type.GetMethods(Members)) {
				if (m.Name == method && m.GetParameters().Length == args.Length) {
					try {
						return m.Invoke(target is Type ? null : target, args);
					}
					catch (TargetInvocationException ex) {
						throw ex.InnerException;
					}
				}
			}
			throw new MissingMethodException(type.Name, method);
		}

		public static T Get<T>(object target, string field) {
			return (T)target.GetType().GetField(field, Members).GetValue(target);
		}

		public static void Click(Form1 form, string menuItem) {
			Get<MenuItem>(form, menuItem).PerformClick();
			Pump();
		}

		public static Form1 Open(string folder) {
			Form1 form = new Form1();
			form.Show();
			Call(form, "LoadDirectory", new PicnamDirectory(folder));
			Pump();
			return form;
		}

		public static void Pump() {
			for (int i = 0; i < 5; i++) {
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		public static void WaitFor(Func<bool> condition, string what) {
			DateTime end = DateTime.Now.AddSeconds(20);
			while (!condition()) {
				Assert.True(DateTime.Now < end, "timed out waiting for " + what);
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		public static ListView List(Form1 form) {
			return Get<ListView>(form, "lbxPictures");
		}

		/// <summary>
		/// Waits for the background thumbnail loads to finish, then closes the form.
		/// </summary>
		public static void Close(Form1 form) {
			ListView list = List(form);
			WaitFor(delegate { foreach (ListViewItem item in list.Items) if (item.ImageIndex == -1) return false; return true; }, "thumbnails");
			Pump();
			form.Close();
			form.Dispose();
		}

		/// <summary>
		/// Runs action; each modal dialog it opens is closed with answer and its title recorded.
		/// </summary>
		public static ArrayList AnswerDialogs(DialogResult answer, Action<Form> look, Action action) {
			ArrayList seen = new ArrayList();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate {
				foreach (Form dialog in Application.OpenForms) {
					if (dialog.Modal && !(dialog is ProgressDialog) && !seen.Contains(dialog)) {
						seen.Add(dialog);
						if (look != null) look(dialog);
						dialog.DialogResult = answer;
						break;
					}
				}
			};
			timer.Start();
			try {
				action();
			}
			finally {
				timer.Stop();
				timer.Dispose();
			}
			return seen;
		}
	}
}
