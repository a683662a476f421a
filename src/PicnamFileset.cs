using System;
using System.IO;
using System.Security.Cryptography;
using System.Drawing;
using System.Drawing.Imaging;


/// <summary>
/// Holds one picture file and lazily reads its capture date and orientation; the date stays at zero
/// ticks until the embedded data has been read.
/// </summary>
class PicnamFileset
{
	private FileInfo fileInfo;
	private Bitmap image;
	private Bitmap thumbnail;
	private Size tempsize;
	private DateTime DTOrig;
	private bool propertiesLoaded =false;
	
	private bool changeOrientation;
	private RotateFlipType Orientation;

	/// <summary>
	/// Width and height of the square thumbnails shown in the list's large icon view.
	/// </summary>
	public const int ThumbnailSize = 96;

	// Values of the EXIF orientation tag (274) that LoadPropertyItems acts on.
	private enum ExifOrientations
	{
		TopLeft = 1,
		BottomRight = 3,
		RightTop = 6,
		LeftBottom = 8
	}


	public PicnamFileset(FileInfo FileInfo)
	{
		// constructor for .NET version of FileInfo
		//
		fileInfo = FileInfo;
	}

	public PicnamFileset(string FileName)
	{
		// constructor that takes a file name
		//
		fileInfo = new FileInfo(FileName);
	}
	
	public string FullName
	{
		get
		{
			return fileInfo.FullName;
		}
	}
	
	public string Name
	{
		get
		{
			return fileInfo.Name;
		}
	}
	
	public long Length
	{
		get
		{
			return fileInfo.Length;
		}
	}
	
	public DateTime LastWriteTime
	{
		get
		{
			return fileInfo.LastWriteTime;
		}
		
	}
	
	public DateTime EXIFDateTime
	{
		get
		{
			if (propertiesLoaded == false)
			{
				this.LoadPropertyItems();
			}
			return DTOrig;
		}
	}

	/// <summary>
	/// Returns zero ticks instead of opening the file when the embedded data has not been read yet,
	/// so callers must treat tick zero as "unknown".
	/// </summary>
	public DateTime EXIFDateTimeNoWait
	{
		get
		{
			if (propertiesLoaded == false)
			{
				return new DateTime(0);
			}
			else
			{
				return DTOrig;
			}
		}
	}

	/// <summary>
	/// Reads the picture from the file as it is now on disk, turned by its EXIF orientation. The
	/// picture is copied and the file closed, so it can be renamed or moved while the picture is
	/// shown; the caller owns the bitmap.
	/// </summary>
	public Bitmap Picture
	{
		get
		{
			Image tempimage = Image.FromFile(this.FullName);
			this.LoadPropertyItems(tempimage);
			image = new Bitmap(tempimage);
			tempimage.Dispose();
			if (changeOrientation)
			{
				image.RotateFlip(Orientation);
			}
			return image;
		}
	}

	/// <summary>
	/// A thumbnail of the file as it is now on disk, turned by its orientation and centred in a
	/// ThumbnailSize square.
	/// </summary>
	public Bitmap Thumbnail
	{
		get
		{
			Bitmap picture = this.Picture;
			double scale = Math.Min((double)ThumbnailSize / picture.Width, (double)ThumbnailSize / picture.Height);
			tempsize = new Size(Math.Max(1, (int)(picture.Width * scale)), Math.Max(1, (int)(picture.Height * scale)));
			thumbnail = new Bitmap(ThumbnailSize, ThumbnailSize);
			using (Graphics g = Graphics.FromImage(thumbnail))
			{
				g.Clear(Color.White);
				g.DrawImage(picture, (ThumbnailSize - tempsize.Width) / 2, (ThumbnailSize - tempsize.Height) / 2, tempsize.Width, tempsize.Height);
			}
			picture.Dispose();
			image = null;
			return thumbnail;
		}
	}

	private void LoadPropertyItems(Image tempimage)
	{
		int i;
		int[] propIdList = null;
		PropertyItem[] propertyItems = null;
		int retval;
		String DT = null;

		// go through the image looking at all the 
		// properties.  See if any are DateTimeOriginal
		// If so, parse that and save the value into
		// DTOrig.  
		//
		// Inputs:
		// Image
		//
		// Outputs:
		// Datetime DTOrig
		//

		DTOrig = new DateTime(0);
		// Reset before the loop, so a picture with no orientation tag is never rotated.
		changeOrientation = false;

		propIdList = tempimage.PropertyIdList;


		propertyItems = new System.Drawing.Imaging.PropertyItem[propIdList.Length];
		for (i=0;i<propIdList.Length;i++)
		{
			// Each tag is read on its own; a malformed tag is skipped and the remaining tags are
			// still examined.
			try
			{
				propertyItems[i] = tempimage.GetPropertyItem(propIdList[i]);
				// Tag 36867 is the capture date and time, stored as ASCII text.
				if (propertyItems[i].Id == 36867)
				{
					DT = System.Text.Encoding.ASCII.GetString
						(propertyItems[i].Value);

					// Only the first 19 characters are parsed, which drops the trailing
					// terminator; for example "2004:07:15 13:45:02" gives 15 July 2004 13:45:02.
					DTOrig = DateTime.ParseExact(DT.Substring(0, 19), "yyyy\\:MM\\:dd\\ HH\\:mm\\:ss", System.Globalization.CultureInfo.InvariantCulture);

				}
				// Tag 274 is the orientation; only the first 16-bit value is read.
				if (propertyItems[i].Id == 274)
				{
					retval = System.BitConverter.ToUInt16(propertyItems[i].Value,0);
					switch (retval)
					{
						// Values outside the four listed cases, such as the mirrored ones, leave
						// changeOrientation false.
						case ((int) ExifOrientations.TopLeft):
							break;

						case ((int) ExifOrientations.RightTop):
							changeOrientation = true;
							Orientation = RotateFlipType.Rotate90FlipNone;
							break;

						case ((int) ExifOrientations.BottomRight):
							changeOrientation = true;
							Orientation = RotateFlipType.Rotate180FlipNone;
							break;

						case ((int) ExifOrientations.LeftBottom):
							changeOrientation = true;
							Orientation = RotateFlipType.Rotate270FlipNone;
							break;

					}

				}
			}
			catch (Exception)
			{
			}
		}
		propertiesLoaded = true;
		return;

	}
	private void LoadPropertyItems()
	{
		Image tempimage=null;
		try
		{
			tempimage = Image.FromFile(this.FullName);
			
			// If loading throws, the catch sets propertiesLoaded so the file is not reopened on
			// every later request.
			this.LoadPropertyItems(tempimage);
			
			
			tempimage.Dispose();
		}
		catch (Exception)
		{
			propertiesLoaded = true;
		}
	}

}
