/*
 * Builds the Image menu for a picture panel and routes each item's click to that panel: two rotate
 * items, four radio items for the fit mode, and a Zoom submenu of fixed factors. The constructor
 * creates all items, adds them in display order and sets each Index to match that order. When the
 * menu opens, OnViewMenuPopup enables the items only if the panel has an image and re-checks the
 * radio item matching the panel's current Fit, so the check marks follow fit changes made
 * anywhere. Each click handler picks its action by comparing the sender to the item fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Picnam
{
	public class PicturePanelViewMenu : MenuItem
	{
		public MenuItem menuItemFull;
		public MenuItem menuItemFit;
		public MenuItem menuItemWidth;
		public MenuItem menuItemHeight;
		public MenuItem RotateLeft;
		public MenuItem RotateRight;
		public MenuItem mZoomX125;
		public MenuItem mZoomX08;
		public MenuItem mZoomX4;
		public MenuItem mZoomX2;
		public MenuItem mZoomReset;
		public MenuItem mZoomX05;
		public MenuItem mZoomX025;
		/// <summary>
		/// Set once in the constructor; every handler reads the panel's state or calls into it
		/// through this field.
		/// </summary>
		private Picnam1.PicturePanel pnlPic;
		private MenuItem menuItem9;
		private MenuItem mZoom;
		private MenuItem menuItem5;
		
		public PicturePanelViewMenu(Picnam1.PicturePanel pnlPic)
		{
			// constructor that takes the panel
			// the menu controls
			//
			this.pnlPic = pnlPic;

			this.menuItemFull = new MenuItem();
			this.menuItemFit = new MenuItem();
			this.menuItemWidth = new MenuItem();
			this.menuItemHeight = new MenuItem();
			this.RotateLeft = new MenuItem();
			this.RotateRight = new MenuItem();
			this.mZoomX125 = new MenuItem();
			this.mZoomX08 = new MenuItem();
			this.menuItem9 = new MenuItem();
			this.mZoomX4 = new MenuItem();
			this.mZoomX2 = new MenuItem();
			this.mZoomReset = new MenuItem();
			this.mZoom = new MenuItem();
			this.mZoomX05 = new MenuItem();
			this.mZoomX025 = new MenuItem();
			this.menuItem5 = new MenuItem();


			// This order sets the display order; the Index values below repeat it, 0 to 8, with
			// menuItem5 and menuItem9 drawn as separators.
			this.MenuItems.AddRange(new MenuItem[] 
								   {
									this.RotateLeft, 
									this.RotateRight,
									this.menuItem5,
									this.menuItemFull, 
									this.menuItemFit,
									this.menuItemWidth,
									this.menuItemHeight,
									this.menuItem9,
									this.mZoom
								   });
			this.Text = "&Image";
			// The enabled and checked states are recomputed on each open rather than kept in step
			// as the panel changes.
			this.Popup +=new EventHandler(OnViewMenuPopup);

			// 
			// RotateLeft
			// 
			this.RotateLeft.Index = 0;
			this.RotateLeft.Shortcut = Shortcut.CtrlL;
			this.RotateLeft.Text = "Rotate &Left";
			// Both rotate items share one handler, which tells them apart by sender.
			this.RotateLeft.Click += new EventHandler(Rotate);
			
			// 
			// RotateRight
			// 
			this.RotateRight.Index = 1;
			this.RotateRight.Shortcut = Shortcut.CtrlR;
			this.RotateRight.Text = "Rotate &Right";
			this.RotateRight.Click += new EventHandler(Rotate);
			
			// 
			// separator
			// 
			this.menuItem5.Index = 2;
			this.menuItem5.Text = "-";
			
			// 
			// menuItemFull
			// 
			this.menuItemFull.Index = 3;
			this.menuItemFull.RadioCheck = true;
			this.menuItemFull.Text = "&Full Size";
			this.menuItemFull.Click += new EventHandler(ChangeFit);
			
			// 
			// menuItemFit
			// 
			this.menuItemFit.Checked = true;
			this.menuItemFit.Index = 4;
			this.menuItemFit.RadioCheck = true;
			this.menuItemFit.Text = "Fit to &Window";
			this.menuItemFit.Click += new EventHandler(ChangeFit);
			
			// 
			// menuItemWidth
			// 
			this.menuItemWidth.Index = 5;
			this.menuItemWidth.RadioCheck = true;
			this.menuItemWidth.Text = "Fit W&idth";
			this.menuItemWidth.Click += new EventHandler(ChangeFit);
			
			// 
			// menuItemHeight
			// 
			this.menuItemHeight.Index = 6;
			this.menuItemHeight.RadioCheck = true;
			this.menuItemHeight.Text = "Fit &Height";
			this.menuItemHeight.Click += new EventHandler(ChangeFit);
			
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 7;
			this.menuItem9.Text = "-";
			
			// 
			// mZoom
			//
			this.mZoom.Index = 8;
			// The submenu runs from Reset through the largest factor down to the smallest; the
			// Index values 0 to 6 match this order.
			this.mZoom.MenuItems.AddRange(new MenuItem[] 
										  {
											  this.mZoomReset,
											  this.mZoomX4,
											  this.mZoomX2,
											  this.mZoomX125,
											  this.mZoomX08,
											  this.mZoomX05,
											  this.mZoomX025
										  });
			this.mZoom.Text = "Zoom";
			// Reset's enabled state is refreshed each time the Zoom submenu opens.
			this.mZoom.Popup +=new EventHandler(OnZoomPopup);

			//
			// mZoomReset
			//
			this.mZoomReset.Index = 0;
			this.mZoomReset.Text = "Reset";
			this.mZoomReset.Click +=new EventHandler(ContextZoom);
			//
			// mZoomX4
			//
			this.mZoomX4.Index = 1;
			this.mZoomX4.Text = "x 4";
			this.mZoomX4.Click +=new EventHandler(ContextZoom);
			//
			// mZoomX2
			//
			this.mZoomX2.Index = 2;
			this.mZoomX2.Text = "x 2";
			this.mZoomX2.Click +=new EventHandler(ContextZoom);
			//
			// mZoomX125
			//
			this.mZoomX125.Index = 3;
			this.mZoomX125.Text = "x 1.25   Ctrl+Plus";
			this.mZoomX125.Click +=new EventHandler(ContextZoom);
			//
			// mZoomX08
			//
			this.mZoomX08.Index = 4;
			this.mZoomX08.Text = "x 0.8     Ctrl+Minus";
			this.mZoomX08.Click +=new EventHandler(ContextZoom);
			//
			// mZoomX05
			//
			this.mZoomX05.Index = 5;
			this.mZoomX05.Text = "x 0.5";
			this.mZoomX05.Click +=new EventHandler(ContextZoom);
			//
			// mZoomX025
			//
			this.mZoomX025.Index = 6;
			this.mZoomX025.Text = "x 0.25";
			this.mZoomX025.Click +=new EventHandler(ContextZoom);

		}

		/// <summary>
		/// Maps the clicked zoom item to the number passed to the panel's Zoom, for example x 0.8
		/// passes 0.8; Reset passes 0.00 rather than a factor. A sender that matches no item does
		/// nothing.
		/// </summary>
		private void ContextZoom(object sender, System.EventArgs e)
		{
			if (sender == this.mZoomReset)
			{
				this.pnlPic.Zoom(0.00);
			}
			else if (sender == this.mZoomX4)
			{
				this.pnlPic.Zoom(4.00);
			}
			else if (sender == this.mZoomX2)
			{
				this.pnlPic.Zoom(2.00);
			}
			else if (sender == this.mZoomX125)
			{
				this.pnlPic.Zoom(1.25);
			}
			else if (sender == this.mZoomX08)
			{
				this.pnlPic.Zoom(0.8);
			}
			else if (sender == this.mZoomX05)
			{
				this.pnlPic.Zoom(0.50);
			}
			else if (sender == this.mZoomX025)
			{
				this.pnlPic.Zoom(0.25);
			}

		}

		/// <summary>
		/// Left maps to Rotate270FlipNone, a quarter turn counter-clockwise, and right maps to
		/// Rotate90FlipNone, a quarter turn clockwise.
		/// </summary>
		private void Rotate(object sender, System.EventArgs e)
		{
			if (sender == this.RotateLeft)
			{
				this.pnlPic.Rotate(RotateFlipType.Rotate270FlipNone);
			}
			else if (sender == this.RotateRight)
			{
				this.pnlPic.Rotate(RotateFlipType.Rotate90FlipNone);
			}
		}
		private void OnViewMenuPopup
			(object sender, System.EventArgs e)
		{
			// this is called when the Image menu is opened
			//
			bool haveImage = pnlPic.HaveImage();
			this.RotateLeft.Enabled = haveImage;
			this.RotateRight.Enabled = haveImage;
			this.menuItemFull.Enabled = haveImage;
			this.menuItemFit.Enabled = haveImage;
			this.menuItemWidth.Enabled = haveImage;
			this.menuItemHeight.Enabled = haveImage;
			// Disabling mZoom also blocks its whole submenu when there is no image.
			this.mZoom.Enabled = haveImage;

			// All four checks are cleared first so that only the item matching Fit ends up
			// checked; a Fit value outside the four cases leaves none checked.
			this.menuItemFull.Checked = false;
			this.menuItemFit.Checked = false;
			this.menuItemWidth.Checked = false;
			this.menuItemHeight.Checked = false;

			switch (pnlPic.Fit)
			{
				case FitType.FullSize:
					this.menuItemFull.Checked = true;
					break;
				case FitType.FitWindow:
					this.menuItemFit.Checked = true;
					break;
				case FitType.FitWidth:
					this.menuItemWidth.Checked = true;
					break;
				case FitType.FitHeight:
					this.menuItemHeight.Checked = true;
					break;
			}
			
		}
		private void OnZoomPopup(object sender, System.EventArgs e)
		{
			// Reset is offered only while the panel reports that it is zooming.
			if (pnlPic.Zooming)
			{
				this.mZoomReset.Enabled = true;
			}
			else
			{
				this.mZoomReset.Enabled = false;
			}
		}
		/// <summary>
		/// Sets the panel's Fit from the clicked radio item; the check marks are not touched here
		/// and are updated the next time the menu opens.
		/// </summary>
		private void ChangeFit(object sender, System.EventArgs e)
		{
			
			if (sender == this.menuItemFull)
			{
				this.pnlPic.Fit = FitType.FullSize;
			}
			else if (sender == this.menuItemFit)
			{
				this.pnlPic.Fit = FitType.FitWindow;
			}
			else if (sender == this.menuItemWidth)
			{
				this.pnlPic.Fit = FitType.FitWidth;
			}
			else if (sender == this.menuItemHeight)
			{
				this.pnlPic.Fit = FitType.FitHeight;
			}

		}
	}
}
