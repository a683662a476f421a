using System;
using System.Drawing;
using System.Windows.Forms;

namespace Picnam {
	/// <summary>
	/// Makes one list item's thumbnail on a worker thread (LoadThumbNailDelegate) and hands it to
	/// the control's thread.
	/// </summary>
	public class ThumbnailLoader {

		public PicnamDirectory LoadThumbNail(PicnamDirectory Directory, object fileOperationLock, Control control, ListViewItem item, ImageList.ImageCollection images) {
			Image image = null;
			PicnamFileset file = (PicnamFileset)item.Tag;

			lock (fileOperationLock) {
				try {
					image = file.Thumbnail;
				}
				catch (Exception) {
					// a file that is not a readable picture gets a blank thumbnail, so the
					// chain of loads goes on to the next item
					image = new Bitmap(PicnamFileset.ThumbnailSize, PicnamFileset.ThumbnailSize);
				}
			}
			if (!control.IsDisposed) {
				control.Invoke(new UpdateControlDelegate(UpdateControl), new object[] {image, control, item, images});
			}
			return Directory;
		}

		private void UpdateControl(Image image, Control control, ListViewItem item, ImageList.ImageCollection images) {
			// making the thumbnail has read the date taken, so this does not open the file again
			DateTime taken = ((PicnamFileset)item.Tag).EXIFDateTimeNoWait;
			images.Add(image);
			item.ImageIndex = images.Count - 1;
			item.SubItems[3].Text = (taken.Ticks == 0 ? "" : taken.ToString());
		}
	}
}
