/*
 * Lays out a row or column of child menu items inside a skinned panel and closes their open menus
 * through a shared timer. Settings are loaded from the skin's XML through ReadTypeData, and each
 * property falls back to those skin defaults when left at its sentinel value. Added and removed
 * children are tracked in an ordered handle array that ArrangeItems walks to place them. Layout,
 * padding, resize and item-size changes all lead back to ArrangeItems, which does nothing between
 * BeginInit and EndInit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using Dranefen.General;
using Dranefen.GUI.Design;
using Dranefen.GUI.Editors;
using Timer = System.Windows.Forms.Timer;
namespace Dranefen.GUI
{
	[global::System.ComponentModel.ToolboxItem(true)]
	[global::System.ComponentModel.Designer(typeof(MenuDesigner))]
	public sealed class Menu : Panel, global::System.ComponentModel.ISupportInitialize
	{
		/// <summary>
		/// Holds the four arrow bitmaps cut from the skin bitmap by ReadArrows; Dispose releases
		/// whichever of them were actually loaded.
		/// </summary>
		public sealed class ArrowsStructure : IDisposable
		{
			public Bitmap Up;
			public Bitmap Down;
			public Bitmap Left;
			public Bitmap Right;
			public void Dispose()
			{
				if (this.Up != null)
				{
					this.Up.Dispose();
				}
				if (this.Down != null)
				{
					this.Down.Dispose();
				}
				if (this.Left != null)
				{
					this.Left.Dispose();
				}
				if (this.Right != null)
				{
					this.Right.Dispose();
				}
			}
		}
		/// <summary>
		/// Holds the checked and unchecked bitmaps cut from the skin bitmap by ReadCheckBox; either
		/// may stay null if the skin has no matching node.
		/// </summary>
		public sealed class CheckBoxStructure : IDisposable
		{
			public Bitmap Checked;
			public Bitmap Unchecked;
			public void Dispose()
			{
				if (this.Checked != null)
				{
					this.Checked.Dispose();
				}
				if (this.Unchecked != null)
				{
					this.Unchecked.Dispose();
				}
			}
		}
		/// <summary>
		/// Inherit means "no explicit choice"; ItemsLayoutStyle then resolves it to the skin's
		/// defaultLayoutStyle.
		/// </summary>
		public enum LayoutStyles
		{
			Inherit,
			Top,
			Bottom,
			Left,
			Right
		}
		private int closeInterval;
		private int defaultSpacingVertical;
		private int defaultSpacingLeft;
		private ExpandedBoolean defaultOpenOnHover;
		private Menu.LayoutStyles itemsLayoutStyle;
		private bool initializing;
		private bool allowFirstLevelPushState;
		private ImagesStructure horizontalImages;
		/// <summary>
		/// Child handles in the order the children were added; ArrangeItems places items in this
		/// order, not in Controls order.
		/// </summary>
		private IntPtr[] itemHandles = new IntPtr[0];
		private string menuItemDefaultSkinPath = StringTable.Get(-1841980631);
		private string firstLevelDefaultSkinPath = StringTable.Get(-1841980469);
		private string panelDefaultSkinPath = StringTable.Get(-1841980437);
		private int defaultCloseInterval = 500;
		private int defaultSpacingBetween = 2;
		private int defaultSpacingRight = 2;
		private int defaultGroupSpacing = 2;
		private int defaultItemWidth = 100;
		private int defaultFirstLevelBetweenSpacing = 5;
		private Menu.LayoutStyles defaultLayoutStyle = Menu.LayoutStyles.Top;
		/// <summary>
		/// -1 marks "not set", so the getter returns the skin default; any value of zero or more
		/// overrides it.
		/// </summary>
		private int firstLevelBetweenSpacing = -1;
		private int groupSpacing = -1;
		private string defaultSkinPath = StringTable.Get(-1841980432);
		private ExpandedBoolean openOnHover = ExpandedBoolean.Default;
		private ImagesStructure verticalImages = new ImagesStructure();
		/// <summary>
		/// Used as a one-shot delay: its Tick handler closes all item menus and then stops the
		/// timer.
		/// </summary>
		public Timer CloseTimer = new Timer();
		internal Menu.ArrowsStructure Arrows = new Menu.ArrowsStructure();
		internal Menu.CheckBoxStructure CheckBoxes = new Menu.CheckBoxStructure();
		public Menu()
		{
			this.PaddingChanged += new EventHandler(this.Menu_PaddingChanged);
			// Field initializers have already run, so closeInterval is 0 here and the timer starts
			// with defaultCloseInterval (500 ms).
			this.CloseTimer.Interval = this.CloseInterval;
			this.CloseTimer.Tick += new EventHandler((object sender, EventArgs e) =>
			{
				this.CloseMenuItems();
				this.CloseTimer.Stop();
			});
		}
		protected override string DefaultSkinPath
		{
			get
			{
				// Only with SkinType.Inherit on a SkinnedForm whose design names a non-empty menu
				// path does that path win; otherwise the control's own default path is used.
				if (this.SkinType == Dranefen.GUI.SkinType.Inherit && this.FindForm() is SkinnedForm)
				{
					SkinnedForm skinnedForm = (SkinnedForm)this.FindForm();
					if (!string.IsNullOrEmpty(skinnedForm.SkinDesign.Menu.Path))
					{
						return skinnedForm.SkinDesign.Menu.Path;
					}
				}
				return this.defaultSkinPath;
			}
		}
		[global::System.ComponentModel.DefaultValue(false)]
		public bool AllowFirstLevelPushState
		{
			get
			{
				return this.allowFirstLevelPushState;
			}
			set
			{
				this.allowFirstLevelPushState = value;
				this.Invalidate();
			}
		}
		[global::System.ComponentModel.DefaultValue(typeof(ExpandedBoolean), "True")]
		public ExpandedBoolean OpenOnHover
		{
			get
			{
				// Default defers to defaultOpenOnHover, which ReadTypeData sets from the skin.
				if (this.openOnHover == ExpandedBoolean.Default)
				{
					return this.defaultOpenOnHover;
				}
				return this.openOnHover;
			}
			set
			{
				this.openOnHover = value;
			}
		}
		/// <summary>
		/// Exposes the panel's Controls directly, so adding an item here goes through
		/// OnControlAdded and gets tracked and arranged.
		/// </summary>
		[Editor(typeof(MenuItemCollectionEditor), typeof(UITypeEditor))]
		public ControlCollection Items
		{
			get
			{
				return this.Controls;
			}
		}
		[global::System.ComponentModel.DefaultValue(typeof(Menu.LayoutStyles), "Top")]
		public Menu.LayoutStyles ItemsLayoutStyle
		{
			get
			{
				// A Top, Bottom, Left or Right dock always decides the layout; the stored style
				// counts only for other dock values, and Inherit then falls back to the skin
				// default.
				switch (this.Dock)
				{
				case DockStyle.Top:
					return Menu.LayoutStyles.Top;
				case DockStyle.Bottom:
					return Menu.LayoutStyles.Bottom;
				case DockStyle.Left:
					return Menu.LayoutStyles.Left;
				case DockStyle.Right:
					return Menu.LayoutStyles.Right;
				default:
					if (this.itemsLayoutStyle != Menu.LayoutStyles.Inherit)
					{
						return this.itemsLayoutStyle;
					}
					return this.defaultLayoutStyle;
				}
			}
			set
			{
				if (this.itemsLayoutStyle != value)
				{
					this.itemsLayoutStyle = value;
					// The image set is swapped before arranging so vertical layouts pick up the
					// vertical images.
					this.UpdateNormalImages();
					this.ArrangeItems();
				}
			}
		}
		[global::System.ComponentModel.DefaultValue(500)]
		public int CloseInterval
		{
			get
			{
				// Zero means "unset", so setting CloseInterval to 0 restores the default rather
				// than giving a zero-length timer.
				if (this.closeInterval == 0)
				{
					return this.defaultCloseInterval;
				}
				return this.closeInterval;
			}
			set
			{
				this.closeInterval = value;
				// Reads back through the getter so a 0 assignment still gives the timer the
				// default interval.
				this.CloseTimer.Interval = this.CloseInterval;
			}
		}
		[global::System.ComponentModel.Browsable(false)]
		public string MenuItemDefaultSkinPath
		{
			get
			{
				return this.menuItemDefaultSkinPath;
			}
		}
		[global::System.ComponentModel.Browsable(false)]
		public string FirstLevelDefaultSkinPath
		{
			get
			{
				return this.firstLevelDefaultSkinPath;
			}
		}
		[global::System.ComponentModel.Browsable(false)]
		public string PanelDefaultSkinPath
		{
			get
			{
				return this.panelDefaultSkinPath;
			}
		}
		[global::System.ComponentModel.Browsable(false)]
		public int DefaultSpacingVertical
		{
			get
			{
				return this.defaultSpacingVertical;
			}
		}
		[global::System.ComponentModel.Browsable(false)]
		public int DefaultSpacingBetween
		{
			get
			{
				return this.defaultSpacingBetween;
			}
		}
		[global::System.ComponentModel.Browsable(false)]
		public int DefaultSpacingLeft
		{
			get
			{
				return this.defaultSpacingLeft;
			}
		}
		[global::System.ComponentModel.Browsable(false)]
		public int DefaultSpacingRight
		{
			get
			{
				return this.defaultSpacingRight;
			}
		}
		[global::System.ComponentModel.DefaultValue(2)]
		public int GroupSpacing
		{
			get
			{
				// A negative stored value means "unset" and yields the skin's group spacing, which
				// ReadSpacing may overwrite.
				if (this.groupSpacing < 0)
				{
					return this.defaultGroupSpacing;
				}
				return this.groupSpacing;
			}
			set
			{
				this.groupSpacing = value;
			}
		}
		[global::System.ComponentModel.DefaultValue(5)]
		public int FirstLevelBetweenSpacing
		{
			get
			{
				if (this.firstLevelBetweenSpacing < 0)
				{
					return this.defaultFirstLevelBetweenSpacing;
				}
				return this.firstLevelBetweenSpacing;
			}
			set
			{
				this.firstLevelBetweenSpacing = value;
				// Spacing feeds the running offset in ArrangeItems, so items are re-placed
				// immediately.
				this.ArrangeItems();
			}
		}
		[global::System.ComponentModel.Browsable(false)]
		public int DefaultItemWidth
		{
			get
			{
				return this.defaultItemWidth;
			}
		}
		public override DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				// Docking changes ItemsLayoutStyle, so the normal images are recomputed and
				// children are repainted along with the panel.
				base.Dock = value;
				this.UpdateNormalImages();
				this.Invalidate(true);
			}
		}
		private void UpdateNormalImages()
		{
			// Left and Right layouts use verticalImages; every other style uses horizontalImages,
			// the Normal set captured in ReadTypeData.
			Menu.LayoutStyles layoutStyles = this.ItemsLayoutStyle;
			switch (layoutStyles)
			{
			case Menu.LayoutStyles.Left:
			case Menu.LayoutStyles.Right:
				base.CurrentStructure.Normal = this.verticalImages;
				return;
			default:
				base.CurrentStructure.Normal = this.horizontalImages;
				return;
			}
		}
		private void Menu_PaddingChanged(object sender, EventArgs e)
		{
			this.ArrangeItems();
		}
		protected override void OnControlAdded(ControlEventArgs e)
		{
			// Subscribing to each item's Resize keeps positions correct when an item changes its
			// own size.
			e.Control.Resize += new EventHandler(this.Item_Resize);
			Array.Resize<IntPtr>(ref this.itemHandles, this.itemHandles.Length + 1);
			// Reading Handle here forces the child's window handle to exist so it can be stored
			// and later found with Control.FromHandle.
			this.itemHandles[this.itemHandles.Length - 1] = e.Control.Handle;
			this.ArrangeItems();
			base.OnControlAdded(e);
		}
		protected override void OnResize(EventArgs e)
		{
			this.ArrangeItems();
			base.OnResize(e);
		}
		private void Item_Resize(object sender, EventArgs e)
		{
			this.ArrangeItems();
		}
		/// <summary>
		/// Stacks items edge to edge from offset 0, stretching each one across the menu's client
		/// area in the other direction. Example with a Top layout, widths 80 and 60, and spacing 5:
		/// the first item goes to x=0, the second to x=85, and the offset ends at 150.
		/// </summary>
		internal void ArrangeItems()
		{
			// Skipped while initializing, so a designer batch of property sets and adds produces a
			// single arrangement in EndInit.
			if (this.Controls != null && !this.initializing)
			{
				Menu.LayoutStyles layoutStyles = this.ItemsLayoutStyle;
				switch (layoutStyles)
				{
				case Menu.LayoutStyles.Top:
				case Menu.LayoutStyles.Bottom:
				{
					int num = 0;
					for (int i = 0; i < this.itemHandles.Length; i++)
					{
						// Handles whose control can no longer be resolved are passed over without
						// advancing the offset.
						Control control = Control.FromHandle(this.itemHandles[i]);
						if (control != null)
						{
							control.Height = base.ClientRectangle.Height;
							control.Location = new Point(num, 0);
							num += control.Width + this.FirstLevelBetweenSpacing;
						}
					}
					return;
				}
				case Menu.LayoutStyles.Left:
				case Menu.LayoutStyles.Right:
				{
					int num = 0;
					for (int i = 0; i < this.itemHandles.Length; i++)
					{
						Control control = Control.FromHandle(this.itemHandles[i]);
						if (control != null)
						{
							control.Width = base.ClientRectangle.Width;
							control.Location = new Point(0, num);
							num += control.Height + this.FirstLevelBetweenSpacing;
						}
					}
					return;
				}
				default:
					return;
				}
			}
		}
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			// Removes the child's handle by shifting later entries down one slot and shrinking the
			// array by one, keeping the remaining items in their added order.
			base.OnControlRemoved(e);
			int i = Array.IndexOf<IntPtr>(this.itemHandles, e.Control.Handle);
			while (i < this.itemHandles.Length - 1)
			{
				this.itemHandles[i] = this.itemHandles[i + 1];
				i++;
			}
			Array.Resize<IntPtr>(ref this.itemHandles, this.itemHandles.Length - 1);
			this.ArrangeItems();
		}
		/// <summary>
		/// Gives every item the largest current width in horizontal layouts, or the largest height
		/// in vertical ones; the resulting Resize events re-arrange the menu.
		/// </summary>
		public void MakeSameSize()
		{
			int num = 0;
			Menu.LayoutStyles layoutStyles = this.ItemsLayoutStyle;
			switch (layoutStyles)
			{
			case Menu.LayoutStyles.Top:
			case Menu.LayoutStyles.Bottom:
				foreach (Control control in this.Controls)
				{
					if (control.Width > num)
					{
						num = control.Width;
					}
				}
				foreach (Control control in this.Controls)
				{
					control.Width = num;
				}
				break;
			case Menu.LayoutStyles.Left:
			case Menu.LayoutStyles.Right:
				foreach (Control control2 in this.Controls)
				{
					if (control2.Height > num)
					{
						num = control2.Height;
					}
				}
				foreach (Control control2 in this.Controls)
				{
					control2.Height = num;
				}
				break;
			default:
				return;
			}
		}
		/// <summary>
		/// Splits the client length evenly so items plus gaps fill it. Example: width 400, spacing
		/// 5, 3 items gives (400+5)/3 = 135, so each item is 130 wide, placed at 0, 135 and 270,
		/// with the last ending at 400.
		/// </summary>
		public void FillMenuItems()
		{
			if (this.Controls.Count > 0)
			{
				Menu.LayoutStyles layoutStyles = this.ItemsLayoutStyle;
				switch (layoutStyles)
				{
				case Menu.LayoutStyles.Top:
				case Menu.LayoutStyles.Bottom:
				{
					Rectangle clientRectangle = base.ClientRectangle;
					// Integer truncation can leave a few pixels unused at the far end when the
					// length does not divide evenly.
					int num = (int)((float)(clientRectangle.Width + this.FirstLevelBetweenSpacing) / (float)this.Controls.Count);
					foreach (Control control in this.Controls)
					{
						control.Width = num - this.FirstLevelBetweenSpacing;
					}
					break;
				}
				case Menu.LayoutStyles.Left:
				case Menu.LayoutStyles.Right:
				{
					int num = (base.ClientRectangle.Height + this.FirstLevelBetweenSpacing) / this.Controls.Count;
					foreach (Control control in this.Controls)
					{
						control.Height = num - this.FirstLevelBetweenSpacing;
					}
					break;
				}
				}
			}
		}
		public void CloseMenuItems()
		{
			// Every child is cast to MenuItem, so a child of any other type makes this loop throw.
			foreach (MenuItem menuItem in this.Controls)
			{
				menuItem.CloseMenu();
			}
		}
		/// <summary>
		/// Closes every item except the one passed in, so opening one item's menu can close its
		/// siblings.
		/// </summary>
		public void CloseMenuItems(MenuItem openMenuItem)
		{
			foreach (MenuItem menuItem in this.Controls)
			{
				if (menuItem != openMenuItem)
				{
					menuItem.CloseMenu();
				}
			}
		}
		protected override void ReadTypeData(XmlNode typeData)
		{
			// Walks the skin's type-data children and dispatches on element name; unknown names
			// are ignored. Numeric values use int.Parse, so non-numeric text throws.
			for (XmlNode xmlNode = typeData.FirstChild; xmlNode != null; xmlNode = xmlNode.NextSibling)
			{
				string name = xmlNode.Name;
				if (name == StringTable.Get(-1841980517))
				{
					this.ReadArrows(xmlNode);
				}
				else if (name == StringTable.Get(-1841980498))
				{
					this.ReadCheckBox(xmlNode);
				}
				else if (name == StringTable.Get(-1841980481))
				{
					this.defaultCloseInterval = int.Parse(xmlNode.InnerText);
				}
				else if (name == StringTable.Get(-1841981365))
				{
					// Only an exact match with the one table string gives False; any other text,
					// including empty, gives True.
					this.defaultOpenOnHover = ((xmlNode.InnerText == StringTable.Get(-1841981289)) ? ExpandedBoolean.False : ExpandedBoolean.True);
				}
				else if (name == StringTable.Get(-1841981351))
				{
					this.defaultFirstLevelBetweenSpacing = int.Parse(xmlNode.InnerText);
				}
				else if (name == StringTable.Get(-1841981318))
				{
					this.defaultItemWidth = int.Parse(xmlNode.InnerText);
				}
				else if (name == StringTable.Get(-1841981430))
				{
					string text = xmlNode.InnerText;
					if (text == null)
					{
						// InnerText is never null for an element, so in practice an unmatched
						// value reaches the final else and also becomes Top.
						this.defaultLayoutStyle = Menu.LayoutStyles.Top;
					}
					else if (text == StringTable.Get(-1841981269))
					{
						this.defaultLayoutStyle = Menu.LayoutStyles.Bottom;
					}
					else if (text == StringTable.Get(-1841981250))
					{
						this.defaultLayoutStyle = Menu.LayoutStyles.Right;
					}
					else if (text == StringTable.Get(-1841981262))
					{
						this.defaultLayoutStyle = Menu.LayoutStyles.Left;
					}
					else
					{
						this.defaultLayoutStyle = Menu.LayoutStyles.Top;
					}
				}
				else if (name == StringTable.Get(-1841981421))
				{
					this.menuItemDefaultSkinPath = xmlNode.InnerText;
				}
				else if (name == StringTable.Get(-1841981383))
				{
					this.firstLevelDefaultSkinPath = xmlNode.InnerText;
				}
				else if (name == StringTable.Get(-1841981223))
				{
					this.panelDefaultSkinPath = xmlNode.InnerText;
				}
				else if (name == StringTable.Get(-1841981186))
				{
					this.ReadSpacing(xmlNode);
				}
				else if (name == StringTable.Get(-1841981200))
				{
					// The vertical image set is read from this node, and the base's current Normal
					// set is kept as the horizontal set so UpdateNormalImages can switch between
					// the two.
					this.ReadImageBitmapData(xmlNode, this.verticalImages);
					this.horizontalImages = base.CurrentStructure.Normal;
				}
			}
		}
		/// <summary>
		/// Each child's text is parsed as a rectangle and that region is cropped out of the current
		/// skin bitmap. The Left and Right names reuse the same table entries as the layout and
		/// spacing readers.
		/// </summary>
		private void ReadArrows(XmlNode arrowsNode)
		{
			for (XmlNode xmlNode = arrowsNode.FirstChild; xmlNode != null; xmlNode = xmlNode.NextSibling)
			{
				string name = xmlNode.Name;
				if (name == StringTable.Get(-1841981113))
				{
					this.Arrows.Up = base.CropImage(base.CurrentStructure.SkinBitmap, Conversions.ParseRectangle(xmlNode.InnerText), default(Point));
				}
				else
				{
					if (name == StringTable.Get(-1841981090))
					{
						this.Arrows.Down = base.CropImage(base.CurrentStructure.SkinBitmap, Conversions.ParseRectangle(xmlNode.InnerText), default(Point));
					}
					else
					{
						if (name == StringTable.Get(-1841981262))
						{
							this.Arrows.Left = base.CropImage(base.CurrentStructure.SkinBitmap, Conversions.ParseRectangle(xmlNode.InnerText), default(Point));
						}
						else
						{
							if (name == StringTable.Get(-1841981250))
							{
								this.Arrows.Right = base.CropImage(base.CurrentStructure.SkinBitmap, Conversions.ParseRectangle(xmlNode.InnerText), default(Point));
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Same cropping scheme as ReadArrows, for the checked and unchecked images.
		/// </summary>
		private void ReadCheckBox(XmlNode checkBoxNode)
		{
			for (XmlNode xmlNode = checkBoxNode.FirstChild; xmlNode != null; xmlNode = xmlNode.NextSibling)
			{
				string name = xmlNode.Name;
				if (name == StringTable.Get(-1841983950))
				{
					this.CheckBoxes.Checked = base.CropImage(base.CurrentStructure.SkinBitmap, Conversions.ParseRectangle(xmlNode.InnerText), default(Point));
				}
				else
				{
					if (name == StringTable.Get(-1841981101))
					{
						this.CheckBoxes.Unchecked = base.CropImage(base.CurrentStructure.SkinBitmap, Conversions.ParseRectangle(xmlNode.InnerText), default(Point));
					}
				}
			}
		}
		/// <summary>
		/// Overwrites the default spacing values that the public Default* getters and GroupSpacing
		/// fall back to.
		/// </summary>
		private void ReadSpacing(XmlNode spacingNode)
		{
			for (XmlNode xmlNode = spacingNode.FirstChild; xmlNode != null; xmlNode = xmlNode.NextSibling)
			{
				string name = xmlNode.Name;
				if (name == StringTable.Get(-1841981085))
				{
					this.defaultSpacingVertical = int.Parse(xmlNode.InnerText);
				}
				else
				{
					if (name == StringTable.Get(-1841981068))
					{
						this.defaultSpacingBetween = int.Parse(xmlNode.InnerText);
					}
					else
					{
						if (name == StringTable.Get(-1841981262))
						{
							this.defaultSpacingLeft = int.Parse(xmlNode.InnerText);
						}
						else
						{
							if (name == StringTable.Get(-1841981250))
							{
								this.defaultSpacingRight = int.Parse(xmlNode.InnerText);
							}
							else
							{
								if (name == StringTable.Get(-1841981178))
								{
									this.defaultGroupSpacing = int.Parse(xmlNode.InnerText);
								}
							}
						}
					}
				}
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The arrow and checkbox bitmaps are owned by this control, so they are released
				// here along with it.
				Memory.DisposeObject(this.Arrows);
				Memory.DisposeObject(this.CheckBoxes);
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Paired with EndInit; until EndInit runs, ArrangeItems does nothing.
		/// </summary>
		public void BeginInit()
		{
			this.initializing = true;
		}
		public void EndInit()
		{
			this.initializing = false;
			// Lays out once, after all pending children and properties are in place.
			this.ArrangeItems();
		}
		public override void UpdateSkin()
		{
			base.UpdateSkin();
			// In design mode the child items are also told to refresh their skins.
			if (base.DesignMode)
			{
				foreach (MenuItem menuItem in this.Controls)
				{
					menuItem.UpdateSkin();
				}
			}
		}
	}
}
