/*
 * Owner-drawn WinForms control showing a scrollable tree of image folders, each row with a preview
 * thumbnail, title and guide lines. All folders hang under an invisible root node.
 * _performAutoAdjust has the root lay out the visible rows, keeps the total height and resizes
 * both scrollbars, and OnPaint hands drawing to the root. Vertical scrolling is eased toward a
 * target offset by a 20 ms timer, and this class's Invalidate is ignored while that timer runs.
 * Mouse and keyboard handlers turn the live modifier keys into a SelectionType, edit the
 * selection, raise node events and start drags. Typing opens a title search. Per-folder file data
 * lives in a CachedFolders store that is saved as XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;

using Dranefen.General;
using Dranefen.General.Threading;

namespace Dranefen.GUI
{
	public sealed partial class ImageFoldersTreeView : Control
	{
		#region Delegates

		/// <summary>
		/// Handler signatures for the events below; the raising methods always pass this control as
		/// sender.
		/// </summary>
		public delegate void ImagesFolderContextMenuShowHandler(object sender, ImageFoldersTreeView.ImagesFolderContextEventArgs e);
		public delegate void ImagesFolderNodeHandler(object sender, ImageFoldersTreeView.ImagesFolderNodeEventArgs e);
		public delegate void ImagesFolderDoubleClickNodeHandler(object sender, ImageFoldersTreeView.ImagesFolderDoubleClickNodeEventArgs e);
		public delegate void SelectionDroppedHandler(object sender, ImageFoldersTreeView.SelectionDropEventArgs e);

		#endregion //Delegates

		#region Constructors

		/// <summary>
		/// ResizeRedraw repaints on every size change, Selectable lets the control take focus for
		/// keyboard navigation, and double buffering with all painting in WM_PAINT keeps the
		/// owner-drawn rows from flickering.
		/// </summary>
		private void _initializeTreeView()
		{
			this.SetStyle(ControlStyles.ResizeRedraw
				| ControlStyles.Selectable
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer,
				true);

			// Disposed again in Dispose together with everything registered in it.
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Both scrollbars are child controls docked to the right and bottom edges; the VScrollBar
		/// and HScrollBar fields must already hold instances when this runs.
		/// </summary>
		private void _initializeScrollBars()
		{
			this.VScrollBar.TabStop = true;
			this.VScrollBar.Dock = DockStyle.Right;
			// Scrolling goes through _VScrollBar_Scroll, which starts the eased animation instead
			// of moving the view at once.
			this.VScrollBar.Scroll += this._VScrollBar_Scroll;
			// Focus is handed back to the tree so that arrow keys keep reaching OnKeyDown after
			// the scrollbar has been clicked.
			this.VScrollBar.GotFocus += delegate { this.Focus(); };
			this.Controls.Add(this.VScrollBar);

			this.HScrollBar.TabStop = true;
			this.HScrollBar.Dock = DockStyle.Bottom;
			// Horizontal scrolling is not animated: the HorizontallOffset setter stores the value
			// and repaints directly.
			this.HScrollBar.Scroll += delegate { this.HorizontallOffset = this.HScrollBar.Value; };
			this.HScrollBar.GotFocus += this._HScrollBar_GotFocus;
			this.Controls.Add(this.HScrollBar);

			// Each tick recomputes the offset from the elapsed time rather than counting ticks, so
			// a late tick only makes one step coarser; 20 ms gives about 50 steps per second.
			this._chilipTimer = new System.Windows.Forms.Timer();
			this._chilipTimer.Tick += this._chilipTimer_Tick;
			this._chilipTimer.Interval = 20;
		}

		/// <summary>
		/// Builds the find bar that is docked along the bottom and starts hidden; Ctrl+F or typing
		/// a printable character shows it. Positions are absolute pixels measured from `top`.
		/// </summary>
		private void _initializeSearchPanel()
		{
			int top = 4;
			this._searchPanel.Size = new Size(300, 31);
			this._searchPanel.Dock = DockStyle.Bottom;
			this._searchPanel.TopBorderColor = Color.Gray;
			this._searchPanel.BackColor = SystemColors.Control;
			this._searchPanel.Padding = new Padding(0, 1, 0, 0);
			this._searchPanel.Visible = false;

			this._searchCloseButton.Location = new Point(1, top + 1);
			this._searchCloseButton.Size = new Size(24, 24);
			// Closing reacts to the press, not to a full click.
			this._searchCloseButton.MouseDown += delegate { this._searchPanel.Visible = false; };
			// Each button passes focus on to the text box, so keystrokes keep editing the search
			// text after a button is pressed.
			this._searchCloseButton.GotFocus += this._searchControl_GotFocus;
			this._searchCloseButton.Image = Resources.SearchClose;

			this._searchLabel.AutoSize = true;
			this._searchLabel.Text = "";
			this._searchLabel.Location = new Point(28, top + 6);

			this._searchTextBox.Size = new Size(70, 20);
			// Anchored on both sides, the text box stretches with the panel while the
			// right-anchored buttons move with its right edge.
			this._searchTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this._searchTextBox.Location = new Point(58, top + 3);
			this._searchTextBox.TextChanged += this._searchTextBox_TextChanged;
			this._searchTextBox.KeyDown += this._searchTextBox_KeyDown;

			// Placed 2 px right of the text box's starting edge: 58 + 70 + 2 = 130; the next
			// button then lands at 130 + 80 + 2 = 212.
			this._searchPreviousButton.Location = new Point(this._searchTextBox.Location.X + this._searchTextBox.Width + 2, top);
			this._searchPreviousButton.Anchor = AnchorStyles.Right;
			this._searchPreviousButton.Text = "";
			this._searchPreviousButton.MouseDown += this._searchPreviousButton_MouseDown;
			this._searchPreviousButton.GotFocus += this._searchControl_GotFocus;
			// Both step buttons stay disabled until the search text matches a node.
			this._searchPreviousButton.Enabled = false;
			this._searchPreviousButton.ImageAlignment = StringAlignment.Near;
			this._searchPreviousButton.Size = new Size(80, 25);

			this._searchNextButton.Location = new Point(this._searchPreviousButton.Location.X + this._searchPreviousButton.Width + 2, top);
			this._searchNextButton.Anchor = AnchorStyles.Right;
			this._searchNextButton.Text = "";
			this._searchNextButton.MouseDown += this._searchNextButton_MouseDown;
			this._searchNextButton.GotFocus += this._searchControl_GotFocus;
			this._searchNextButton.Enabled = false;
			this._searchNextButton.ImageAlignment = StringAlignment.Near;
			this._searchNextButton.Size = new Size(80, 25);

			this._searchPanel.Controls.Add(this._searchCloseButton);
			this._searchPanel.Controls.Add(this._searchTextBox);
			this._searchPanel.Controls.Add(this._searchLabel);
			this._searchPanel.Controls.Add(this._searchNextButton);
			this._searchPanel.Controls.Add(this._searchPreviousButton);
			this.Controls.Add(this._searchPanel);
		}

		#endregion //Constructors

		#region Fields

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The invisible root; its SubFolders are the top-level folders added through AddFolder.
		/// </summary>
		private ImagesFolderNode _folders;
		private ImagesFolderNode _hoveredNode;
		/// <summary>
		/// Node chosen by the last click or search; Shift ranges and the search step buttons start
		/// from it, and the keyboard cursor restarts from it.
		/// </summary>
		private ImagesFolderNode _operativeStartNode;
		/// <summary>
		/// Keyboard cursor, exposed as SelectedNode and drawn with a focus rectangle; set to null
		/// on every mouse press and search hit, so the next key press starts again from
		/// _operativeStartNode.
		/// </summary>
		private ImagesFolderNode _operativeEndNode;
		/// <summary>
		/// Fixed end of a Shift+arrow range, while _operativeEndNode moves.
		/// </summary>
		private ImagesFolderNode _operativeAnchorNode;
		/// <summary>
		/// Zero or negative: a row stored at tree Y appears on screen at Y + _verticalOffset, so
		/// -300 moves everything 300 px up.
		/// </summary>
		private int _verticalOffset;
		/// <summary>
		/// Start time and the start and end offsets of the running scroll animation, read by
		/// _chilipTimer_Tick.
		/// </summary>
		private int _startTickCount;
		private int _startVerticalOffset;
		private int _endVerticalOffset;
		private System.Windows.Forms.Timer _chilipTimer;
		private float _scaleFactor;
		private int _nodeHeight;
		private int _nodeLevelIndent;
		private int _verticalSpacing;
		private ContextMenuStrip _imagesFolderContextMenu;
		private SkinType _baseColorType;
		/// <summary>
		/// Press position in tree coordinates (offset removed), used for hit testing; the Real
		/// variant stays in client coordinates, from which the drag distance is measured.
		/// </summary>
		private Point _lastMouseDownLocation;
		private Point _lastMouseDownLocationReal;
		private StylePreferencesStructure _stylePreferences;
		/// <summary>
		/// Armed by a press over a node and cleared on release or once a drag has started, so one
		/// press starts at most one drag.
		/// </summary>
		private bool _rangeDragging;
		private Size _dragSize;
		/// <summary>
		/// Holds the negation of _isInQuickZone: true when the press landed outside the expand
		/// handle. Only then do press and release change the selection or open the context menu.
		/// </summary>
		private bool _lastMouseDownIsInQuickZone;
		/// <summary>
		/// While true, _performAutoAdjust returns at once, so a batch of collapse or expand changes
		/// costs one layout pass at the end.
		/// </summary>
		private bool _autoAdjusting;
		/// <summary>
		/// Total height of all laid-out rows from the last _preCalculate pass, compared with Height
		/// to decide on the vertical scrollbar.
		/// </summary>
		internal int _actualHeight;
		/// <summary>
		/// Queue running preview rendering and subfolder scans off the UI thread; Clear and Dispose
		/// abort it before dropping nodes.
		/// </summary>
		internal ThreadQueueManager appThreadFactory;
		private SimplePanel _searchPanel;
		private System.Windows.Forms.Label _searchLabel;
		private System.Windows.Forms.TextBox _searchTextBox;
		private Button _searchNextButton;
		private Button _searchPreviousButton;
		private IconButton _searchCloseButton;

		#endregion //Fields

		#region Properties

		/// <summary>
		/// Gets the node under the mouse
		/// </summary>
		[Browsable(false)]
		public ImagesFolderNode HoverNode { get { return this._hoveredNode; } }

		/// <summary>
		/// Gets the invisible root node holding all the folders
		/// </summary>
		[Browsable(false)]
		public ImagesFolderNode Root { get { return this._folders; } }

		/// <summary>
		/// The keyboard cursor rather than the selection list; nodes compare against it to draw the
		/// focus rectangle.
		/// </summary>
		internal ImagesFolderNode SelectedNode { get { return this._operativeEndNode; } }

		/// <summary>
		/// Gets the scaled height of a folder
		/// </summary>
		[Browsable(false)]
		public int FolderHeight { get { return (int)(this.NodeHeight * this.ScaleFactor); } }

		/// <summary>
		/// Gets the scaled indent of a level
		/// </summary>
		[Browsable(false)]
		public int LevelIndent { get { return (int)(this._nodeLevelIndent * this.ScaleFactor); } }

		/// <summary>
		/// Gets the current vertical offset
		/// </summary>
		[Browsable(false)]
		public int VerticalOffset { get { return this._verticalOffset; } }

		/// <summary>
		/// Gets the style preferences
		/// </summary>
		[Browsable(false)]
		public StylePreferencesStructure StylePreferences { get { return this._stylePreferences; } }

		/// <summary>
		/// The height of a node
		/// </summary>
		[DefaultValue(100)]
		public int NodeHeight { get { return this._nodeHeight; } set { this._nodeHeight = value; } }

		/// <summary>
		/// The indent of a level
		/// </summary>
		[DefaultValue(100)]
		public int NodeLevelIndent { get { return this._nodeLevelIndent; } set { this._nodeLevelIndent = value; } }

		/// <summary>
		/// The vertical spacing between nodes
		/// </summary>
		[DefaultValue(10)]
		public int VerticalSpacing { get { return this._verticalSpacing; } set { this._verticalSpacing = value; } }

		/// <summary>
		/// The scale factor of the drawing
		/// </summary>
		[DefaultValue(1f)]
		public float ScaleFactor
		{
			get
			{
				return this._scaleFactor;
			}
			// The order matters: the new factor must be stored first because MatchStyles reads it
			// back through the host to rebuild fonts and guide metrics, and GuidesHeight from that
			// pass is the row step the layout then uses.
			set
			{
				this._scaleFactor = value;
				this.StylePreferences.MatchStyles();
				this._performAutoAdjust();
				this.Invalidate();
			}
		}

		/// <summary>
		/// The context menu displayed on right click over a folder
		/// </summary>
		public ContextMenuStrip ImagesFolderContextMenu { get { return this._imagesFolderContextMenu; } set { this._imagesFolderContextMenu = value; } }

		#endregion //Properties

		#region Style Preferences

		/// <summary>
		/// Colors, pens, fonts and the scaled metrics every node draws with. The scaled values
		/// change only in MatchStyles, so they stay zero or null until that has run after the
		/// host's scale factor is set.
		/// </summary>
		public class StylePreferencesStructure : IDisposable
		{
			private ImageFoldersTreeView _host;
			public StylePreferencesStructure(ImageFoldersTreeView host)
			{
				this._host = host;
				// Guide lines are dashed, the keyboard focus rectangle dotted.
				this.GuidesPen.DashStyle = DashStyle.Dash;
				this.FocusPen.DashStyle = DashStyle.Dot;
			}

			public ImageFoldersTreeView Host { get { return this._host; } }
			#region Scalling stuff
			/// <summary>
			/// Not stored here; every read goes to the host, so a change on the host applies at the
			/// next MatchStyles.
			/// </summary>
			public float ScaleFactor
			{
				get
				{
					return this.Host.ScaleFactor;
				}
			}

			public Color NormalTitleBackgroundColor = Color.FromArgb(235, 235, 235);
			public Color NormalBodyBackgroundColor = Color.FromArgb(245, 245, 245);
			public Color NormalTitleFontColor = Color.FromArgb(20, 20, 20);
			public Color NormalBodyFontColor = Color.FromArgb(100, 100, 100);

			public Color HoverTitleBackgroundColor = Color.FromArgb(245, 245, 245);
			public Color HoverBodyBackgroundColor = Color.FromArgb(240, 240, 240);
			public Color HoverTitleFontColor = Color.FromArgb(100, 100, 100);
			public Color HoverBodyFontColor = Color.FromArgb(50, 50, 50);

			/// <summary>
			/// Computed on each read from the host's BaseColor at full alpha, so a change of skin
			/// or BaseColor shows at the next paint without calling MatchStyles.
			/// </summary>
			public Color SelectedTitleBackgroundColor
			{
				get
				{
					int alpha = 255;
					return Color.FromArgb(alpha, this.Host.BaseColor);
				}
			}

			/// <summary>
			/// The same base color at alpha 20 of 255, a faint tint.
			/// </summary>
			public Color SelectedBodyBackgroundColor
			{
				get
				{
					int alpha = 20;
					return Color.FromArgb(alpha, this.Host.BaseColor);
				}
			}

			public Color SelectedTitleFontColor = Color.FromArgb(255, 255, 255);
			public Color SelectedBodyFontColor = Color.FromArgb(40, 40, 40);

			/// <summary>
			/// Pens are disposed with this object.
			/// </summary>
			public Pen GuidesPen = new Pen(Color.LightGray, 1);
			public Pen FocusPen = new Pen(Color.DimGray, 1);

			/// <summary>
			/// Unscaled design values; MatchStyles scales them.
			/// </summary>
			public int TitleHeight = 35;
			public float TitleFontSize = 8;
			public float BodyFontSize = 14;

			public FontFamily TitleFontFamily = new FontFamily(GenericFontFamilies.SansSerif);
			public FontFamily BodyFontFamily = new FontFamily(GenericFontFamilies.SansSerif);

			private StringFormat _titleFormat = new StringFormat();
			public StringFormat TitleFormat { get { return this._titleFormat; } }

			private int _scaledTitleHeight;
			public int ScaledTitleHeight { get { return this._scaledTitleHeight; } }

			/// <summary>
			/// Folder height minus the scaled title height: with NodeHeight 100 and scale 1, 100 -
			/// 35 = 65.
			/// </summary>
			private int _scaledBodyHeight;

			public int ScaledBodyHeight { get { return this._scaledBodyHeight; } }
			private Font _titleFont;

			public Font TitleFont { get { return this._titleFont; } }

			private Font _normalBodyFont;

			public Font BodyFont { get { return this._normalBodyFont; } }

			private int _guidesHeight;
			private int _guidesWidth;
			private int _guidesHorizontalCenter;
			private int _guidesVerticalCenter;

			public int GuidesHeight { get { return this._guidesHeight; } }
			public int GuidesWidth { get { return this._guidesWidth; } }
			public int GuidesHorizontalCenter { get { return this._guidesHorizontalCenter; } }
			public int GuidesVerticalCenter { get { return this._guidesVerticalCenter; } }

			private Point _titleLocation;
			private Point _bodyLocation;

			public Point TitleLocation { get { return this._titleLocation; } }
			public Point BodyLocation { get { return this._bodyLocation; } }

			/// <summary>
			/// With NodeHeight 100, VerticalSpacing 10 and scale 2: title height 70, body 200 - 70
			/// = 130, guides height 200 + 20 = 220, a bold title font of 16 and a body font of 28.
			/// </summary>
			public void MatchStyles()
			{
				this._scaledTitleHeight = _scale(this.TitleHeight);
				this._scaledBodyHeight = this.Host.FolderHeight - this._scaledTitleHeight;
				this._titleFont = new Font(this.TitleFontFamily, (float)Math.Round(_scaleFont(this.TitleFontSize)), FontStyle.Bold);
				this._normalBodyFont = new Font(this.BodyFontFamily, (float)Math.Round(_scaleFont(this.BodyFontSize)));

				// The guide column is as wide as the scaled plus image.
				this._guidesWidth = _scale(Dranefen.Skin.Skin.Skin_ImagesFolderTreeView_Guides_Plus.Width);
				// GuidesHeight is the vertical step between rows in _preCalculate, so spacing is
				// part of every row.
				this._guidesHeight = this.Host.FolderHeight + _scale(this.Host.VerticalSpacing);

				// Center of the plus image less half the pen, so a 1 px line sits centered: a 17
				// px image at scale 1 gives (17 - 1) * 0.5 = 8. _scaleFont keeps it at 1 or more.
				this._guidesHorizontalCenter = (int)_scaleFont((Dranefen.Skin.Skin.Skin_ImagesFolderTreeView_Guides_Plus.Width - this.GuidesPen.Width) * 0.5f);
				this._guidesVerticalCenter = (int)_scaleFont((Dranefen.Skin.Skin.Skin_ImagesFolderTreeView_Guides_Plus.Height - this.GuidesPen.Width) * 0.5f);

				// Title and body text begin right of the guide column and of the square preview,
				// which is FolderHeight wide.
				this._titleLocation = new Point(this._guidesWidth + this.Host.FolderHeight, _scale(3));
				this._bodyLocation = new Point(this._guidesWidth + this.Host.FolderHeight, _scale(45));

				this._titleFormat.Alignment = StringAlignment.Near;
				this._titleFormat.LineAlignment = StringAlignment.Center;
				this._titleFormat.Trimming = StringTrimming.EllipsisCharacter;
			}

			/// <summary>
			/// Truncates toward zero: 35 at scale 1.5 gives 52.5, stored as 52.
			/// </summary>
			private int _scale(int value)
			{
				return (int)(value * this.ScaleFactor);
			}

			/// <summary>
			/// Clamped to at least 1 because the Font constructor rejects sizes of zero or below,
			/// which a very small scale factor would otherwise produce.
			/// </summary>
			private float _scaleFont(float value)
			{
				var r = value * this.ScaleFactor;
				if(r < 1f)
					return 1f;

				return r;
			}

			/// <summary>
			/// The host reference is dropped as well, so the object must not be used for drawing
			/// afterwards.
			/// </summary>
			public void Dispose()
			{
				this._host = null;
				if(this.GuidesPen != null)
					this.GuidesPen.Dispose();

				if(this.FocusPen != null)
					this.FocusPen.Dispose();

				if(TitleFontFamily != null)
					TitleFontFamily.Dispose();

				if(BodyFontFamily != null)
					BodyFontFamily.Dispose();

				if(this._titleFormat != null)
					this._titleFormat.Dispose();

				if(this._titleFont != null)
					this._titleFont.Dispose();

				if(this._normalBodyFont != null)
					this._normalBodyFont.Dispose();
			}
			#endregion //Scalling stuff
		}

		#endregion //Style Preferences

		#region Cached Folders

		/// <summary>
		/// The cached folders
		/// </summary>
		public sealed class CachedFolders : IXmlSerializable
		{
			/// <summary>
			/// Keyed by the full directory path passed to GetFolderData; every entry shares this
			/// container's search pattern array.
			/// </summary>
			private Dictionary<string, CachedFolderData> _cachedFolders = new Dictionary<string, CachedFolderData>();
			/// <summary>
			/// Null after the parameterless constructor until ReadXml fills it.
			/// </summary>
			private string[] _searchPatterns;

			/// <summary>
			/// Needed by XmlSerializer, which creates the object before calling ReadXml.
			/// </summary>
			public CachedFolders()
			{
			}

			public CachedFolders(string[] searchPatterns)
			{
				this._searchPatterns = searchPatterns;
			}

			/// <summary>
			/// A hit is refreshed, which rescans only if the directory's last write time changed; a
			/// miss builds a new entry that scans right away. Either way the caller gets current
			/// data, and a name is stored at most once.
			/// </summary>
			public CachedFolderData GetFolderData(string name)
			{
				if(this._cachedFolders.ContainsKey(name))
				{
					this._cachedFolders[name]._refresh();
					return this._cachedFolders[name];
				}
				else
				{
					CachedFolderData fd = new CachedFolderData(name, this._searchPatterns);
					this._cachedFolders.Add(name, fd);
					return fd;
				}
			}

			public void RemoveFolderData(string name)
			{
				if(this._cachedFolders.ContainsKey(name))
					this._cachedFolders.Remove(name);
			}

			public void ClearData()
			{
				this._cachedFolders.Clear();
			}

			/// <summary>
			/// Returning null is the accepted answer for IXmlSerializable.
			/// </summary>
			public XmlSchema GetSchema()
			{
				return null;
			}

			/// <summary>
			/// Reads the layout WriteXml writes: SearchPatterns with a Length attribute and that
			/// many child strings, then Data holding one serialized CachedFolderData per entry
			/// until its end tag. The first Read steps from the wrapper element onto its first
			/// child.
			/// </summary>
			public void ReadXml(System.Xml.XmlReader reader)
			{
				reader.Read();
				reader.MoveToContent();
				// A missing or non-numeric attribute throws here; the tree's LoadState catches
				// that and starts an empty cache instead.
				int spsl = Int32.Parse(reader.GetAttribute("Length"));
				this._searchPatterns = new string[spsl];
				// An empty `<SearchPatterns Length="0"/>` has no end tag, so ReadEndElement is
				// called only for the non-empty form.
				bool spse = reader.IsEmptyElement;
				reader.ReadStartElement("SearchPatterns");
				int i;
				for(i = 0; i < spsl; i++)
					this._searchPatterns[i] = reader.ReadElementString();

				if(!spse)
					reader.ReadEndElement();
				reader.ReadStartElement("Data");
				// Each entry is parsed by a serializer for CachedFolderData, which hands over to
				// that class's ReadXml.
				XmlSerializer xrs = new XmlSerializer(typeof(CachedFolderData));
				while(reader.MoveToContent() != System.Xml.XmlNodeType.EndElement)
				{
					var fd = xrs.Deserialize(reader) as CachedFolderData;
					// Patterns are not stored per entry, so each loaded entry gets the container's
					// array back for later rescans.
					fd.__searchPatterns = this._searchPatterns;
					// Two entries with the same name in the file make Add throw.
					this._cachedFolders.Add(fd.__name, fd);
				}

				// Consumes the closing Data tag.
				reader.ReadEndElement();
			}

			public void WriteXml(System.Xml.XmlWriter writer)
			{
				XmlSerializer xrs = new XmlSerializer(typeof(CachedFolderData));
				writer.WriteStartElement("SearchPatterns");
				// A null array is written as Length 0 with no children, which reads back as an
				// empty array.
				writer.WriteAttributeString("Length", this._searchPatterns == null ? "0" : this._searchPatterns.Length.ToString());
				if(this._searchPatterns != null)
					foreach(string i in this._searchPatterns)
						writer.WriteElementString("SearchPattern", i);

				writer.WriteEndElement();
				writer.WriteStartElement("Data");
				// Only the values are written; each entry carries its own Name, from which ReadXml
				// rebuilds the key.
				System.Collections.IDictionaryEnumerator ide = (System.Collections.IDictionaryEnumerator)this._cachedFolders.GetEnumerator();
				ide.Reset();
				while(ide.MoveNext())
					xrs.Serialize(writer, ide.Value);

				writer.WriteEndElement();
			}

			/// <summary>
			/// Saves the cached folders to a file
			/// </summary>
			/// <param name="targetFile"></param>
			public void SaveState(string targetFile)
			{
				// File.Create replaces an existing file. The stream is closed in finally, and any
				// serialization error still reaches the caller.
				XmlSerializer xs = null;
				FileStream fs = null;
				try
				{
					xs = new XmlSerializer(typeof(CachedFolders));
					fs = File.Create(targetFile);
					xs.Serialize(fs, this);
					xs = null;
				}
				finally
				{
					if(fs != null)
					{
						fs.Close();
						fs = null;
					}
				}
			}

			/// <summary>
			/// Loads the cached folders from a file
			/// </summary>
			/// <param name="filename"></param>
			/// <returns></returns>
			public static CachedFolders LoadState(string filename)
			{
				CachedFolders data = null;
				XmlSerializer xs = null;
				FileStream fs = null;
				try
				{
					xs = new XmlSerializer(typeof(CachedFolders));
					// FileMode.Open throws when the file does not exist; the exception goes to the
					// caller.
					fs = File.Open(filename, FileMode.Open);
					// SaveState writes indented XML, and ReadXml steps node by node, so the
					// indentation is skipped.
					using(System.Xml.XmlReader xr = System.Xml.XmlReader.Create(fs, new System.Xml.XmlReaderSettings { IgnoreWhitespace = true }))
						data = xs.Deserialize(xr) as CachedFolders;
					xs = null;
				}
				finally
				{
					if(fs != null)
					{
						fs.Close();
						fs = null;
					}
				}

				return data;
			}
		}

		/// <summary>
		/// Cached Folder Data
		/// </summary>
		public sealed class CachedFolderData : IXmlSerializable
		{
			/// <summary>
			/// Starts at the default DateTime, so the first _refresh of a new entry scans the
			/// directory.
			/// </summary>
			private DateTime _lastWriteTime;

			/// <summary>
			/// Not written to XML; CachedFolders.ReadXml sets it from the container.
			/// </summary>
			internal string[] __searchPatterns;

			/// <summary>
			/// Full directory path; also the dictionary key in CachedFolders.
			/// </summary>
			internal string __name;

			/// <summary>
			/// Number of top-level files matching the patterns; nodes use it to decide whether a
			/// folder is shown.
			/// </summary>
			internal int __filesCount;

			/// <summary>
			/// At most three file paths for the preview image, or null when the folder has no
			/// matching files.
			/// </summary>
			internal string[] __previewFilesPath;

			/// <summary>
			/// For XmlSerializer, which reads the entries of CachedFolders.
			/// </summary>
			public CachedFolderData()
			{
			}

			/// <summary>
			/// Scans the directory during construction, so creating an entry touches the disk.
			/// </summary>
			public CachedFolderData(string name, string[] searchPatterns)
			{
				this.__searchPatterns = searchPatterns;
				this.__name = name;
				this._refresh();
			}

			/// <summary>
			/// Only a change in the directory's own last write time triggers a rescan; otherwise
			/// the stored count and preview paths are kept.
			/// </summary>
			internal void _refresh()
			{
				DirectoryInfo di = new DirectoryInfo(this.__name);
				if(di.LastWriteTime.CompareTo(this._lastWriteTime) != 0)
				{
					this._lastWriteTime = di.LastWriteTime;
					var files = Dranefen.General.Files.ListFilesRaw(this.__name, this.__searchPatterns, System.IO.SearchOption.TopDirectoryOnly);
					this.__filesCount = files.Count;
					if(this.__filesCount > 0)
					{
						// Takes the first three paths of the list: 7 files give 3 preview paths, 2
						// files give 2.
						var mf = Math.Min(3, this.__filesCount);
						this.__previewFilesPath = new string[mf];
						for(int i = 0; i < mf; i++)
							this.__previewFilesPath[i] = files[i];
					}
					else
						this.__previewFilesPath = null;

					files = null;
				}
				di = null;
			}

			public XmlSchema GetSchema()
			{
				return null;
			}

			public void ReadXml(System.Xml.XmlReader reader)
			{
				// Fields come in the order WriteXml writes them: Name, then the file count in an
				// element named Length, then the time.
				this.__name = reader.ReadElementString();
				this.__filesCount = Int32.Parse(reader.ReadElementString());
				// ToBinary and FromBinary keep the DateTimeKind with the ticks, so the reloaded
				// value compares equal to the directory time and no needless rescan follows.
				this._lastWriteTime = DateTime.FromBinary(Int64.Parse(reader.ReadElementString()));
				// After the three element reads the reader stands on the next element, which is
				// PreviewFiles when present.
				if(reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					//reading the preview stuff
					if(reader.Name == "PreviewFiles")
					{
						// With Length 2: an array of 2 is allocated, Read steps inside, and two
						// PreviewFile strings are read. Length 0 yields an empty array rather than
						// null.
						int length = Int32.Parse(reader.GetAttribute("Length"));
						this.__previewFilesPath = new string[length];
						reader.Read();
						if(length > 0)
						{
							for(int i = 0; i < length; i++)
							{
								var n = reader.ReadElementString();
								this.__previewFilesPath[i] = n;
							}

							// Closes PreviewFiles; the empty form for Length 0 has no end tag, and
							// the Read above already stepped past it.
							reader.ReadEndElement();
						}

						// Closes the element enclosing this entry.
						reader.ReadEndElement();
					}
				}
			}

			public void WriteXml(System.Xml.XmlWriter writer)
			{
				writer.WriteElementString("Name", this.__name);
				// Holds the file count, not the number of preview paths.
				writer.WriteElementString("Length", this.__filesCount.ToString());
				writer.WriteElementString("LastWriteTime", this._lastWriteTime.ToBinary().ToString());

				//writing the preview stuff
				writer.WriteStartElement("PreviewFiles");
				// Null previews are written as Length 0 with no children.
				writer.WriteAttributeString("Length", this.__previewFilesPath == null ? "0" : this.__previewFilesPath.Length.ToString());
				if(this.__previewFilesPath != null)
					foreach(string i in this.__previewFilesPath)
						writer.WriteElementString("PreviewFile", i);
				
				writer.WriteEndElement();
			}
		}

		#endregion //Cached Folders

		#region Handling Message Events

		#region Events

		/// <summary>
		/// Passed to ImagesFolderContextMenuShowing before the menu opens; OnMouseUp reads its
		/// Cancel flag to decide whether to show the menu.
		/// </summary>
		public class ImagesFolderContextEventArgs : ContextEventArgs
		{
			private ImagesFolderNode _node;
			
			public ImagesFolderContextEventArgs(ImagesFolderNode node, Point mouseLocation)
				: base(mouseLocation)
			{
				this._node = node;
			}

			public ImagesFolderNode Node { get { return this._node; } }
		}

		#endregion //Events

		#region Fields

		/// <summary>
		/// Backing delegates for the events below; add and remove combine into new multicast
		/// delegates, and each raiser does nothing when the field is null.
		/// </summary>
		private Dranefen.GUI.ImageFoldersTreeView.ImagesFolderContextMenuShowHandler _ImagesFolderContextMenuShowing;
		private Dranefen.GUI.ImageFoldersTreeView.ImagesFolderNodeHandler _ImageFolderNodeMouseDown;
		private Dranefen.GUI.ImageFoldersTreeView.ImagesFolderNodeHandler _ImageFolderNodeMouseUp;
		private Dranefen.GUI.ImageFoldersTreeView.ImagesFolderNodeHandler _ImageFolderNodeMouseMove;
		private Dranefen.GUI.ImageFoldersTreeView.ImagesFolderNodeHandler _ImageFolderNodeMouseClick;
		private Dranefen.GUI.ImageFoldersTreeView.ImagesFolderDoubleClickNodeHandler _ImageFolderNodeMouseDoubleClick;
		private Dranefen.GUI.ImageFoldersTreeView.SelectionDroppedHandler _SelectionDropped;

		#endregion //Fields

		#region Methods

		/// <summary>
		/// Occurs before the ImagesFolderContextMenu is displayed on right click
		/// </summary>
		public event ImagesFolderContextMenuShowHandler ImagesFolderContextMenuShowing
		{
			add { this._ImagesFolderContextMenuShowing = (ImagesFolderContextMenuShowHandler)Delegate.Combine(this._ImagesFolderContextMenuShowing, value); }
			remove { this._ImagesFolderContextMenuShowing = (ImagesFolderContextMenuShowHandler)Delegate.Remove(this._ImagesFolderContextMenuShowing, value); }
		}

		/// <summary>
		/// Raisers pass the sender through unchanged; with no subscribers nothing happens.
		/// </summary>
		private void _onImagesFolderContextMenuShow(object sender, ImagesFolderContextEventArgs e)
		{
			if(this._ImagesFolderContextMenuShowing != null)
				this._ImagesFolderContextMenuShowing(sender, e);
		}

		#region Handling Events

		/// <summary>
		/// Occurs when a mouse button is pressed over a node of the image tree
		/// </summary>
		public event ImagesFolderNodeHandler ImageFolderNodeMouseDown
		{
			add { this._ImageFolderNodeMouseDown = (ImagesFolderNodeHandler)Delegate.Combine(this._ImageFolderNodeMouseDown, value); }
			remove { this._ImageFolderNodeMouseDown = (ImagesFolderNodeHandler)Delegate.Remove(this._ImageFolderNodeMouseDown, value); }
		}

		private void _onImageFolderNodeMouseDown(object sender, ImagesFolderNodeEventArgs e)
		{
			if(this._ImageFolderNodeMouseDown != null)
				this._ImageFolderNodeMouseDown(sender, e);
		}

		/// <summary>
		/// Occurs when a mouse button is released over a node of the image tree
		/// </summary>
		public event ImagesFolderNodeHandler ImageFolderNodeMouseUp
		{
			add { this._ImageFolderNodeMouseUp = (ImagesFolderNodeHandler)Delegate.Combine(this._ImageFolderNodeMouseUp, value); }
			remove { this._ImageFolderNodeMouseUp = (ImagesFolderNodeHandler)Delegate.Remove(this._ImageFolderNodeMouseUp, value); }
		}

		private void _onImageFolderNodeMouseUp(object sender, ImagesFolderNodeEventArgs e)
		{
			if(this._ImageFolderNodeMouseUp != null)
				this._ImageFolderNodeMouseUp(sender, e);
		}

		/// <summary>
		/// Occurs when a node of the image tree is hovered
		/// </summary>
		public event ImagesFolderNodeHandler ImageFolderNodeMouseMove
		{
			add { this._ImageFolderNodeMouseMove = (ImagesFolderNodeHandler)Delegate.Combine(this._ImageFolderNodeMouseMove, value); }
			remove { this._ImageFolderNodeMouseMove = (ImagesFolderNodeHandler)Delegate.Remove(this._ImageFolderNodeMouseMove, value); }
		}

		private void _onImageFolderNodeMouseMove(object sender, ImagesFolderNodeEventArgs e)
		{
			if(this._ImageFolderNodeMouseMove != null)
				this._ImageFolderNodeMouseMove(sender, e);
		}

		/// <summary>
		/// Occurs when a node of the image tree is clicked
		/// </summary>
		public event ImagesFolderNodeHandler ImageFolderNodeMouseClick
		{
			add { this._ImageFolderNodeMouseClick = (ImagesFolderNodeHandler)Delegate.Combine(this._ImageFolderNodeMouseClick, value); }
			remove { this._ImageFolderNodeMouseClick = (ImagesFolderNodeHandler)Delegate.Remove(this._ImageFolderNodeMouseClick, value); }
		}

		private void _onImageFolderNodeMouseClick(object sender, ImagesFolderNodeEventArgs e)
		{
			if(this._ImageFolderNodeMouseClick != null)
				this._ImageFolderNodeMouseClick(sender, e);
		}

		/// <summary>
		/// Occurs when a node of the image tree is double clicked
		/// </summary>
		public event ImagesFolderDoubleClickNodeHandler ImageFolderNodeMouseDoubleClick
		{
			add { this._ImageFolderNodeMouseDoubleClick = (ImagesFolderDoubleClickNodeHandler)Delegate.Combine(this._ImageFolderNodeMouseDoubleClick, value); }
			remove { this._ImageFolderNodeMouseDoubleClick = (ImagesFolderDoubleClickNodeHandler)Delegate.Remove(this._ImageFolderNodeMouseDoubleClick, value); }
		}

		private void _onImageFolderNodeMouseDoubleClick(object sender, ImagesFolderDoubleClickNodeEventArgs e)
		{
			if(this._ImageFolderNodeMouseDoubleClick != null)
				this._ImageFolderNodeMouseDoubleClick(sender, e);
		}

		/// <summary>
		/// Occurs when the user had droped some nodes
		/// </summary>
		public event SelectionDroppedHandler SelectionDropped
		{
			add { this._SelectionDropped = (SelectionDroppedHandler)Delegate.Combine(this._SelectionDropped, value); }
			remove { this._SelectionDropped = (SelectionDroppedHandler)Delegate.Remove(this._SelectionDropped, value); }
		}

		private void _onSelectionDropped(object sender, SelectionDropEventArgs e)
		{
			if(this._SelectionDropped != null)
				this._SelectionDropped(sender, e);
		}
		#endregion //Handling Events

		/// <summary>
		/// Disposes all resources
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Background jobs are aborted before the node tree is disposed, because those jobs
				// read nodes and call back into this control.
				if(this.appThreadFactory != null)
				{
					this.appThreadFactory.Abort(AbortMethods.QueuedThreads | AbortMethods.PrimaryThreads);
					this.appThreadFactory = null;
				}
				Memory.DisposeObject(this._folders);
				this._searchPatterns = null;
				this._hoveredNode = null;
				this._operativeStartNode = null;
				this._operativeEndNode = null;
				Memory.DisposeObject(this._stylePreferences);
				if(this.components != null)
				{
					this.components.Dispose();
				}

				Memory.DisposeObject(this._chilipTimer);
				this._selection = null;
			}

			base.Dispose(disposing);
		}

		#region Image Folders Tree Overdes

		#region Overdes

		#region Hide these properties

		/// <summary>
		/// Shows/Hides the ContextMenuStrip property
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never),
		System.ComponentModel.Browsable(false)]
		public override ContextMenuStrip ContextMenuStrip
		{
			// Always null and ignores assignment, so the base control never owns a menu and
			// right-clicking empty space shows nothing.
			get
			{
				return null;
			}
			set
			{
				//Do nothing! It's hidden, and we don't want a value to be assigned to it.
				//use ImagesFolderContextMenu instead
			}
		}

		/// <summary>
		/// Shows/Hides the ContextMenu property
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never),
		System.ComponentModel.Browsable(false)]
		public override ContextMenu ContextMenu
		{
			// Kept null for the same reason as ContextMenuStrip.
			get
			{
				return null;
			}
			set
			{
				//Do nothing! It's hidden, and we don't want a value to be assigned to it
			}
		}

		#endregion //Hide these properties

		/// <summary>
		/// Scrollbar visibility depends on Width and Height against the content size; row positions
		/// do not depend on size, so no layout pass is needed.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			this._recalculateScroll();
			this._recalculateHorisontalScroll();
			base.OnResize(e);
		}

		/// <summary>
		/// The root draws every visible row recursively; _folders must be non-null here.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			this._folders.Draw(e);
		}

		/// <summary>
		/// Invalidates the control unless a scroll animation is running
		/// </summary>
		public new void Invalidate()
		{
			// During an animation each timer tick repaints through base.Invalidate, so other
			// repaint requests are dropped; the next tick covers them.
			if(!this._chilipTimer.Enabled)
				base.Invalidate();
		}

		/// <summary>
		/// Returning true for every key makes arrows and Tab reach OnKeyDown instead of moving
		/// focus between controls.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			return true;
		}

		#endregion //Overdes

		#region Image Tree controls

		#region Thumnail Preview/Image Loading

		/// <summary>
		/// Loads cached folders
		/// </summary>
		/// <param name="sourceFile">The source file</param>
		public void LoadState(string sourceFile)
		{
			// Any failure, such as a missing or malformed file, leaves an empty cache using the
			// current SearchPatterns. A loaded cache keeps the patterns stored in the file. Node
			// Info setters read this container, so it must exist before folders are added.
			try
			{
				this._cachedFoldersContainer = ImageFoldersTreeView.CachedFolders.LoadState(sourceFile);
			}
			catch
			{
				this._cachedFoldersContainer = new CachedFolders(this.SearchPatterns);
			}
		}

		/// <summary>
		/// Saves the cached folders
		/// </summary>
		/// <param name="targetFile"></param>
		public void SaveState(string targetFile)
		{
			// Nothing is written while no cache exists.
			if(this._cachedFoldersContainer != null)
				this._cachedFoldersContainer.SaveState(targetFile);
		}

		/// <summary>
		/// The cached folders
		/// </summary>
		private CachedFolders _cachedFoldersContainer;

		#endregion //Thumnail Preview/Image Loading

		#region Collapse/Expand images

		/// <summary>
		/// Gets the state of the tree as the list of the expanded nodes
		/// </summary>
		/// <returns></returns>
		public string[] GetCurrentTreeState()
		{
			// Paths come out depth-first in display order and feed SetCurrentTreeState.
			List<string> state = new List<string>();
			this._getCurrentTreeState(this._folders, ref state);
			string[] a = new string[state.Count];
			state.CopyTo(a);
			return a;
		}

		private void _getCurrentTreeState(ImagesFolderNode baseNode, ref List<string> state)
		{
			// Collapsed nodes are not descended, so expanded children under a collapsed parent are
			// not recorded; expanded nodes without children are not recorded either.
			if((baseNode.IsHavingChildren && !baseNode.Collapsed) || baseNode.IsRoot)
			{
				if(!baseNode.IsRoot)
					state.Add(baseNode.Info.FullName);

				foreach(var node in baseNode.SubFolders)
					this._getCurrentTreeState(node, ref state);
			}
		}

		/// <summary>
		/// Restores a state 
		/// </summary>
		/// <param name="state"></param>
		public void SetCurrentTreeState(string[] state)
		{
			// Walks rows in display order with GetNext. Setting Collapsed to false builds the
			// node's subfolders, and GetNext then enters the newly visible children, so nested
			// paths such as C:\a and then C:\a\b are restored in one pass.
			if(state == null || this._folders.SubFolders.Count == 0)
				return;

			List<string> statel = new List<string>();
			// Contains is a linear search, so the walk costs rows times saved paths.
			statel.InsertRange(0, state);
			for(ImagesFolderNode node = this._folders.SubFolders[0]; node != null; node = node.GetNext())
			{
				if(statel.Contains(node.Info.FullName))
					node.Collapsed = false;
			}
		}

		/// <summary>
		/// Collapses all the folders
		/// </summary>
		public void CollapseAll()
		{
			// Layout is suppressed while the flags change and run once at the end.
			this._autoAdjusting = true;
			this._collapseSubFolders(this._folders);
			this._autoAdjusting = false;
			this._performAutoAdjust();
		}

		/// <summary>
		/// Only expanded branches are descended, and children are collapsed before their parent.
		/// Setting Collapsed also builds subfolders that were not built yet, so this can read
		/// directories.
		/// </summary>
		private void _collapseSubFolders(ImagesFolderNode node)
		{
			if(!node.Collapsed || node.IsRoot)
				foreach(var inode in node.SubFolders)
					this._collapseSubFolders(inode);

			if(!node.IsRoot)
				node.Collapsed = true;
		}

		/// <summary>
		/// Expands all the folders
		/// </summary>
		public void ExpandAll()
		{
			// Each Collapsed = false builds that node's subfolders synchronously and the loop then
			// descends into them, so the whole directory tree below every top-level folder is
			// scanned on the calling thread.
			this._autoAdjusting = true;
			this._expandAll(this._folders);
			this._autoAdjusting = false;
			this._performAutoAdjust();
		}

		private void _expandAll(ImagesFolderNode node)
		{
			if(!node.IsRoot)
				node.Collapsed = false;
			foreach(var inode in node.SubFolders)
				this._expandAll(inode);
		}

		#endregion //Collapse/Expand images

		#region Vertical/Horisontal Scroll

		private delegate void _setScrollDelegate(ScrollBar scrollBar, _setScrollStructure d);

		/// <summary>
		/// Groups the scrollbar settings so that one Invoke can apply them; the fields go to
		/// Minimum, Maximum, LargeChange, SmallChange and Visible.
		/// </summary>
		private sealed class _setScrollStructure
		{
			public int min;
			public int max;
			public int bigc;
			public int lilc;
			public bool visible;
		}

		/// <summary>
		/// Whether the vscroll is displayed
		/// </summary>
		[Browsable(false)]
		public bool VScroll { get { return this.VScrollBar.Visible; } }
		/// <summary>
		/// Whether the hscroll is displayed
		/// </summary>
		[Browsable(false)]
		public bool HScroll { get { return this.HScrollBar.Visible; } }

		/// <summary>
		/// Layout can run on a worker thread after a subfolder scan, so the call re-enters itself
		/// on the UI thread. Minimum is set before Maximum, and visibility is set last.
		/// </summary>
		private void _setScroll(ScrollBar scrollBar, _setScrollStructure d)
		{
			if(scrollBar.InvokeRequired)
			{
				_setScrollDelegate del = new _setScrollDelegate(this._setScroll);
				Invoke(del, new object[] { scrollBar, d });
				return;
			}
			
			scrollBar.Minimum = d.min;
			scrollBar.Maximum = d.max;
			scrollBar.LargeChange = d.bigc;
			scrollBar.SmallChange = d.lilc;
			scrollBar.Visible = d.visible;
		}

		/// <summary>
		/// The vertical scrollbar
		/// </summary>
		private VScrollBar VScrollBar;

		/// <summary>
		/// The horisontal scrollbar
		/// </summary>
		private HScrollBar HScrollBar;
	
		/// <summary>
		/// The tween type to use for animations
		/// </summary>
		public Dranefen.General.Tween.TweenType TweenType { get { return this._TweenType; } set { this._TweenType = value; } }
		private Dranefen.General.Tween.TweenType _TweenType;

		/// <summary>
		/// The time for scrolling animations (in milliseconds)
		/// </summary>
		[DefaultValue(1000)]
		public int ScrollTime { get { return this._scrollTime; } set { this._scrollTime = value; } }
		/// <summary>
		/// Animation length in ms; the tick divides elapsed time by it.
		/// </summary>
		private int _scrollTime;

		/// <summary>
		/// The tween force, default is 4
		/// </summary>
		[DefaultValue(4)]
		public int TweenForce { get { return this._tweenForce; } set { this._tweenForce = value; } }
		private int _tweenForce;

		/// <summary>
		/// Whether to use the scroll effect, default is true
		/// </summary>
		[DefaultValue(true)]
		public bool UseScrollEffect { get { return this._useScrollEffect; } set { this._useScrollEffect = value; } }
		private bool _useScrollEffect;

		/// <summary>
		/// Scroll to a meditated node
		/// </summary>
		/// <param name="node"></param>
		public void ScrollToNode(ImagesFolderNode node)
		{
			// Same as the overload with animation enabled.
			this.ScrollToNode(node, true);
		}

		/// <summary>
		/// Scroll to a meditated node, but allows performing without the scroll animation
		/// </summary>
		/// <param name="node">The node</param>
		/// <param name="useScrollEffect">Whether to use scroll animations</param>
		public void ScrollToNode(ImagesFolderNode node, bool useScrollEffect)
		{
			// Nothing happens while the scrollbar is hidden, because then every row already fits.
			// Rows below the current value end up near the bottom edge, other rows at the top.
			if(this.VScrollBar.Visible)
			{
				int pos = node.Location.Y;
				bool goEnd = pos > this.VScrollBar.Value;
				// With the node at Y 900, value 300, Height 400, FolderHeight 100 and spacing 10:
				// 900 > 300, so pos = 900 - 290 = 610.
				if(goEnd)
					pos = pos - (this.Height - this.FolderHeight - this.VerticalSpacing);

				// Clamped into 0 to Maximum - LargeChange - 1: with Maximum 1100 and LargeChange
				// 500 the largest target is 599.
				if(pos > this.VScrollBar.Maximum - this.VScrollBar.LargeChange - 1)
					pos = this.VScrollBar.Maximum - this.VScrollBar.LargeChange - 1;
				else if(pos < 0)
					pos = 0;

				// The new value is read back by _updateScrollTween as the animation target.
				this.VScrollBar.Value = pos;
				this._updateScrollTween(useScrollEffect);
			}
		}

		private void _HScrollBar_GotFocus(object sender, EventArgs e)
		{
			this.Focus();
		}

		/// <summary>
		/// Recalculates the positions of the nodes and the scrollbars
		/// </summary>
		private void _performAutoAdjust()
		{
			// Layout starts from (0, 0); after the pre-order walk p.Y is the bottom of the last
			// visible row. For example 3 collapsed top-level rows with GuidesHeight 110 give 330.
			if(this._autoAdjusting)
				return;

			Point p = new Point();
			this._folders._preCalculate(ref p);
			this._actualHeight = p.Y;
			this._recalculateScroll();
			this._recalculateHorisontalScroll();
		}

		/// <summary>
		/// Recalculate scrollbars needed calculus
		/// </summary>
		private void _recalculateScroll()
		{
			// With content 1000 high, Height 400 and FolderHeight 100: Maximum 600 + 500 = 1100,
			// LargeChange 500, SmallChange 100, so the largest reachable value is 1100 - 500 + 1 =
			// 601.
			_setScrollStructure d = new _setScrollStructure();
			if(this._actualHeight > this.Height)
			{
				d.min = 0;
				d.max = this._actualHeight - this.Height + (this.FolderHeight * 5);
				d.bigc = this.FolderHeight * 5;
				d.lilc = this.FolderHeight;
				d.visible = true;

				// If the content shrank below the view, the offset is pinned to the bottom: offset
				// -700 with Height 400 and content 1000 gives 1100 > 1000, so the offset becomes
				// -600 and any animation stops.
				if(((-1 * this.VerticalOffset) + this.Height) > this._actualHeight)
				{
					this._chilipTimer.Stop();
					this._verticalOffset = -1 * (this._actualHeight - this.Height);
				}

				this._setScroll(this.VScrollBar, d);
			}
			else
			{
				// Content fits: the scrollbar is hidden and the view returns to the top.
				d.visible = false;
				d.min = 0;
				d.max = 0;
				this._chilipTimer.Stop();
				this._verticalOffset = 0;
			}

			this._setScroll(this.VScrollBar, d);
		}

		/// <summary>
		/// Recalculate the horisontal scrollbar
		/// </summary>
		internal void _recalculateHorisontalScroll()
		{
			// The range is the overflow of the widest visible row: a rightmost edge at 700 in a
			// 500 wide control gives Maximum 200.
			_setScrollStructure d = new _setScrollStructure();
			int margin = this.GetRightMaxNodeMargin();
			if(margin > this.Width)
			{
				d.visible = true;
				d.max = margin - this.Width;
				d.bigc = 10;
				d.lilc = 1;
			}
			else
			{
				d.max = 0;
				d.visible = false;
			}

			// Pulls the offset back when the content narrowed, so no empty strip is shown on the
			// right.
			if(this.HorizontallOffset > d.max)
				this.HorizontallOffset = d.max;

			this._setScroll(this.HScrollBar, d);
		}

		#region Tweening

		private void _VScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			this._updateScrollTween();
		}

		private void _updateScrollTween()
		{
			this._updateScrollTween(true);
		}

		/// <summary>
		/// The target is the negated scrollbar value. With animation the current offset becomes the
		/// new start, so a scroll during a running animation continues from where the view is.
		/// </summary>
		private void _updateScrollTween(bool useTween)
		{
			int dist = this.VScrollBar.Value;
			this._endVerticalOffset = -1 * dist;
			if(useTween && this.UseScrollEffect)
			{
				this._startVerticalOffset = this.VerticalOffset;
				this._startTickCount = Environment.TickCount;
				this._chilipTimer.Start();
			}
			else
			{
				// The timer is stopped before Invalidate because this class's Invalidate ignores
				// requests while the timer is enabled.
				this._chilipTimer.Stop();
				this._verticalOffset = this._endVerticalOffset;
				this.Invalidate();
			}
		}

		private void _chilipTimer_Tick(object sender, EventArgs e)
		{
			int TickCount = Environment.TickCount;
			// Progress is elapsed time over _scrollTime, clamped to 1: 250 ms of 1000 gives 0.25.
			float value = (float)(TickCount - this._startTickCount) / (float)this._scrollTime;
			if(value > 1)
				value = 1;

			// If Ease returns e, offset = start + e * (end - start); going from 0 to -600 with e =
			// 0.5 gives -300.
			this._verticalOffset = (int)(Dranefen.General.Tween.Ease(this.TweenType,
				value,
				this.TweenForce) * (this._endVerticalOffset - this._startVerticalOffset) + this._startVerticalOffset);

			// The timer stops only once the computed offset equals the target exactly.
			if(this.VerticalOffset == this._endVerticalOffset)
				this._chilipTimer.Stop();

			// Must bypass this class's Invalidate, which ignores requests while the timer runs.
			base.Invalidate();
		}

		#endregion //Tweening

		#endregion //Vertical/Horisontal scroll
		#endregion //Image Tree controls

		#region Search

		private void _searchTextBox_TextChanged(object sender, EventArgs e)
		{
			// Empty text or an empty tree clears the selection and resets the bar.
			if(this._folders.SubFolders.Count == 0 || string.IsNullOrEmpty(this._searchTextBox.Text))
			{
				this.SelectionEditor.Clear();
				this._searchTextBox.BackColor = Color.White;
				this._searchPreviousButton.Enabled = false;
				this._searchNextButton.Enabled = false;
				this.Invalidate();
				return;
			}

			// Searches forward in display order from the first top-level row, wrapping at the end;
			// a hit is selected and scrolled into view.
			ImagesFolderNode node = this._folders.SubFolders[0].Search(this._searchTextBox.Text, true);
			if(node != null)
			{
				this._searchPreviousButton.Enabled = true;
				this._searchNextButton.Enabled = true;
				this._searchTextBox.BackColor = Color.White;
				this._focusSearchResult(node);
				return;
			}

			// No match: the box turns red and the step buttons are disabled, while the current
			// selection stays.
			this._searchNextButton.Enabled = this._searchPreviousButton.Enabled = false;
			this._searchTextBox.BackColor = Color.FromArgb(255, 100, 100);
		}

		private void _searchTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape hides the bar and returns focus to the tree for arrow navigation.
			if(e.KeyCode == Keys.Escape)
			{
				this._searchPanel.Visible = false;
				this.Focus();
			}
		}

		private void _searchPreviousButton_MouseDown(object sender, MouseEventArgs e)
		{
			if(this._folders.SubFolders.Count == 0)
				return;

			// Starts from the last search or click hit, so repeated presses step through the
			// matches.
			ImagesFolderNode node = this._operativeStartNode;
			// A hidden start, under a collapsed parent or the root itself, falls back to the first
			// top-level row.
			if(node.Parent == null || node.Parent.Collapsed)
				node = this._folders.SubFolders[0];

			this._focusSearchResult(node.Search(this._searchTextBox.Text, false));
		}

		private void _searchNextButton_MouseDown(object sender, MouseEventArgs e)
		{
			if(this._folders.SubFolders.Count == 0)
				return;

			ImagesFolderNode node = this._operativeStartNode;
			if(node.Parent == null || node.Parent.Collapsed)
				node = this._folders.SubFolders[0];

			this._focusSearchResult(node.Search(this._searchTextBox.Text, true));
		}

		private void _searchControl_GotFocus(object sender, EventArgs e)
		{
			this._searchTextBox.Focus();
		}

		/// <summary>
		/// A null result leaves everything unchanged. Otherwise the hit becomes the sole selection
		/// and the new start node, and the keyboard cursor is cleared so arrows continue from it.
		/// </summary>
		private void _focusSearchResult(ImagesFolderNode node)
		{
			if(node == null)
				return;

			this.SelectionEditor.Clear();
			node.Select();
			this._operativeStartNode = node;
			this._operativeEndNode = null;
			if(!node.IsCompletelyVisible)
				this.ScrollToNode(node);
		}

		#endregion //Search

		#region Mouse Abstract Events
		#region Composing

		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.Focus();
			this._operativeEndNode = null;
			// Converts to tree coordinates: a press at Y 50 with offset -300 hits tree Y 350.
			Point p = new Point(e.X, e.Y - this.VerticalOffset);
			this._lastMouseDownLocation = p;
			this._lastMouseDownLocationReal = e.Location;
			ImagesFolderNode node = this._folders.Search(p);
			if(node != null)
			{
				// The call also expands or collapses the node when the press is on its handle;
				// such presses change nothing else.
				this._lastMouseDownIsInQuickZone = !node._isInQuickZone(e);
				// Armed even on a handle press; OnMouseMove also requires a non-empty selection
				// before dragging.
				this._rangeDragging = true;
				if(this._lastMouseDownIsInQuickZone)
				{
					// Pressing an already selected node changes nothing in Single mode, so a
					// multi-selection can still be dragged; the release then narrows it.
					if(!this.Selection.Contains(node))
						switch(this.SelectionType)
						{
							// Plain click: the node replaces the selection.
							case SelectionTypes.Single:
								this.SelectionEditor.Clear();
								node.Select();
								this._operativeStartNode = node;
								break;
							// Ctrl: the node is added.
							case SelectionTypes.Multiple:
								node.Select();
								this._operativeStartNode = node;
								break;
							// Shift (Range) replaces the selection with the rows from the start
							// node to this node; Ctrl+Shift adds them instead. The start node
							// stays, so further Shift clicks extend from the same row.
							case SelectionTypes.Range:
							case SelectionTypes.MultipleRange:
								if(this._folders.SubFolders.Count > 0)
								{
									if(this._operativeStartNode == null)
										this._operativeStartNode = this._folders.SubFolders[0];
									if(this._operativeStartNode != node)
									{
										if(this.SelectionType == SelectionTypes.Range)
											this.SelectionEditor.Clear();

										this._selectFromTo(this._operativeStartNode, node);
									}
								}
								break;
						}
					else
						if(this.SelectionType == SelectionTypes.Multiple)
					{
						// Ctrl on an already selected node removes it from the selection.
						if(node.IsSelected)
							node.Deselect();
						else
						{
							node.Select();
							this._operativeStartNode = node;
						}
					}
				}

				// Raised for every press over a row, handle presses included.
				this._onImageFolderNodeMouseDown(this, new ImagesFolderNodeEventArgs(node, e));
			}

			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			Point p = new Point(e.X, e.Y + (-1 * this.VerticalOffset));
			ImagesFolderNode node = this._folders.Search(p);
			if(node != null)
			{
				if(this._lastMouseDownIsInQuickZone)
				{
					// A plain left release over a selected row reduces the selection to that row,
					// finishing the press that was kept for a possible drag.
					if(this.Selection.Contains(node) && e.Button == MouseButtons.Left && this.SelectionType == SelectionTypes.Single)
					{
						this.SelectionEditor.Clear();
						node.Select();
						this._operativeStartNode = node;
					}

					// The showing event may cancel; without ImagesFolderContextMenu nothing is
					// shown. The menu opens at the cursor in screen coordinates.
					if(e.Button == MouseButtons.Right)
					{
						var ctxci = new ImagesFolderContextEventArgs(node, e.Location);
						this._onImagesFolderContextMenuShow(this, ctxci);
						if(this.ImagesFolderContextMenu != null)
							if(!ctxci.Cancel)
								this.ImagesFolderContextMenu.Show(this.PointToScreen(e.Location));
					}
				}

				this._onImageFolderNodeMouseUp(this, new ImagesFolderNodeEventArgs(node, e));
			}

			// Reset even when the release is not over a row, so the next press starts clean.
			this._rangeDragging = false;
			this._lastMouseDownIsInQuickZone = true;

			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point tp = new Point(e.X, e.Y + (-1 * this.VerticalOffset));

			// A drag starts once the cursor moves _dragSize or more on either axis from the press
			// while a button is held, and it runs DoDragDrop, which returns when the drop ends.
			if(e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
				if(this._rangeDragging && this._selection.Count > 0)
				{
					var diagonal = e.Location;
					if(Math.Abs(diagonal.X - this._lastMouseDownLocationReal.X) >= this._dragSize.Width || Math.Abs(e.Location.Y - this._lastMouseDownLocationReal.Y) >= this._dragSize.Height)
					{
						this._rangeDragging = false;
						ImagesFolderNode node = this._folders.Search(this._lastMouseDownLocation);
						SelectionDropEventArgs selargs = new SelectionDropEventArgs(this._selection, e);
						// Only a target accepting Link counts. Then SelectionDropped is raised and
						// the selection is cleared, which also empties the list handed to the
						// handlers.
						if(this.DoDragDrop(selargs, DragDropEffects.Link) == DragDropEffects.Link)
						{
							this._onSelectionDropped(this, selargs);
							this.SelectionEditor.Clear();
							this.Invalidate();
						}
					}
				}

			// Cursor and hover change only when the row under the mouse changes; the MouseMove
			// event is raised only on such a change.
			ImagesFolderNode tnode = this._folders.Search(tp);
			if(tnode != null)
			{
				this.Cursor = CustomCursors.Hand;

				if(this.HoverNode != tnode)
				{
					this._hoveredNode = tnode;
					this.Invalidate();
					this._onImageFolderNodeMouseMove(this, new ImagesFolderNodeEventArgs(tnode, e));
				}
				// Runs on every move to track whether the expand handle is hovered.
				tnode._performMouseMove(e);
			}
			else
				if(this.HoverNode != null)
				{
					// Leaving all rows restores the default cursor.
					this.Cursor = CustomCursors.Default;
					this._hoveredNode = null;
					this.Invalidate();
				}

			base.OnMouseMove(e);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			Point p = new Point(e.X, e.Y - this.VerticalOffset);
			ImagesFolderNode node = null;

			node = this._folders.Search(p);
			if(node != null)
				this._onImageFolderNodeMouseClick(this, new ImagesFolderNodeEventArgs(node, e));

			// Repaints on every click, whether or not a row was hit.
			this.Invalidate();
			base.OnMouseClick(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			Point p = new Point(e.X, e.Y + (-1 * this.VerticalOffset));
			ImagesFolderNode n = this._folders.Search(p);
			if(n != null)
			{
				var ndcea = new ImagesFolderDoubleClickNodeEventArgs(n, e);
				this._onImageFolderNodeMouseDoubleClick(this, ndcea);
				// A handler that sets CancelCollapse keeps the node as it is; otherwise a left
				// double click toggles it.
				if(!ndcea.CancelCollapse)
					n._performDoubleClick(e);
			}

			base.OnMouseDoubleClick(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			this._hoveredNode = null;
			this.Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			int fh = this.FolderHeight;
			// Each wheel event moves five rows whatever the delta size; turning down (negative
			// delta) increases the scrollbar value. With FolderHeight 100 that is 500 px.
			int seq = (e.Delta < 0 ? 1 : -1) * fh * 5;
			this._adjustScrollByDistance(seq);
			base.OnMouseWheel(e);
		}

		#region Adjusting

		private void _adjustScrollByDistance(int distance)
		{
			this._adjustScrollByDistance(distance, true);
		}

		private void _adjustScrollByDistance(int distance, bool useScrollEffect)
		{
			int v = distance;
			// Upward moves stop at Minimum, because setting Value outside the range throws.
			if(v < 0)
			{
				if((this.VScrollBar.Value + distance) > this.VScrollBar.Minimum)
					this.VScrollBar.Value = this.VScrollBar.Value + distance;
				else
					this.VScrollBar.Value = this.VScrollBar.Minimum;

				this._updateScrollTween(useScrollEffect);
			}
			else
			{
				// Downward moves stop at Maximum - LargeChange + 1, the largest value the
				// scrollbar itself reaches: 601 for Maximum 1100 and LargeChange 500. Maximum 0
				// means no scrolling, so the value is left as it is.
				if(this.VScrollBar.Value + distance < this.VScrollBar.Maximum - this.VScrollBar.LargeChange + 1)
					this.VScrollBar.Value = this.VScrollBar.Value + distance;
				else
					if(this.VScrollBar.Maximum != 0)
					this.VScrollBar.Value = this.VScrollBar.Maximum - this.VScrollBar.LargeChange + 1;

				this._updateScrollTween(useScrollEffect);
			}
		}

		#endregion //Adjusting
		#endregion //Composing

		#region Keyboard

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// After a click or search the cursor restarts at the start node, which also becomes
			// the range anchor. With nothing ever clicked both stay null and only Ctrl shortcuts
			// act.
			if(this._operativeEndNode == null)
			{
				this._operativeAnchorNode = this._operativeStartNode;
				this._operativeEndNode = this._operativeStartNode;
			}

			if(this._operativeEndNode != null)
			{
				ImagesFolderNode node;
				switch(this.SelectionType)
				{
					// Up and Down move the single selection to the neighbouring visible row in
					// display order and scroll it into view.
					case SelectionTypes.Single:
						switch(e.KeyCode)
						{
							case Keys.Down:
								node = this._operativeEndNode.GetNext();
								if(node != null)
								{
									this.SelectionEditor.Clear();
									node.Select();
									this._operativeEndNode = node;
									if(!node.IsCompletelyVisible)
										this.ScrollToNode(node);
								}
								break;
							case Keys.Up:
								node = this._operativeEndNode.GetPrevious();
								if(node != null)
								{
									this.SelectionEditor.Clear();
									node.Select();
									this._operativeEndNode = node;
									if(!node.IsCompletelyVisible)
										this.ScrollToNode(node);
								}
								break;
						}

						// The anchor follows the cursor, so a later Shift range starts from here.
						this._operativeAnchorNode = this._operativeEndNode;
						break;
					// With Ctrl held the arrows move only the cursor, and Space toggles the row
					// under it.
					case SelectionTypes.Multiple:
						switch(e.KeyCode)
						{
							case Keys.Down:
								node = this._operativeEndNode.GetNext();
								if(node != null)
								{
									this._operativeEndNode = node;
									if(!node.IsCompletelyVisible)
										this.ScrollToNode(node);
								}
								break;
							case Keys.Up:
								node = this._operativeEndNode.GetPrevious();
								if(node != null)
								{
									this._operativeEndNode = node;
									if(!node.IsCompletelyVisible)
										this.ScrollToNode(node);
								}
								break;
							case Keys.Space:
								if(this._operativeEndNode.IsSelected)
									this._operativeEndNode.Deselect();
								else
									this._operativeEndNode.Select();
								break;
						}

						// The focus rectangle may have moved without any selection change, so a
						// repaint is needed.
						this.Invalidate();
						this._operativeAnchorNode = this._operativeEndNode;
						break;
					// Each Shift+arrow rebuilds the selection from anchor to cursor: anchor on row
					// 3 and two presses of Shift+Down select rows 3 to 5.
					case SelectionTypes.Range:
						if(this._operativeAnchorNode == null && this._folders.SubFolders.Count > 0)
							this._operativeAnchorNode = this._folders.SubFolders[0];

						switch(e.KeyCode)
						{
							case Keys.Down:
								this.SelectionEditor.Clear();
								node = this._operativeEndNode.GetNext();
								if(node != null)
								{
									this._operativeEndNode = node;
									if(!node.IsCompletelyVisible)
										this.ScrollToNode(node);
								}

								this._selectFromTo(this._operativeAnchorNode, this._operativeEndNode);
								break;
							case Keys.Up:
								this.SelectionEditor.Clear();
								node = this._operativeEndNode.GetPrevious();
								if(node != null)
								{
									this._operativeEndNode = node;
									if(!node.IsCompletelyVisible)
										this.ScrollToNode(node);
								}

								this._selectFromTo(this._operativeAnchorNode, this._operativeEndNode);
								break;
						}
						break;
				}

				// Right expands and Left collapses the cursor row in every selection mode.
				switch(e.KeyCode)
				{
					case Keys.Right:
						this._operativeEndNode.Collapsed = false;
						break;
					case Keys.Left:
						this._operativeEndNode.Collapsed = true;
						break;
				}
			}

			// Only Ctrl alone counts, not Ctrl with Shift. A selects everything, D clears, F opens
			// the search bar.
			if(e.Modifiers == Keys.Control)
			{
				switch(e.KeyCode)
				{
					case Keys.A:
						this.SelectAll();
						break;
					case Keys.D:
						this.DeselectAll();
						break;
					case Keys.F:
						this._searchPanel.Visible = true;
						this._searchTextBox.Focus();
						break;
				}
			}

			base.OnKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// A printable character (code at least space) without Ctrl opens the bar and starts
			// the search with it; setting Text raises TextChanged, which searches right away.
			if(Control.ModifierKeys != Keys.Control && e.KeyChar >= ' ')
			{
				this._searchPanel.Visible = true;
				this._searchTextBox.Focus();
				this._searchTextBox.Text = Convert.ToChar(e.KeyChar).ToString();
				this._searchTextBox.SelectionStart = 1;
			}
		}

		#endregion //Keyboard
		#endregion

		#region Selection

		/// <summary>
		/// Gets the list of all selected nodes
		/// </summary>
		[Browsable(false)]
		public ImagesFolderNodeSelectionList Selection { get { return this._selection; } }

		/// <summary>
		/// Callers read it through Selection; changes go through SelectionEditor, whose interface
		/// is private and explicitly implemented, so outside code cannot add or remove entries.
		/// </summary>
		private Dranefen.GUI.ImageFoldersTreeView.ImagesFolderNodeSelectionList _selection;

		private IImagesFolderNodeSelectionList SelectionEditor { get { return this._selection; } }

		/// <summary>
		/// Gets or sets a value indicating whether selection is disabled or enabled
		/// </summary>
		[DefaultValue(true)]
		public bool SelectionEnabled { get { return this._selectionEnabled; } set { this._selectionEnabled = value; } }
		private bool _selectionEnabled;

		/// <summary>
		/// Gets the current SelectionType
		/// </summary>
		[Browsable(false)]
		public SelectionTypes SelectionType
		{
			get
			{
				// Read from the live modifier keys at each call, not from event data. Ctrl+Shift
				// gives MultipleRange.
				if(this.SelectionEnabled)
				{
					// With selection disabled the result is None, which no handler case matches,
					// so clicks and arrows leave the selection unchanged.
					if(Control.ModifierKeys == (Keys.Shift | Keys.Control))
						return SelectionTypes.MultipleRange;

					if(Control.ModifierKeys == Keys.Control)
						return SelectionTypes.Multiple;
					else
						if(Control.ModifierKeys == Keys.Shift)
						return SelectionTypes.Range;
					else
						return SelectionTypes.Single;
				}
				else
					return SelectionTypes.None;
			}
		}

		private void _selectFromTo(ImagesFolderNode start, ImagesFolderNode stop)
		{
			// Ordered by Y so the walk always goes down with GetNext: start on row 5 and stop on
			// row 2 are swapped, then rows 2 to 5 are selected.
			Point sp = start.Location;
			if(sp.Y > stop.Location.Y)
			{
				//reversing start and stop
				ImagesFolderNode tnode = stop;
				stop = start;
				start = tnode;
			}

			// Adds to the current selection; callers clear first where needed. If stop is not
			// reached the walk ends at the last row.
			ImagesFolderNode fromStart = start;
			while(fromStart != stop && fromStart != null)
			{
				fromStart.Select();
				fromStart = fromStart.GetNext();

			}

			// Selected on its own because the loop stops before it.
			stop.Select();
		}

		[DefaultValue(typeof(Color), "Gray")]
		public Color BaseColor
		{
			get
			{
				// Inherit uses the skinned form's base color when one is set, and Custom uses the
				// value set here; every other case, including no skinned form, falls back to gray.
				switch(this.BaseColorType)
				{
					case SkinType.Inherit:
						if(this.FindForm() is SkinnedForm)
						{
							var s = this.FindForm() as SkinnedForm;
							if(s.SkinDesign.BasicBaseColor != Color.Empty)
								return s.SkinDesign.BasicBaseColor;
					}
						break;
					case SkinType.Custom:
						return this._BaseColor;
			}

				return this._SkinBaseColor;
			}
			// Stores the custom color, which shows only when BaseColorType is Custom.
			set
			{
				this._BaseColor = value;
				this.Invalidate();
			}
		}

		private Color _SkinBaseColor = Color.Gray;
		private Color _BaseColor;

		/// <summary>
		/// Gets or sets a value indicating if the image tree base color is skin defined or custom
		/// </summary>
		[DefaultValue(SkinType.Skin)]
		public SkinType BaseColorType
		{
			get { return this._baseColorType; }
			set
			{
				this._baseColorType = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Selects all the nodes in this image tree
		/// </summary>
		public void SelectAll()
		{
			// Adds the invisible root and, recursively, every built node, including ones inside
			// collapsed branches.
			if(this._folders != null)
				this._folders.Select(true);
		}

		/// <summary>
		/// Deselects all the nodes in this image tree
		/// </summary>
		public void DeselectAll()
		{
			if(this._folders != null)
				this._folders.Deselect(true);
		}

		#endregion //Selection

		#region Folders Management

		/// <summary>
		/// Gets or sets the collection of search patterns to use. Each pattern indicates how to match file names in the path. For example, "*.exe" returns all executable files or "MyPhoto.*" returns files with any extension named MyPhoto
		/// </summary>
		public string[] SearchPatterns { get { return this._searchPatterns; } set { this._searchPatterns = value; } }
		/// <summary>
		/// Handed to a new cache when LoadState fails.
		/// </summary>
		private string[] _searchPatterns;

		/// <summary>
		/// The amount of suspended time while loading subfolders, usefull to provide a feeling of fluidity (in ms)
		/// </summary>
		[DefaultValue(1000)]
		public int LoadingSubfoldersSuspendTime
		{
			get { return this._loadSubfoldersSuspendTime; }
			set { this._loadSubfoldersSuspendTime = value; }
		}

		/// <summary>
		/// Delay in ms between a row first being painted and the start of its subfolder scan.
		/// </summary>
		private int _loadSubfoldersSuspendTime = 1000;

		/// <summary>
		/// Whether to show all folders or just the ones that contains valid images
		/// </summary>
		[DefaultValue(false)]
		public bool ShowAllFolders
		{
			get { return this._showAllFolders; }
			set { this._showAllFolders = value; }
		}

		private bool _showAllFolders;

		/// <summary>
		/// Rebuilds the tree with the current styles and preferences, without keeping the tree state
		/// </summary>
		public void RebuildTree()
		{
			this.RebuildTree(false);
		}

		/// <summary>
		/// Rebuilds the tree with the current styles and preferences
		/// </summary>
		/// <param name="saveState">Whether to restore the expanded nodes after rebuilding</param>
		public void RebuildTree(bool saveState)
		{
			string[] state = null;
			// Rebuilds from the top-level paths only: scanned subfolders are discarded and read
			// again lazily, while cached folder data is reused.
			if(saveState)
				state = this.GetCurrentTreeState();

			List<string> paths = new List<string>();
			foreach(var node in this._folders.SubFolders)
				paths.Add(node.Info.FullName);

			// The old tree is disposed before the new root is created.
			this._folders.Dispose();
			this._folders = new ImagesFolderNode(this);
			foreach(string path in paths)
				this.AddFolder(path);

			if(saveState)
				this.SetCurrentTreeState(state);

			state = null;
		}

		/// <summary>
		/// Adds a meditated folder to the list
		/// </summary>
		/// <param name="path"></param>
		public void AddFolder(string path)
		{
			this._addFolder(null, path);
		}

		/// <summary>
		/// Removes a specific folder from the list
		/// </summary>
		/// <param name="node"></param>
		public void RemoveFolder(ImagesFolderNode node)
		{
			// The node must not be the root, whose Parent is null.
			node.Parent.SubFolders.Remove(node);
			this._performAutoAdjust();
		}

		private void _addFolder(ImagesFolderNode parentNode, string name)
		{
			ImagesFolderNode node = null;

			// A top-level node is added to the root by its constructor before Info is set.
			if(parentNode == null)
				node = new ImagesFolderNode(this, this._folders);
			else
				node = new ImagesFolderNode(this, parentNode);

			// Setting Info fetches or scans the folder's data through the cache and measures the
			// row width.
			node.Info = new DirectoryInfo(name);
			this._performAutoAdjust();
		}

		/// <summary>
		/// Clears all the root nodes and their subnodes
		/// </summary>
		public void Clear()
		{
			// Background jobs are aborted before the rows are dropped; appThreadFactory must be
			// set.
			this.appThreadFactory.Abort(AbortMethods.QueuedThreads | AbortMethods.PrimaryThreads);
			this._folders.SubFolders.Clear();
			this._performAutoAdjust();
			this.Invalidate();
		}

		/// <summary>
		/// Whether a path is in list
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public bool IsPathInList(string path)
		{
			// True only when the path itself is a node: either a top-level folder or a scanned
			// descendant of one.
			ImagesFolderNode node = this._folders.Search(path, new DirectoryInfo(path).Root.FullName, true);
			if(node != null)
				return true;

			return false;
		}

		/// <summary>
		/// Gets all roots in the control
		/// </summary>
		/// <returns></returns>
		public List<ImagesFolderNode> GetRoots()
		{
			// The root's own list, so changes made through it alter the tree without a layout
			// pass.
			return this._folders.SubFolders;
		}

		#endregion //Folders Management

		/// <summary>
		/// Returns the maximum right margin in pixels of a node base
		/// </summary>
		public int GetRightMaxNodeMargin()
		{
			return this.__getNodeMargin(this._folders, 0);
		}

		/// <summary>
		/// Keeps the largest Location.X + Width over the rows that are laid out: a row at X 40 that
		/// is 300 wide gives 340. Collapsed branches are skipped.
		/// </summary>
		private int __getNodeMargin(ImagesFolderNode node, int margin)
		{
			Point loc = node.Location;
			if(loc.X + node.Width > margin)
				margin = node.Location.X + node.Width;

			if(!node.Collapsed || node.IsRoot)
				foreach(ImagesFolderNode subnode in node.SubFolders)
					margin = this.__getNodeMargin(subnode, margin);

			return margin;
		}

		/// <summary>
		/// Gets or sets a value indicating the amount of the horizontal offset require from the left
		/// </summary>
		public int HorizontallOffset
		{
			get
			{
				return this._horisontalOffset;
			}
			// Not clamped here; _recalculateHorisontalScroll pulls it back into range.
			set
			{
				this._horisontalOffset = value;
				this.Invalidate();
			}
		}

		private int _horisontalOffset;

		#endregion //Image Folders Tree Overdes

		#endregion //Methods

		#endregion //Handling Message Events
	}
}
