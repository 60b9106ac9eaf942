/*
 * Keeps the layout, image and value state of one owner-drawn element (button, check box, text box,
 * track bar or group box). Images sit in a list whose positions are meant to match ImageState
 * values. ImageIndex and Enable keep each other in step. ClickRect builds the mouse area from
 * Position and SizeC, or from the first image for check boxes and track bars, so images and size
 * need to be set before it is read. Most other members are plain stored values with defaults from
 * the constructor.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace App.Controls2
{
	public class Widget {
		private ParentHost parent;
		private ArrayList imagesArray;
		#region Variable declaration
		private String elementLabel;
		private bool bold;
		private HorizontalAlignment alignment;
		private AnchorStyles anchor;
		private String name;
		/// <summary>
		/// Set from the constructor's location; kept apart from position, which ClickRect uses.
		/// </summary>
		private Point origine;
		private Size elementSize;
		private Point position;
		private ControlKind type;
		/// <summary>
		/// Index into imagesArray used by CurrentImageButton; it is also the int value of the
		/// current ImageState.
		/// </summary>
		private int imageIndex;
		private bool enable;
		private bool show;
		private Rectangle cursorRect;
		private int trackBarValue;
		private int trackBarMinValue;
		private int trackBarMaxValue;
		private Brush backGroundBrush;
		private Brush shadowBrush;
		private String toolTipText = "";
		private bool levelIndicator;
		private Color levelBeginColor;
		private Color levelEndColor;
		private int levelHeight;
		#endregion

		#region Classes construction/destruction
		public Widget(ParentHost parent, String name, Point location, ControlKind type)
		{
			this.parent = parent;
			this.imagesArray = new ArrayList();
			this.elementLabel = "";
			this.name = name;
			// The location goes to Origine only, so Position stays at (0,0) until it is assigned,
			// and ClickRect follows Position.
			this.origine = location;
			this.type = type;
			this.elementSize = new Size();

			this.imageIndex = 0;
			this.enable = true;
			this.show = true;
			this.trackBarMinValue = 0;
			// The default track bar range is 0 to 100, and trackBarValue starts at 0.
			this.trackBarMaxValue = 100;
			this.cursorRect = Rectangle.Empty;

			this.anchor = AnchorStyles.Left|AnchorStyles.Top;
			this.backGroundBrush = new SolidBrush(Color.FromArgb(250,250,200));
			this.shadowBrush = new SolidBrush(Color.Olive);
			this.alignment = HorizontalAlignment.Left;
		}
		#endregion

		#region ImageArray : Add / Clear / GetImage
		/// <summary>
		/// AddImage : add an image to the element
		/// </summary>
		/// <remarks>
		/// 1- Button : 0:Normal, 1:Disable, 2:Down, 3:Over
		/// 2- Check  : 0:Normal, 1:Checked
		/// </remarks>
		/// <param name="image">Image of the element</param>
		public void AddImage(Image image)
		{
			// Null images are not added, so every later image moves down one slot; the order of
			// calls decides which state each image serves.
			if (imagesArray != null && image != null)
			{
				imagesArray.Add(image);
			}
		}

		#region ClearImages
		public void ClearImages()
		{
			if (imagesArray != null)
			{
				imagesArray.Clear();
			}
		}
		#endregion

		#region GetImage
		public Image GetImage(int index)
		{
			if (imagesArray != null)
			{
				// The check covers only the upper bound: an index equal to or above Count gives
				// null instead of an exception.
				if (index < imagesArray.Count)
				{
					return (Image)imagesArray[index];
				}
			}
			return null;
		}
		#endregion
		#endregion

		#region Label ............. : Text label
		public String Label
		{
			get
			{ return elementLabel; }
			set
			{ elementLabel = value; }
		}
		#endregion

		#region Type .............. : Type of the element
		public ControlKind Type
		{
			get
			{ return type; }
		}
		#endregion

		#region Name .............. : Name of the element
		public String Name
		{
			get
			{ return name; }
		}
		#endregion

		#region Position .......... : Position on the screen
		public Point Position
		{
			get
			{ return position; }
			set
			{ position = value; }
		}
		#endregion

		#region Origine ........... : Original position (initialized in the constructor)
		public Point Origine
		{
			get
			{ return origine; }
			set
			{ origine = value; }
		}
		#endregion

		#region SizeC ............. : Size of the element
		public Size SizeC
		{
			get
			{ return elementSize; }
			set
			{ elementSize = value; }
		}
		#endregion

		#region Anchor ............ : Anchor of the element (Top, Bottom, Left, Right)
		public AnchorStyles Anchor
		{
			get
			{ return anchor; }
			set
			{ anchor = value; }
		}
		#endregion

		#region ClickRect ......... : Rectangle in which all the mouse actions are handle
		public Rectangle ClickRect
		{
			get
			{ 
				Rectangle r = new Rectangle();
				
				// Buttons and text boxes use the stored size; check boxes and track bars depend on
				// the first image.
				switch (type)
				{
					case ControlKind.Button:
						r = new Rectangle(position.X,
										 position.Y,
										SizeC.Width,
										SizeC.Height);
						break;
					// The area is the size of the first image, so a check box needs at least one
					// image before this is read.
					case ControlKind.CheckBox:
						r = new Rectangle(position.X, 
										   position.Y, 
										   ((Image)imagesArray[0]).Width, 
										   ((Image)imagesArray[0]).Height);
						break;
					case ControlKind.TextBox:
						r = new Rectangle(position.X,
										 position.Y,
										 SizeC.Width,
										 SizeC.Height);
						break;
					// The area is widened by the first image's width, half on each side, so the
					// cursor can be grabbed at both ends. Example: Position.X 100, SizeC.Width 200
					// and an image 10 wide give X 95 and width 210.
					case ControlKind.TrackBar:
						int cwidth  = GetImage(0).Width;
						r = new Rectangle(position.X - cwidth / 2,
										  position.Y,
										  SizeC.Width + cwidth,
										  SizeC.Height);
						break;
					// GroupBox and any other kind get an all-zero rectangle.
					default:
						break;
				}
				return r; 
			}
		}
		#endregion

		#region ImageIndex ........ : Index of images in the imageArray property
		public ImageState ImageIndex
		{
			get
			{ return (ImageState)imageIndex; }
			set
			{ 
				imageIndex = (int)value;
				// Choosing the Disable image also clears enable. Any other state sets it again, so
				// Down or Over counts as enabled.
				if (value == ImageState.Disable)
				{
					enable = false;
				}
				else
				{
					enable = true;
				}						 
			}
		}
		#endregion

		#region CurrentImageButton : Current image
		public Image CurrentImageButton
		{
			get
			{
				if (imagesArray != null && imagesArray.Count > 0)
				{
					// imageIndex is used as it is, so the list must hold an image at the current
					// state's position. For example, a check box with two images that is set to
					// Over (3) has no image there.
					return (Image)imagesArray[imageIndex];
				}
				return null;
			}
		}
		#endregion

		#region Enable ............ : Is activate ?
		public bool Enable
		{
			get
			{ return enable; }
			set
			{ 
				// Enable is stored through ImageIndex, so enabling resets the image to Normal even
				// if it was Down or Over.
				if (value == true)
				{
					ImageIndex = ImageState.Normal;
				}
				else
				{
					ImageIndex = ImageState.Disable;
				}					
			}
		}
		#endregion

		#region ToolTipText ....... : Text of the tooltip associated with the control
		public String ToolTipText
		{
			get
			{ return toolTipText; }
			set
			{ toolTipText = value; }
		}
		#endregion

		#region CursorRect ........ : Section of the track bar image
		public Rectangle CursorRect
		{
			get
			{ return cursorRect; }
			set
			{ cursorRect = value; }
		}
		#endregion

		#region TrackBarValue ..... : Value of track bar
		public int TrackBarValue
		{
			get
			{ return trackBarValue; }
			set
			{ trackBarValue = value; }
		}
		#endregion

		#region TrackBarMinValue .. : Min value of track bar
		public int TrackBarMinValue
		{
			get
			{ return trackBarMinValue; }
			set
			{ trackBarMinValue = value; }
		}
		#endregion

		#region TrackBarMaxValue .. : Max value of track bar
		public int TrackBarMaxValue
		{
			get
			{ return trackBarMaxValue; }
			set
			{ trackBarMaxValue = value; }
		}
		#endregion

		#region BackGroundBrush ... : Brush for the background ( in tool tip )
		public Brush BackGroundBrush
		{
			get
			{ return backGroundBrush; }
			set
			{ backGroundBrush = value; }
		}
		#endregion

		#region ShadowBrush ....... : Brush for the shadow ( in tool tip )
		public Brush ShadowBrush
		{
			get
			{ return shadowBrush; }
			set
			{ shadowBrush = value; }
		}
		#endregion

		#region Bold .............. :  Manage the font's bold property
		public bool Bold
		{
			get
			{ return bold; }
			set
			{ bold = value; }
		}
		#endregion

		#region TextAlign ......... : Manage the horizontal text alignment
		public HorizontalAlignment TextAlign
		{
			get
			{ return alignment; }
			set
			{ alignment = value; }
		}
		#endregion

		#region Show .............. : Display or not the current element
		public bool Show
		{
			get
			{ return show; }
			set
			{ show = value; }
		}
		#endregion

		#region LevelIndicator .... : show a color associate with the value of the track bar
		public bool LevelIndicator
		{
			get
			{ return levelIndicator; }
			set
			{ levelIndicator = value; }
		}
		#endregion

		#region LevelColorBegin/End
		/// <summary>
		/// This is the only way to set the level colors. Until it is called, both stay at the
		/// default Color value.
		/// </summary>
		public void SetLevelColors(Color begin, Color end)
		{
			levelBeginColor = begin;
			levelEndColor = end;
		}

		public Color LevelColorBegin
		{
			get
			{ return levelBeginColor; }
		}

		public Color LevelColorEnd
		{
			get
			{ return levelEndColor; }
		}

		public int LevelHeight
		{
			get
			{ return levelHeight; }
			set
			{ levelHeight = value; }
		}
		#endregion

		#region ControlKind definition
		/// <summary>
		/// Button is 0, so a default ControlKind value is Button.
		/// </summary>
		public enum ControlKind
		{
			Button = 0,
			TrackBar,
			CheckBox,
			TextBox,
			GroupBox,
		}
		#endregion

		#region ImageState definition
		/// <summary>
		/// These values double as positions in the image list, matching the AddImage remarks: 0
		/// Normal, 1 Disable, 2 Down, 3 Over.
		/// </summary>
		public enum ImageState
		{
			Normal = 0,
			Disable,
			Down,
			Over,
		}
		#endregion
	}
}
