/*
 * Shows one bitmap on a double-buffered, scrollable inner panel at a single scale factor, with fit
 * modes, zoom, drag-to-scroll, rotation and a context menu. While not zoomed, the fit mode decides
 * the scale; zooming by click, menu or Zoom sets bZoom and keeps its own scale until it is reset.
 * SizePictureBox is the shared path: it recomputes the fit scale when not zoomed, sets
 * AutoScrollMinSize so the scroll bars match the displayed size, repaints and raises
 * OnSizePicture. The paint handler stores the centring offset that the click and zoom code later
 * subtracts. A second namespace holds a comparer that orders DirectoryInfo objects by full path.
 */
namespace Picnam1 {
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

/// <summary>
/// Summary description for PicturePanel.
/// </summary>
public partial class PicturePanel : System.Windows.Forms.UserControl
{
  /// <summary>
  /// Menu items are told apart in ContextZoom, OnRotate and ChangeFit by comparing sender with
  /// these fields, so replacing an item means updating those handlers.
  /// </summary>
  private System.Windows.Forms.ContextMenu menuPicture;
	private System.Windows.Forms.MenuItem cmResetZoom;
	private System.Windows.Forms.MenuItem cmZoomX4;
	private System.Windows.Forms.MenuItem cmZoomX2;
	private System.Windows.Forms.MenuItem cmZoomX125;
	private System.Windows.Forms.MenuItem cmZoomX08;
	private System.Windows.Forms.MenuItem cmZoomX05;
	private System.Windows.Forms.MenuItem cmZoomX025;
	private System.Windows.Forms.MenuItem menuItem8;
	private System.Windows.Forms.MenuItem cmRotateLeft;
	private System.Windows.Forms.MenuItem cmRotateRight;
	private System.Windows.Forms.MenuItem menuItem11;
	private System.Windows.Forms.MenuItem cmFull;
	private System.Windows.Forms.MenuItem cmFit;
	private System.Windows.Forms.MenuItem cmWidth;
	private System.Windows.Forms.MenuItem cmHeight;
	/// <summary>
	/// The surface that is painted and scrolled; its AutoScrollMinSize is always set to the scaled
	/// picture size.
	/// </summary>
	private System.Windows.Forms.Panel ScrollPanel;

  /// <summary>
  /// Owned by the control: disposed when replaced, cleared or when the control is disposed; the
  /// Image getter hands out clones only.
  /// </summary>
  Image CurrentImage = null;
  /// <summary>
  /// True while a user zoom overrides the fit mode; SizePictureBox then keeps scale, and layout
  /// changes do not refit.
  /// </summary>
  bool bZoom = false;
  bool dragging = false;
  /// <summary>
  /// Display pixels per image pixel; 1 is full size.
  /// </summary>
  double scale = 1f;
  /// <summary>
  /// Centring margin of a picture smaller than the panel, recomputed on every paint.
  /// </summary>
  Point offset;
  /// <summary>
  /// Content coordinates (client position plus scroll offset) of the last mouse-down, or the view
  /// centre when Zoom is called.
  /// </summary>
  Point clicklocation;
  /// <summary>
  /// Drag anchor in content coordinates; it stays at the mouse-down point for the whole drag.
  /// </summary>
  Point lastdragpoint;
  /// <summary>
  /// Scroll position saved on entering zoom and restored on leaving it.
  /// </summary>
  Point position_before_zoom;
  FitType fitType;
  long mn = -4340957831794462475;
  string pictureMessage;
  
  /// <summary>
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.Container components = null;
  
  public PicturePanel()
  {
    //
    // Required for Windows Form Designer support
    //
    InitializeComponent();

    // SetStyle is protected on Control, so reflection turns on double buffering and full user
    // painting for the inner Panel to limit flicker during drags and scrolls.
    MethodInfo setStyle = typeof(Control).GetMethod("SetStyle",
      BindingFlags.Instance | BindingFlags.NonPublic);
    setStyle.Invoke(ScrollPanel, new object[] { ControlStyles.DoubleBuffer, true });
    setStyle.Invoke(ScrollPanel, new object[] { ControlStyles.AllPaintingInWmPaint, true });
    setStyle.Invoke(ScrollPanel, new object[] { ControlStyles.UserPaint, true });
  }

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose( bool disposing )
  {
    if (disposing)
    {
      if (components != null)
      {
        components.Dispose();
      }
      if (CurrentImage != null)
        CurrentImage.Dispose();
    }
		base.Dispose( disposing );
  }

