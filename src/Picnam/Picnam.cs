/*
 * Declares enums and delegate types shared across the program: the fit modes and file operations
 * chosen in the interface, the kinds of name component, and the signatures for asynchronous
 * callbacks, progress updates and thumbnail loading. Only the two delegates that deal with
 * thumbnails and controls sit inside the Picnam namespace.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// The explicit values 0 to 3 fix each mode's integer form; the Image menu maps each mode to one
/// radio item.
/// </summary>
public enum FitType
{
	FullSize = 0,
	FitWindow = 1,
	FitWidth = 2,
	FitHeight = 3
}

public enum OperationType
{
	Move = 0,
	Copy = 1,
	Delete = 2
}

enum NameComponentType
{
	number = 0,
	name = 1,
	text = 2,
	counter = 3,
	date = 4,
	none = 5
}

public delegate void LoadNextFileDelegate();
public delegate void LoadThumbCallbackDelegate(IAsyncResult ar);
public delegate void MoveCopyDeleteCallbackDelegate(IAsyncResult ar);
public delegate void MoveCopyDeleteDelegate(ArrayList todo, ArrayList done, OperationType operation, string destination);
public delegate void OnWatchedFileChangedDelegate(object sender, FileSystemEventArgs e);
public delegate void RenameCallbackDelegate(IAsyncResult ar);
public delegate void RenameDelegate();
public delegate void SizePictureEventHandler(object sender, EventArgs e);
public delegate void UpdateProgressDelegate(int cDone);

namespace Picnam
{
	public delegate PicnamDirectory LoadThumbNailDelegate(PicnamDirectory Directory, object fileOperationLock, Control control, ListViewItem item, ImageList.ImageCollection images);
	public delegate void UpdateControlDelegate(Image image, Control control, ListViewItem item, ImageList.ImageCollection images);
}