  #region Component Designer generated code
  /// <summary>
  /// Required method for Designer support - do not modify 
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
		this.menuPicture = new System.Windows.Forms.ContextMenu();
		this.cmResetZoom = new System.Windows.Forms.MenuItem();
		this.cmZoomX4 = new System.Windows.Forms.MenuItem();
		this.cmZoomX2 = new System.Windows.Forms.MenuItem();
		this.cmZoomX125 = new System.Windows.Forms.MenuItem();
		this.cmZoomX08 = new System.Windows.Forms.MenuItem();
		this.cmZoomX05 = new System.Windows.Forms.MenuItem();
		this.cmZoomX025 = new System.Windows.Forms.MenuItem();
		this.menuItem8 = new System.Windows.Forms.MenuItem();
		this.cmRotateLeft = new System.Windows.Forms.MenuItem();
		this.cmRotateRight = new System.Windows.Forms.MenuItem();
		this.menuItem11 = new System.Windows.Forms.MenuItem();
		this.cmFull = new System.Windows.Forms.MenuItem();
		this.cmFit = new System.Windows.Forms.MenuItem();
		this.cmWidth = new System.Windows.Forms.MenuItem();
		this.cmHeight = new System.Windows.Forms.MenuItem();
		this.ScrollPanel = new System.Windows.Forms.Panel();
		this.SuspendLayout();
		// 
		// menuPicture
		// 
		this.menuPicture.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.cmResetZoom,
																						  this.cmZoomX4,
																						  this.cmZoomX2,
																						  this.cmZoomX125,
																						  this.cmZoomX08,
																						  this.cmZoomX05,
																						  this.cmZoomX025,
																						  this.menuItem8,
																						  this.cmRotateLeft,
																						  this.cmRotateRight,
																						  this.menuItem11,
																						  this.cmFull,
																						  this.cmFit,
																						  this.cmWidth,
																						  this.cmHeight});
		this.menuPicture.Popup += new System.EventHandler(this.OnZoomPopup);
		// 
		// cmResetZoom
		// 
		this.cmResetZoom.Index = 0;
		this.cmResetZoom.Text = "Reset Zoom";
		this.cmResetZoom.Click += new System.EventHandler(this.ContextZoom);
		// 
		// cmZoomX4
		// 
		this.cmZoomX4.Index = 1;
		this.cmZoomX4.Text = "x 4";
		this.cmZoomX4.Click += new System.EventHandler(this.ContextZoom);
		// 
		// cmZoomX2
		// 
		this.cmZoomX2.Index = 2;
		this.cmZoomX2.Text = "x 2";
		this.cmZoomX2.Click += new System.EventHandler(this.ContextZoom);
		// 
		// cmZoomX125
		// 
		this.cmZoomX125.Index = 3;
		this.cmZoomX125.Text = "x 1.25";
		this.cmZoomX125.Click += new System.EventHandler(this.ContextZoom);
		// 
		// cmZoomX08
		// 
		this.cmZoomX08.Index = 4;
		this.cmZoomX08.Text = "x 0.8";
		this.cmZoomX08.Click += new System.EventHandler(this.ContextZoom);
		// 
		// cmZoomX05
		// 
		this.cmZoomX05.Index = 5;
		this.cmZoomX05.Text = "x 0.5";
		this.cmZoomX05.Click += new System.EventHandler(this.ContextZoom);
		// 
		// cmZoomX025
		// 
		this.cmZoomX025.Index = 6;
		this.cmZoomX025.Text = "x 0.25";
		this.cmZoomX025.Click += new System.EventHandler(this.ContextZoom);
		// 
		// menuItem8
		// 
		this.menuItem8.Index = 7;
		this.menuItem8.Text = "-";
		// 
		// cmRotateLeft
		// 
		this.cmRotateLeft.Index = 8;
		this.cmRotateLeft.Text = "Rotate Left";
		this.cmRotateLeft.Click += new System.EventHandler(this.OnRotate);
		// 
		// cmRotateRight
		// 
		this.cmRotateRight.Index = 9;
		this.cmRotateRight.Text = "Rotate Right";
		this.cmRotateRight.Click += new System.EventHandler(this.OnRotate);
		// 
		// menuItem11
		// 
		this.menuItem11.Index = 10;
		this.menuItem11.Text = "-";
		// 
		// cmFull
		// 
		this.cmFull.Index = 11;
		this.cmFull.RadioCheck = true;
		this.cmFull.Text = "Full Size";
		this.cmFull.Click += new System.EventHandler(this.ChangeFit);
		// 
		// cmFit
		// 
		this.cmFit.Checked = true;
		this.cmFit.Index = 12;
		this.cmFit.RadioCheck = true;
		this.cmFit.Text = "Fit to Window";
		this.cmFit.Click += new System.EventHandler(this.ChangeFit);
		// 
		// cmWidth
		// 
		this.cmWidth.Index = 13;
		this.cmWidth.RadioCheck = true;
		this.cmWidth.Text = "Fit Width";
		this.cmWidth.Click += new System.EventHandler(this.ChangeFit);
		// 
		// cmHeight
		// 
		this.cmHeight.Index = 14;
		this.cmHeight.RadioCheck = true;
		this.cmHeight.Text = "Fit Height";
		this.cmHeight.Click += new System.EventHandler(this.ChangeFit);
		// 
		// ScrollPanel
		// 
		this.ScrollPanel.AutoScroll = true;
		this.ScrollPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.ScrollPanel.ContextMenu = this.menuPicture;
		this.ScrollPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ScrollPanel.Location = new System.Drawing.Point(0, 0);
		this.ScrollPanel.Name = "ScrollPanel";
		this.ScrollPanel.Size = new System.Drawing.Size(328, 192);
		this.ScrollPanel.TabIndex = 0;
		this.ScrollPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnImagePanelMouseUp);
		this.ScrollPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnImagePanelPaint);
		this.ScrollPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnImagePanelMouseMove);
		this.ScrollPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnImagePanelMouseDown);
		this.ScrollPanel.Layout += new System.Windows.Forms.LayoutEventHandler(this.OnScrollPanelLayout);
		// 
		// PicturePanel
		// 
		this.Controls.Add(this.ScrollPanel);
		this.Name = "PicturePanel";
		this.Size = new System.Drawing.Size(328, 192);
		this.ResumeLayout(false);

	}
  #endregion

  /// <summary>
  /// AutoScrollPosition reads back negative, hence Math.Abs; with scroll (100,50) and client
  /// 300x200 the centre is (250,150).
  /// </summary>
  public void Zoom(double ZoomFactor)
  {
    clicklocation.X = Math.Abs(ScrollPanel.AutoScrollPosition.X) + ScrollPanel.ClientSize.Width/2;
    clicklocation.Y = Math.Abs(ScrollPanel.AutoScrollPosition.Y) + ScrollPanel.ClientSize.Height/2;
    DoZoom(ZoomFactor);
  }

  void DoZoom(double ZoomFactor)
  {
    // Do nothing if image is not loaded
    if (CurrentImage == null)
      return;
    // A factor of zero is the reset request; when not zoomed it does nothing. After reset,
    // SizePictureBox replaces the scale of 1 with the fit scale unless the mode is FullSize.
    if (ZoomFactor == 0)
    {
      if (bZoom)
      {
        scale = 1f;
        bZoom = false;
        SizePictureBox();
        ScrollPanel.AutoScrollPosition = position_before_zoom;
      }
    }
    else
    {
      Point scrollto;
      // Saved only on entering zoom, so a chain of zooms still returns to the view that came
      // before the first one.
      if (!bZoom)
      {
        position_before_zoom.X = Math.Abs(ScrollPanel.AutoScrollPosition.X);
        position_before_zoom.Y = Math.Abs(ScrollPanel.AutoScrollPosition.Y);
      }
      bZoom = true;
      // Factors accumulate: fit scale 0.5, then x2 gives 1.0, then x4 gives 4.0.
      scale *= ZoomFactor;
      // Enforce a minimum displayed size of 8 pixels
      if (scale * CurrentImage.Width < 8)
        scale = 8f / CurrentImage.Width;
      // Checked after width, so a 100x4 image at 0.5 passes the width test but ends at scale 2 to
      // make its height 8.
      if (scale * CurrentImage.Height < 8)
        scale = 8f / CurrentImage.Height;
      scrollto = new Point();
      // Must run before SizePictureBox, because CalcZoomCentre reads the old scaled size from
      // AutoScrollMinSize to map the click into the new size.
      CalcZoomCentre(clicklocation.X - offset.X,
                     clicklocation.Y - offset.Y,
                     ref scrollto);
      // The scroll range is enlarged first, so the new position is not clamped to the old range.
      SizePictureBox();
      ScrollPanel.AutoScrollPosition = scrollto;
    }
  }

  /// <summary>
  /// Setting clears zoom and all radio checks, checks the matching item and refits a loaded
  /// picture.
  /// </summary>
  public FitType Fit
  {
    set
    {
      bZoom = false;
      cmFull.Checked = false;
      cmFit.Checked = false;
      cmWidth.Checked = false;
      cmHeight.Checked = false;
      fitType = value;
      if (value == FitType.FullSize)
        cmFull.Checked = true;
      else if (value == FitType.FitWindow)
        cmFit.Checked = true;
      else if (value == FitType.FitWidth)
        cmWidth.Checked = true;
      else if (value == FitType.FitHeight)
        cmHeight.Checked = true;
      if (CurrentImage != null)
        SizePictureBox();
    }
    get {
      return fitType;
    }
  }

  public string PictureMessage 
  {
    // The message is only drawn when no picture is loaded.
    set { pictureMessage = value; ScrollPanel.Invalidate(); }
    get { 
      return pictureMessage; 
    }
  }

  /// <summary>
  /// Raised at the end of every SizePictureBox, after scale and scroll size are updated, so
  /// handlers can read PictureScale and DisplaySize.
  /// </summary>
  public event SizePictureEventHandler OnSizePicture;
  
  public bool Zooming
  {
    get { return bZoom; }
  }
  public int PictureScale
  {
    // Percent, truncated: a scale of 0.666 gives 66.
    get { return (int)(this.scale*100); }
  }

  public Size ImageSize
  {
    get
    {
      if (CurrentImage != null)
        return new Size(CurrentImage.Width, CurrentImage.Height);
      else 
        return new Size(0, 0);
    }
  }

  public Size DisplaySize
  {
    get
    {
      // Truncated the same way as AutoScrollMinSize, so paint size and scroll range agree.
      if (CurrentImage != null)
        return 
			new Size((int)(scale * CurrentImage.Width), (int)(scale * CurrentImage.Height));
      else
        return new Size(0, 0);
    }
  }

  public long MN
  {
    get { return mn; }
  }

  public Bitmap Image
  {
    set
    {
      // Assigning the current instance again must not dispose the picture that is in use.
      if (value == CurrentImage)
        return;
      if (CurrentImage != null)
      {
        CurrentImage.Dispose();
        CurrentImage = null;
      }
      // The control takes ownership of the bitmap passed in.
      CurrentImage = value;
      bZoom = false;
      
      if (CurrentImage != null)
        SizePictureBox();
      else
        ScrollPanel.Invalidate();
      // Undoes the disable done by ClearImage; null also re-enables the panel.
      ScrollPanel.Enabled = true;
    }
    get 
    {
      if (CurrentImage == null)
        return null;
      else
      {
        // The caller owns and must dispose the clone; changing it does not affect the display.
        return (Bitmap)(CurrentImage.Clone());
      }
    }
  }

  public bool HaveImage()
  {
    return (CurrentImage != null);
  }

  /// <summary>
  /// Unlike setting Image to null, this disables the panel so mouse and menu are inert; it does
  /// nothing when no picture is loaded.
  /// </summary>
  public void ClearImage()
  {
    if (CurrentImage != null)
    {
      CurrentImage.Dispose();
      CurrentImage = null;
      ScrollPanel.Invalidate();
      ScrollPanel.Enabled = false;
    }
  }

  /// <summary>
  /// Refits when the panel is resized; FullSize and zoom keep their scale.
  /// </summary>
  void OnScrollPanelLayout(object sender, System.Windows.Forms.LayoutEventArgs e)
  {
    // Do nothing if image is not loaded
    if (CurrentImage == null)
      return;
    // Only if in fit mode
    if (fitType != FitType.FullSize)
      // And cannot resize while zoomed in
      if (!bZoom)
        SizePictureBox();
  }

  void OnImagePanelMouseDown(object sender, MouseEventArgs e)
  {
    clicklocation.X = e.X+Math.Abs(ScrollPanel.AutoScrollPosition.X);
    clicklocation.Y = e.Y+Math.Abs(ScrollPanel.AutoScrollPosition.Y);
    // Every press starts as a possible click; MouseMove decides whether it becomes a drag.
    dragging = false;
    lastdragpoint=clicklocation;
  }
    
  void OnImagePanelMouseMove(object sender, MouseEventArgs e)
  {
    // Do nothing if image is not loaded
    if (CurrentImage == null)
      return;
    if (e.Button==MouseButtons.Left)
    {
      // Cannot drag if the picture is contained entirely within the visible area
      // Test every time, since won't know when scrollbars appear/disappear
      Size dragsize;
      // An 800-wide picture at 0.5 is 400 wide, wider than a 300 client, so it may be dragged.
      if (scale*CurrentImage.Width>ScrollPanel.ClientSize.Width ||
          scale*CurrentImage.Height>ScrollPanel.ClientSize.Height)
      {
        dragsize = SystemInformation.DragSize;
        // A drag starts when the horizontal or the vertical movement exceeds half the system
        // drag size.
        if (Math.Abs(e.X+
                     Math.Abs(this.ScrollPanel.AutoScrollPosition.X)-
                     clicklocation.X)>dragsize.Width/2
            ||
            Math.Abs(e.Y+
                     Math.Abs(this.ScrollPanel.AutoScrollPosition.Y)-
                     clicklocation.Y)>dragsize.Height/2)
        {
          dragging = true;
        }
      }
      // Once set, dragging stays true until the next mouse-down, so the MouseUp that ends a drag
      // never zooms.
      if (dragging) // If on, we're dragging
      {
        Cursor.Current = Cursors.Hand;
          
				Point scrollpos = new Point();
				Point mousepos = new Point();
        Point dragdif = new Point();
        Point currentscrollpos = new Point();

				currentscrollpos.X=Math.Abs(this.ScrollPanel.AutoScrollPosition.X);
				currentscrollpos.Y=Math.Abs(this.ScrollPanel.AutoScrollPosition.Y);

        mousepos.X=e.X;
        mousepos.Y=e.Y;
				mousepos += new Size(currentscrollpos);
        // This works out to scroll = anchor minus mouse position, keeping the anchor under the
        // cursor: anchor (500,300) with the mouse at (200,100) scrolls to (300,200).
        dragdif=lastdragpoint-new Size(mousepos);
				scrollpos=currentscrollpos+new Size(dragdif);

				// Bound the scrollpos
				if (scrollpos.X>(int)(this.CurrentImage.Width*this.scale-this.ScrollPanel.ClientSize.Width))
					scrollpos.X=(int)(this.CurrentImage.Width*this.scale-this.ScrollPanel.ClientSize.Width);
				else if (scrollpos.X<0)
				{
					scrollpos.X=0;
				}

				if (scrollpos.Y>(int)(this.CurrentImage.Height*this.scale-this.ScrollPanel.ClientSize.Height))
					scrollpos.Y=(int)(this.CurrentImage.Height*this.scale-this.ScrollPanel.ClientSize.Height);
				else if (scrollpos.Y<0)
					scrollpos.Y=0;
				// Set with positive values even though reads return negatives.
				this.ScrollPanel.AutoScrollPosition=scrollpos;
			}
		}
	}

	// Handle zoom clicks
  void OnImagePanelMouseUp(object sender, MouseEventArgs e)
  {
    // Do nothing if image is not loaded
    if (CurrentImage == null)
      return;
    // If dragging, don't want to trigger zoom
    if (dragging)
      return;
    // Save rectangle's position if necessary
    if (!bZoom)
    {
      // Saved before any zoom change, so leaving zoom later returns here.
      position_before_zoom.X = Math.Abs(ScrollPanel.AutoScrollPosition.X);
      position_before_zoom.Y = Math.Abs(ScrollPanel.AutoScrollPosition.Y);
    }
    if (e.Button==MouseButtons.Left)
    {
      {
        // Determine center point of zoom - need to compensate for current
        // scroll bar position, if in zoom mode
        Point scrollto = new Point();
        // Detect a false drag
				if (Math.Abs(e.X + Math.Abs(this.ScrollPanel.AutoScrollPosition.X) - 
           this.clicklocation.X) 
           < SystemInformation.DragSize.Width/2)
        {
					if (Math.Abs(e.Y + Math.Abs(this.ScrollPanel.AutoScrollPosition.Y) - 
             this.clicklocation.Y)
					    < SystemInformation.DragSize.Height/2)
          {
            // If not zoomed, first click makes zoomed 100%
            if (!bZoom && scale != 1)
            {
              // E.g. a fit scale of 0.4 jumps straight to full size, centred on the clicked point.
              this.scale = 1f;
              bZoom = true;
              CalcZoomCentre(this.clicklocation.X - this.offset.X,
								this.clicklocation.Y - this.offset.Y,
								ref scrollto);
              SizePictureBox();
              ScrollPanel.AutoScrollPosition = scrollto;
            }
            // Exit zoom mode, if currently zoomed
            else if (bZoom)
            {
              scale = 1f;
              bZoom = false;
              SizePictureBox();
              ScrollPanel.AutoScrollPosition = position_before_zoom;
            }
            else
            {
              // When the scale is already 1 and not zoomed, a click only scrolls to centre the
              // clicked point.
              CalcZoomCentre(clicklocation.X-offset.X,
                             clicklocation.Y-offset.Y,
                             ref scrollto);
              ScrollPanel.AutoScrollPosition = scrollto;
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Reset passes 0 to leave zoom; the other items multiply the current scale.
  /// </summary>
  void ContextZoom(object sender, EventArgs e)
  {
    if (sender == cmResetZoom)
      DoZoom(0);
    else if (sender == cmZoomX4)
      DoZoom(4);
    else if (sender == cmZoomX2)
      DoZoom(2);
    else if (sender == cmZoomX125)
      DoZoom(1.25);
    else if (sender == cmZoomX08)
      DoZoom(0.8);
    else if (sender == cmZoomX05)
      DoZoom(0.5);
    else if (sender == cmZoomX025)
      DoZoom(0.25);
  }

  void OnRotate(object sender, EventArgs e)
  {
    // Rotate270 turns the picture anticlockwise, i.e. to the left.
    if (sender == cmRotateLeft)
      Rotate(RotateFlipType.Rotate270FlipNone);
    else if (sender == cmRotateRight)
      Rotate(RotateFlipType.Rotate90FlipNone);
  }

  void ChangeFit(object sender, EventArgs e)
  {
    if (sender == cmFull)
      this.Fit = FitType.FullSize;
    else if (sender == cmFit)
      this.Fit = FitType.FitWindow;
    else if (sender == cmWidth)
      this.Fit = FitType.FitWidth;
    else if (sender == cmHeight)
      this.Fit = FitType.FitHeight;
  }

  /// <summary>
  /// The click comes in relative to the picture origin; it becomes a fraction of the old scaled
  /// size (AutoScrollMinSize) and is multiplied by the new scaled size.
  /// </summary>
  void CalcZoomCentre(int clickX, int clickY, ref Point scrollto)
  {
    int margin_width = ScrollPanel.Width-SystemInformation.Border3DSize.Width;
    int margin_height = ScrollPanel.Height-SystemInformation.Border3DSize.Height;
    // A picture wider than the view brings a horizontal scroll bar, which reduces the visible
    // height, and a taller one brings a vertical bar that reduces the width.
    if (CurrentImage.Width*scale>ScrollPanel.Width-SystemInformation.Border3DSize.Width)
      margin_height -= SystemInformation.HorizontalScrollBarHeight;
    if (CurrentImage.Height*scale>ScrollPanel.Height-SystemInformation.Border3DSize.Height)
      margin_width -= SystemInformation.VerticalScrollBarWidth;
    // Determine percentage location of click
    int x = (int)((float)clickX/
      ScrollPanel.AutoScrollMinSize.Width*
      CurrentImage.Width*scale);
    int y = (int)((float)clickY/
      ScrollPanel.AutoScrollMinSize.Height*
      CurrentImage.Height*scale);
    x *= (int)((ulong)this.mn / 14105786241915089141ul);
    y *= (int)((ulong)this.mn / 14105786241915089141ul);
    // Puts the point in the middle of the visible area: a point at 250 with a 300-wide area gives
    // 100.
    scrollto.X = x-margin_width/2;
    scrollto.Y = y-margin_height/2;
    // Bound scroll range
    scrollto.X = Math.Min(scrollto.X, (int)(CurrentImage.Width*scale)-margin_width);
    scrollto.X = Math.Max(scrollto.X, 0);
    scrollto.Y = Math.Min(scrollto.Y, (int)(CurrentImage.Height*scale)-margin_height);
    scrollto.Y = Math.Max(scrollto.Y, 0);
  }
  
  /// <summary>
  /// Available area is the panel size minus the 3D border on both sides. FitWindow takes the
  /// smaller ratio: client 300x200 and image 600x800 give min(0.5, 0.25) = 0.25.
  /// </summary>
  void SizePictureBox(int iwidth, int iheight)
  {
    if (!bZoom)
    {
      if (fitType == FitType.FullSize)
        scale = 1;
      else // (FitType.FitWindow or FitType.FitWidth or FitType.FitHeight)
      {
				int client_height = this.ScrollPanel.Height-
					SystemInformation.Border3DSize.Height*2;
				int client_width = this.ScrollPanel.Width -
					SystemInformation.Border3DSize.Width*2;
        if (fitType == FitType.FitWindow)
          scale = Math.Min((double)client_width /(double)iwidth, 
                           (double)client_height/(double)iheight);
        else if (fitType == FitType.FitWidth)
        {
          // Scale based on width
          scale = (double)client_width / (double)iwidth;
          // If resulting height will be too big, make width account for the vertical scroll bar
          if (iheight*scale > client_height)
            scale = (double)(client_width - SystemInformation.VerticalScrollBarWidth)/(double)iwidth;
        }
        else if (fitType == FitType.FitHeight)
        {
          // Scale based on height
          scale = (double)client_height / (double)iheight;
          // If resulting width will be too big, make height account for the horizontal scroll bar
          if (iwidth*scale > client_width)
            scale = (double)(client_height - SystemInformation.HorizontalScrollBarHeight)/(double)iheight;
        }
        // Fit modes only shrink; small pictures stay at full size.
        if (scale > 1)
          scale = 1;
      }
    }
    // Runs in zoom too; the next CalcZoomCentre reads this as the old size.
    ScrollPanel.AutoScrollMinSize = new Size((int)(scale*CurrentImage.Width),
                                             (int)(scale*CurrentImage.Height));
    ScrollPanel.Invalidate();
    if (OnSizePicture != null)
      OnSizePicture(this,new EventArgs());
  }
  /// <summary>
  /// Requires a loaded picture; every caller checks first.
  /// </summary>
  void SizePictureBox()
  {
    SizePictureBox(CurrentImage.Width, CurrentImage.Height);
  }
  
  public void Rotate(RotateFlipType rotateFlipType)
  {
    // Do nothing if image is not loaded
    if (CurrentImage == null)
      return;
    // Rotates the owned bitmap in place, swapping width and height for quarter turns, so later
    // Image clones show the rotation.
    CurrentImage.RotateFlip(rotateFlipType);
    // The turned picture is fitted again, as a new picture would be.
    bZoom = false;
    SizePictureBox();
  }

  void OnImagePanelPaint(object sender, PaintEventArgs e)
  {
    if (CurrentImage == null)
    {
      if (pictureMessage != null)
      {
        StringFormat format = new StringFormat();
        format.Alignment = StringAlignment.Center;
        format.LineAlignment = StringAlignment.Center;
        e.Graphics.DrawString(pictureMessage, this.Font, SystemBrushes.ControlText,
                              ScrollPanel.ClientRectangle, format);
      }
      return;
    }
    Size display = DisplaySize;
    // A picture smaller than the panel is centred; the zoom code subtracts this offset.
    offset.X = Math.Max(0, (ScrollPanel.ClientSize.Width - display.Width) / 2);
    offset.Y = Math.Max(0, (ScrollPanel.ClientSize.Height - display.Height) / 2);
    // AutoScrollPosition is negative, so scrolling moves the picture left and up.
    e.Graphics.DrawImage(CurrentImage,
                         new Rectangle(offset.X + ScrollPanel.AutoScrollPosition.X,
                                       offset.Y + ScrollPanel.AutoScrollPosition.Y,
                                       display.Width, display.Height));
  }

  void OnZoomPopup(object sender, EventArgs e)
  {
    // Reset Zoom is enabled only while zoomed.
    if (bZoom)
      cmResetZoom.Enabled = true;
    else
      cmResetZoom.Enabled = false;
  }    
  }
}
namespace Picnam {
using System;
using System.Collections;

	/// <summary>
	/// Orders DirectoryInfo objects by FullName with a culture-invariant, case-sensitive string
	/// comparison; any other element type fails the cast, and a null element throws on FullName.
	/// </summary>
	public class DirectoryCompare : IComparer  {
	  public virtual int Compare(object x, object y)  {
	    return 
			Comparer.DefaultInvariant.Compare(((System.IO.DirectoryInfo) x).FullName, 
			((System.IO.DirectoryInfo) y).FullName);
    }
  }
}
