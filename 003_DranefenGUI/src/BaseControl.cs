using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Dranefen.General;
using Dranefen.General.Windows;

namespace Dranefen.GUI
{
	/// <summary>
	/// Base of the skinned controls. The look comes from a skin definition, an XML text named by
	/// SkinPath: a string resource of the Dranefen.Skin assembly ("Skin_Data_Panel"), a file, or a
	/// path whose name maps to such a resource ("CheckBox\Default.xml" reads Skin_Data_CheckBox,
	/// "TabButton_Normal.png" reads Skin_Data_TabButton_Normal). A path that resolves to nothing
	/// falls back to the control's DefaultSkinPath.
	///
	/// A definition looks like this (every part is optional):
	/// <code>
	/// &lt;Skin&gt;
	///   &lt;Bitmap&gt;Skin_Graphics_Button&lt;/Bitmap&gt;       the picture image rectangles are cut from
	///   &lt;WrapMode&gt;Tile&lt;/WrapMode&gt;                  how edges and centre fill their area
	///   &lt;Base&gt; nine images &lt;/Base&gt;                  layer painted in the base colour
	///   &lt;Normal&gt; &lt;Hover&gt; &lt;Active&gt; &lt;Disabled&gt;     nine images per state: TopLeft, Top, TopRight,
	///                                            Left, Center, Right, BottomLeft, Bottom, BottomRight
	///   &lt;Text Color="0x000000" DisabledColor="0x808080" Shadow="True" ShadowColor="0xffffff"
	///         ShadowOffset="1,1" Align="MiddleCenter"/&gt;
	///   &lt;Type&gt; data read by the control type (ReadTypeData) &lt;/Type&gt;
	/// &lt;/Skin&gt;
	/// </code>
	/// An image is given as Color="colour" Size="w,h" (a solid image), as Image="resource name",
	/// or as the text "x,y,w,h" (a rectangle of the Bitmap).
	///
	/// The frame (the edge and corner images) of a panel lies in the window's non-client area on
	/// Windows; elsewhere it is painted inside the control and the children are laid out inside it.
	/// </summary>
	[ToolboxItem(false)]
	public class BaseControl : UserControl
	{
		#region Nested types

		/// <summary>
		/// One skinned image in three layers: Base is painted in the base colour, Normal and Disabled
		/// go over it by state.
		/// </summary>
		public sealed class SolidImageStructure : IDisposable
		{
			public Bitmap Base;
			public Bitmap Normal;
			public Bitmap Disabled;

			public void Dispose()
			{
				Memory.DisposeObject(Base);
				Memory.DisposeObject(Normal);
				Memory.DisposeObject(Disabled);
				Base = null;
				Normal = null;
				Disabled = null;
			}
		}

		/// <summary>
		/// The images of the loaded skin.
		/// </summary>
		public sealed class SkinStructure : IDisposable
		{
			public ImagesStructure Normal = new ImagesStructure();
			public ImagesStructure Disabled = new ImagesStructure();
			public ImagesStructure Hover = new ImagesStructure();
			public ImagesStructure Active = new ImagesStructure();
			public ImagesStructure Base = new ImagesStructure();
			public Bitmap SkinBitmap;
			public bool HoverAvailable;
			public bool ActiveAvailable;
			public bool DisabledAvailable;
			public bool BaseAvailable;
			public TextureWrapMode WrapMode = TextureWrapMode.Tile;

			public void Dispose()
			{
				Normal.Dispose();
				Disabled.Dispose();
				Hover.Dispose();
				Active.Dispose();
				Base.Dispose();
				Memory.DisposeObject(SkinBitmap);
				SkinBitmap = null;
			}
		}

		protected enum NCHitTest
		{
			HTNOWHERE = 0,
			HTCLIENT = 1,
			HTHSCROLL = 6,
			HTVSCROLL = 7
		}

		#endregion

		#region Fields

		private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

		private string skinPath;
		private string loadedSkinPath;
		private SkinType skinType = SkinType.Inherit;
		private SkinType baseColorType = SkinType.Inherit;
		private Color baseColor = Color.Empty;
		private Color currentlyLoadedBaseColor = Color.Empty;
		private bool initialSkinLoaded;
		private SkinStructure structure = new SkinStructure();

		private bool showText = true;
		private ContentAlignment textAlign = ContentAlignment.MiddleLeft;
		private StringFormat textFormat = new StringFormat();
		private TextFormatFlags textFormatFlags;
		private Color skinTextColor = Color.Empty;
		private Color skinDisabledTextColor = Color.Empty;

		private ExpandedBoolean shadowEnabled = ExpandedBoolean.Default;
		private bool skinShadowEnabled;
		private Point shadowOffset = Point.Empty;
		private Color shadowColor = Color.Empty;
		private Point skinShadowOffset = new Point(1, 1);
		private Color skinShadowColor = Color.FromArgb(80, Color.Black);

		private bool pushed;
		private ExpandedBoolean effectsEnabled = ExpandedBoolean.Default;
		private FadeTime fadeTime = new FadeTime(150, 300);
		private float hoverLevel;
		private float activeLevel;
		private bool mouseInside;
		private bool supportsAutoSize;

		/// <summary>
		/// The state the control is shown in.
		/// </summary>
		protected ControlStates currentState = ControlStates.Normal;

		/// <summary>
		/// Drives the fade effects between the states.
		/// </summary>
		protected Timer EffectTimer = new Timer();

		#endregion

		#region Constructor

		public BaseControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
			ApplyTextAlign(textAlign, textFormat);
			SetTextFormatFlags();
			EffectTimer.Tick += new EventHandler(EffectTimerTick);
			SetEffectFPS(25);
			LoadSkin();
		}

		#endregion

		#region Skin path and type

		/// <summary>
		/// The skin to use when SkinType is Custom; otherwise DefaultSkinPath is used.
		/// </summary>
		public virtual string SkinPath
		{
			get
			{
				if (SkinType == SkinType.Custom && !string.IsNullOrEmpty(skinPath))
					return skinPath;
				return DefaultSkinPath;
			}
			set
			{
				skinPath = value;
				if (SkinPath != loadedSkinPath)
					UpdateSkin();
			}
		}

		/// <summary>
		/// The skin of the control type, possibly taken from the skinned form (SkinType Inherit).
		/// </summary>
		protected virtual string DefaultSkinPath
		{
			get { return null; }
		}

		[DefaultValue(SkinType.Inherit)]
		public virtual SkinType SkinType
		{
			get { return skinType; }
			set
			{
				skinType = value;
				if (SkinPath != loadedSkinPath)
					UpdateSkin();
			}
		}

		[DefaultValue(SkinType.Inherit)]
		public SkinType BaseColorType
		{
			get { return baseColorType; }
			set
			{
				baseColorType = value;
				ApplyBaseColor();
				Invalidate();
			}
		}

		/// <summary>
		/// The colour of the skin's base layer: the assigned colour when BaseColorType is Custom,
		/// otherwise DefaultBaseColor.
		/// </summary>
		public virtual Color BaseColor
		{
			get
			{
				if (BaseColorType == SkinType.Custom && baseColor != Color.Empty)
					return baseColor;
				return DefaultBaseColor;
			}
			set
			{
				baseColor = value;
				ApplyBaseColor();
				Invalidate();
			}
		}

		/// <summary>
		/// The base colour of the control type: the assigned colour, or gray when none is set.
		/// </summary>
		protected virtual Color DefaultBaseColor
		{
			get { return baseColor != Color.Empty ? baseColor : Color.FromArgb(20, 20, 20); }
		}

		/// <summary>
		/// The colour the base layers were last painted in.
		/// </summary>
		protected Color CurrentlyLoadedBaseColor
		{
			get { return currentlyLoadedBaseColor; }
		}

		/// <summary>
		/// Whether the skin has a base layer painted in the base colour.
		/// </summary>
		[Browsable(false)]
		public bool UseBaseColor
		{
			get { return structure.BaseAvailable; }
		}

		/// <summary>
		/// Whether a skin definition has been read.
		/// </summary>
		[Browsable(false)]
		public bool InitialSkinLoaded
		{
			get { return initialSkinLoaded; }
		}

		[Browsable(false)]
		protected SkinStructure CurrentStructure
		{
			get { return structure; }
		}

		#endregion

		#region Skin loading

		/// <summary>
		/// Reads the skin again and repaints.
		/// </summary>
		public virtual void UpdateSkin()
		{
			LoadSkin();
			Invalidate(true);
		}

		/// <summary>
		/// Reads the skin definition named by SkinPath (or DefaultSkinPath when SkinPath names none).
		/// </summary>
		public virtual void LoadSkin()
		{
			string path = SkinPath;
			string data = ResolveSkinData(path);
			if (data == null && path != DefaultSkinPath)
				data = ResolveSkinData(DefaultSkinPath);
			loadedSkinPath = path;

			SkinStructure old = structure;
			structure = new SkinStructure();
			currentlyLoadedBaseColor = Color.Empty;
			if (data != null)
			{
				XmlDocument document = new XmlDocument();
				document.LoadXml(data);
				ReadSkin(document.DocumentElement);
				initialSkinLoaded = true;
			}
			ApplyBaseColor(true);
			if (old != null)
				old.Dispose();
			UpdateNonClientFrame();
			ApplyAutoSize();
			Invalidate();
		}

		private void ReadSkin(XmlNode root)
		{
			XmlNode typeData = null;
			for (XmlNode node = root.FirstChild; node != null; node = node.NextSibling)
			{
				switch (node.Name)
				{
					case "Bitmap":
						structure.SkinBitmap = node.Attributes.Count > 0 ? ReadImage(node) : LoadResourceBitmap(node.InnerText.Trim());
						break;
				}
			}
			for (XmlNode node = root.FirstChild; node != null; node = node.NextSibling)
			{
				switch (node.Name)
				{
					case "WrapMode":
						ReadWrapMode(ref structure.WrapMode, node.InnerText);
						break;
					case "Normal":
						ReadImageBitmapData(node, structure.Normal);
						break;
					case "Disabled":
						ReadImageBitmapData(node, structure.Disabled);
						structure.DisabledAvailable = true;
						break;
					case "Hover":
						ReadImageBitmapData(node, structure.Hover);
						structure.HoverAvailable = true;
						break;
					case "Active":
						ReadImageBitmapData(node, structure.Active);
						structure.ActiveAvailable = true;
						break;
					case "Base":
						ReadImageBitmapData(node, structure.Base);
						structure.BaseAvailable = true;
						break;
					case "Text":
						ReadTextData(node);
						break;
					case "Type":
						typeData = node;
						break;
				}
			}
			if (typeData != null)
				ReadTypeData(typeData);
		}

		private void ReadTextData(XmlNode node)
		{
			foreach (XmlAttribute attribute in node.Attributes)
			{
				switch (attribute.Name)
				{
					case "Color":
						skinTextColor = Conversions.ParseColor(attribute.Value);
						break;
					case "DisabledColor":
						skinDisabledTextColor = Conversions.ParseColor(attribute.Value);
						break;
					case "Shadow":
						skinShadowEnabled = attribute.Value == "True";
						break;
					case "ShadowColor":
						skinShadowColor = Conversions.ParseColor(attribute.Value);
						break;
					case "ShadowOffset":
						skinShadowOffset = Conversions.ParsePoint(attribute.Value);
						break;
					case "Align":
						TextAlign = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), attribute.Value);
						break;
				}
			}
		}

		/// <summary>
		/// Reads the data of the control type, the Type node of the skin definition.
		/// </summary>
		protected virtual void ReadTypeData(XmlNode typeData)
		{
		}

		/// <summary>
		/// Reads a node with Base, Normal and Disabled images.
		/// </summary>
		protected void ReadSolidImageData(XmlNode node, SolidImageStructure images)
		{
			for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
			{
				switch (child.Name)
				{
					case "Base":
						Memory.DisposeObject(images.Base);
						images.Base = ReadImage(child);
						break;
					case "Normal":
						Memory.DisposeObject(images.Normal);
						images.Normal = ReadImage(child);
						break;
					case "Disabled":
						Memory.DisposeObject(images.Disabled);
						images.Disabled = ReadImage(child);
						break;
				}
			}
			// A missing disabled image is the normal one.
			if (images.Disabled == null && images.Normal != null)
				images.Disabled = (Bitmap)images.Normal.Clone();
		}

		/// <summary>
		/// Reads a node with the nine images of a border and its centre.
		/// </summary>
		protected void ReadImageBitmapData(XmlNode node, ImagesStructure images)
		{
			for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
			{
				switch (child.Name)
				{
					case "TopLeft": images.TopLeft = ReadImage(child); break;
					case "Top": images.Top = ReadImage(child); break;
					case "TopRight": images.TopRight = ReadImage(child); break;
					case "Left": images.Left = ReadImage(child); break;
					case "Center": images.Center = ReadImage(child); break;
					case "Right": images.Right = ReadImage(child); break;
					case "BottomLeft": images.BottomLeft = ReadImage(child); break;
					case "Bottom": images.Bottom = ReadImage(child); break;
					case "BottomRight": images.BottomRight = ReadImage(child); break;
				}
			}
		}

		/// <summary>
		/// Reads a node with the Normal, Hover, Active and Disabled images of a button.
		/// </summary>
		protected void ReadGraphicButtonData(XmlNode node, ref GraphicButton button)
		{
			for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
			{
				switch (child.Name)
				{
					case "Normal": button.Normal = ReadImage(child); break;
					case "Hover": button.Hover = ReadImage(child); break;
					case "Active": button.Active = ReadImage(child); break;
					case "Disabled": button.Disabled = ReadImage(child); break;
				}
			}
			// Missing states show the normal image.
			if (button.Normal != null)
			{
				if (button.Hover == null) button.Hover = (Bitmap)button.Normal.Clone();
				if (button.Active == null) button.Active = (Bitmap)button.Normal.Clone();
				if (button.Disabled == null) button.Disabled = (Bitmap)button.Normal.Clone();
			}
		}

		/// <summary>
		/// Reads a font node: Name, Size (points) and Style attributes give the font, Color its colour.
		/// </summary>
		protected void ReadFontData(XmlNode node, ref Font font, ref Color color)
		{
			string name = font != null ? font.FontFamily.Name : Control.DefaultFont.FontFamily.Name;
			float size = font != null ? font.SizeInPoints : Control.DefaultFont.SizeInPoints;
			FontStyle style = font != null ? font.Style : FontStyle.Regular;
			bool changed = false;
			foreach (XmlAttribute attribute in node.Attributes)
			{
				switch (attribute.Name)
				{
					case "Name":
						name = attribute.Value;
						changed = true;
						break;
					case "Size":
						size = float.Parse(attribute.Value, CultureInfo.InvariantCulture);
						changed = true;
						break;
					case "Style":
						style = (FontStyle)Enum.Parse(typeof(FontStyle), attribute.Value);
						changed = true;
						break;
					case "Color":
						color = Conversions.ParseColor(attribute.Value);
						break;
				}
			}
			if (changed)
				font = new Font(name, size, style, GraphicsUnit.Point);
		}

		/// <summary>
		/// Reads a wrap mode name ("Tile", "Stretch", ...); an unknown name leaves the mode as it is.
		/// </summary>
		protected void ReadWrapMode(ref TextureWrapMode wrapMode, string text)
		{
			try
			{
				wrapMode = (TextureWrapMode)Enum.Parse(typeof(TextureWrapMode), text.Trim(), true);
			}
			catch (ArgumentException)
			{
			}
		}

		private Bitmap ReadImage(XmlNode node)
		{
			XmlAttribute color = node.Attributes["Color"];
			if (color != null)
			{
				XmlAttribute sizeAttribute = node.Attributes["Size"];
				Size size = sizeAttribute != null ? Conversions.ParseSize(sizeAttribute.Value) : new Size(1, 1);
				Bitmap solid = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height), PixelFormat.Format32bppArgb);
				// Inset leaves a transparent margin of that many pixels around the coloured part.
				XmlAttribute inset = node.Attributes["Inset"];
				int margin = inset != null ? int.Parse(inset.Value, CultureInfo.InvariantCulture) : 0;
				using (Graphics g = Graphics.FromImage(solid))
				using (SolidBrush brush = new SolidBrush(Conversions.ParseColor(color.Value)))
				{
					g.Clear(Color.Transparent);
					g.FillRectangle(brush, margin, margin, solid.Width - 2 * margin, solid.Height - 2 * margin);
				}
				return solid;
			}
			XmlAttribute image = node.Attributes["Image"];
			if (image != null)
				return LoadResourceBitmap(image.Value);
			if (node.InnerText.Trim().Length > 0)
				return CropImage(structure.SkinBitmap, Conversions.ParseRectangle(node.InnerText), Point.Empty);
			return null;
		}

		/// <summary>
		/// Copies a part of a picture into a new image of the rectangle's size; the part of the
		/// rectangle outside the picture stays transparent. offset moves the copy inside the new image.
		/// </summary>
		protected Bitmap CropImage(Bitmap source, Rectangle rectangle, Point offset)
		{
			Bitmap result = new Bitmap(Math.Max(1, rectangle.Width), Math.Max(1, rectangle.Height), PixelFormat.Format32bppArgb);
			if (source != null)
			{
				using (Graphics g = Graphics.FromImage(result))
					g.DrawImage(source, new Rectangle(offset, rectangle.Size), rectangle, GraphicsUnit.Pixel);
			}
			return result;
		}

		private static Bitmap LoadResourceBitmap(string name)
		{
			object resource = null;
			try
			{
				resource = Dranefen.Skin.Skin.ResourceManager.GetObject(name);
			}
			catch (Exception)
			{
			}
			Image image = resource as Image;
			if (image != null)
				return new Bitmap(image);
			string file = FindSkinFile(name);
			if (file != null)
			{
				using (Image fromFile = Image.FromFile(file))
					return new Bitmap(fromFile);
			}
			return null;
		}

		/// <summary>
		/// The definition text a skin path names, or null.
		/// </summary>
		private static string ResolveSkinData(string path)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			string data = GetSkinString(path);
			if (data != null)
				return data;
			string file = FindSkinFile(path);
			if (file != null && path.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
				return File.ReadAllText(file);

			// "CheckBox\Default.xml" reads Skin_Data_CheckBox, "TabButton_Normal.png" reads
			// Skin_Data_TabButton_Normal.
			string name = path;
			int dot = name.LastIndexOf('.');
			if (dot > 0)
			{
				string extension = name.Substring(dot + 1).ToLowerInvariant();
				if (extension == "xml" || extension == "png" || extension == "sdf" || extension == "bmp")
					name = name.Substring(0, dot);
			}
			name = name.Replace('\\', '_').Replace('/', '_').Replace('.', '_');
			if (name.EndsWith("_Default", StringComparison.Ordinal))
				name = name.Substring(0, name.Length - "_Default".Length);
			return GetSkinString("Skin_Data_" + name);
		}

		private static string GetSkinString(string name)
		{
			try
			{
				string text = Dranefen.Skin.Skin.ResourceManager.GetString(name);
				if (text != null && text.TrimStart().StartsWith("<"))
					return text;
			}
			catch (Exception)
			{
			}
			return null;
		}

		private static string FindSkinFile(string path)
		{
			try
			{
				string file = path.Replace('\\', Path.DirectorySeparatorChar);
				if (File.Exists(file))
					return file;
				file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
				if (File.Exists(file))
					return file;
			}
			catch (ArgumentException)
			{
			}
			return null;
		}

		/// <summary>
		/// The size the skin's normal images give the control: the left, centre and right widths by
		/// the top, centre and bottom heights.
		/// </summary>
		public Size TakeSizeFromSkin()
		{
			ImagesStructure n = structure.Normal;
			int width = WidthOf(n.Left ?? n.TopLeft) + WidthOf(n.Center ?? n.Top) + WidthOf(n.Right ?? n.TopRight);
			int height = HeightOf(n.Top ?? n.TopLeft) + HeightOf(n.Center ?? n.Left) + HeightOf(n.Bottom ?? n.BottomLeft);
			return new Size(width, height);
		}

		private static int WidthOf(Bitmap bitmap)
		{
			return bitmap != null ? bitmap.Width : 0;
		}

		private static int HeightOf(Bitmap bitmap)
		{
			return bitmap != null ? bitmap.Height : 0;
		}

		#endregion

		#region Base colour

		protected virtual void ApplyBaseColor()
		{
			ApplyBaseColor(false);
		}

		/// <summary>
		/// Paints the base layers in the base colour when it changed since the last time, or always
		/// when forced.
		/// </summary>
		protected virtual void ApplyBaseColor(bool force)
		{
			Color color = BaseColor;
			if (force || color != currentlyLoadedBaseColor)
			{
				ImagesStructure b = structure.Base;
				ApplyColorToBase(b.TopLeft, color);
				ApplyColorToBase(b.Top, color);
				ApplyColorToBase(b.TopRight, color);
				ApplyColorToBase(b.Left, color);
				ApplyColorToBase(b.Center, color);
				ApplyColorToBase(b.Right, color);
				ApplyColorToBase(b.BottomLeft, color);
				ApplyColorToBase(b.Bottom, color);
				ApplyColorToBase(b.BottomRight, color);
				currentlyLoadedBaseColor = color;
				Invalidate();
			}
		}

		/// <summary>
		/// Gives every pixel of the image the colour, keeping the pixel's own transparency.
		/// </summary>
		protected void ApplyColorToBase(Bitmap image, Color color)
		{
			if (image == null || color == Color.Empty)
				return;
			Rectangle area = new Rectangle(Point.Empty, image.Size);
			BitmapData bits = image.LockBits(area, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			try
			{
				int[] row = new int[image.Width];
				for (int y = 0; y < image.Height; y++)
				{
					IntPtr line = new IntPtr(bits.Scan0.ToInt64() + (long)y * bits.Stride);
					Marshal.Copy(line, row, 0, row.Length);
					for (int x = 0; x < row.Length; x++)
					{
						int alpha = (int)(((uint)row[x] >> 24) * color.A / 255);
						row[x] = (alpha << 24) | (color.R << 16) | (color.G << 8) | color.B;
					}
					Marshal.Copy(row, 0, line, row.Length);
				}
			}
			finally
			{
				image.UnlockBits(bits);
			}
		}

		/// <summary>
		/// Called by the skinned form when its skin design changed.
		/// </summary>
		internal void OnSkinDesignChanged()
		{
			if (SkinPath != loadedSkinPath)
				LoadSkin();
			else
				ApplyBaseColor();
			Invalidate();
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			OnSkinDesignChanged();
		}

		#endregion

		#region Text

		[DefaultValue(true)]
		[Browsable(false)]
		public bool ShowText
		{
			get { return showText; }
			set
			{
				showText = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				Invalidate();
			}
		}

		[DefaultValue(typeof(ContentAlignment), "MiddleLeft")]
		public virtual ContentAlignment TextAlign
		{
			get { return textAlign; }
			set
			{
				textAlign = value;
				ApplyTextAlign(value, textFormat);
				SetTextFormatFlags();
				Invalidate();
			}
		}

		[DefaultValue(StringTrimming.None)]
		public StringTrimming TextTrimming
		{
			get { return textFormat.Trimming; }
			set
			{
				textFormat.Trimming = value;
				SetTextFormatFlags();
				Invalidate();
			}
		}

		[Browsable(false)]
		public StringFormat TextFormat
		{
			get { return textFormat; }
		}

		[Browsable(false)]
		public TextFormatFlags TextFormatFlags
		{
			get { return textFormatFlags; }
		}

		/// <summary>
		/// Sets the alignments of the format to the content alignment.
		/// </summary>
		protected void ApplyTextAlign(ContentAlignment alignment, StringFormat format)
		{
			switch (alignment)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					format.Alignment = StringAlignment.Near;
					break;
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					format.Alignment = StringAlignment.Center;
					break;
				default:
					format.Alignment = StringAlignment.Far;
					break;
			}
			switch (alignment)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopRight:
					format.LineAlignment = StringAlignment.Near;
					break;
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					format.LineAlignment = StringAlignment.Center;
					break;
				default:
					format.LineAlignment = StringAlignment.Far;
					break;
			}
		}

		/// <summary>
		/// Builds the TextRenderer flags that match TextFormat.
		/// </summary>
		protected void SetTextFormatFlags()
		{
			TextFormatFlags flags = TextFormatFlags.NoPrefix;
			switch (textFormat.Alignment)
			{
				case StringAlignment.Center: flags |= TextFormatFlags.HorizontalCenter; break;
				case StringAlignment.Far: flags |= TextFormatFlags.Right; break;
				default: flags |= TextFormatFlags.Left; break;
			}
			switch (textFormat.LineAlignment)
			{
				case StringAlignment.Center: flags |= TextFormatFlags.VerticalCenter; break;
				case StringAlignment.Far: flags |= TextFormatFlags.Bottom; break;
				default: flags |= TextFormatFlags.Top; break;
			}
			switch (textFormat.Trimming)
			{
				case StringTrimming.EllipsisCharacter:
				case StringTrimming.EllipsisWord:
					flags |= TextFormatFlags.EndEllipsis;
					break;
				case StringTrimming.EllipsisPath:
					flags |= TextFormatFlags.PathEllipsis;
					break;
			}
			textFormatFlags = flags;
		}

		/// <summary>
		/// The colour the text is drawn in: ForeColor, or the skin's disabled text colour while
		/// disabled.
		/// </summary>
		protected Color TextColor
		{
			get
			{
				if (Enabled)
					return ForeColor;
				return skinDisabledTextColor != Color.Empty ? skinDisabledTextColor : SystemColors.GrayText;
			}
		}

		protected virtual void DrawText(PaintEventArgs pevent)
		{
			DrawText(pevent, GetClientRectangle());
		}

		protected virtual void DrawText(PaintEventArgs pevent, Rectangle location)
		{
			DrawText(Text, pevent, location);
		}

		protected virtual void DrawText(string text, PaintEventArgs pevent, Rectangle location)
		{
			DrawText(text, pevent, location, TextColor, Font);
		}

		protected virtual void DrawText(string text, PaintEventArgs pevent, Rectangle location, Color textColor, Font font)
		{
			DrawText(text, pevent, location, textColor, font, TextFormat);
		}

		/// <summary>
		/// Draws the text, with its shadow first when the shadow is on.
		/// </summary>
		protected void DrawText(string text, PaintEventArgs pevent, Rectangle location, Color textColor, Font font, StringFormat format)
		{
			if (string.IsNullOrEmpty(text) || location.Width <= 0 || location.Height <= 0)
				return;
			if (IsShadowOn)
			{
				Rectangle shadow = location;
				shadow.Offset(ShadowOffset);
				using (SolidBrush brush = new SolidBrush(ShadowColor))
					pevent.Graphics.DrawString(text, font, brush, shadow, format);
			}
			using (SolidBrush brush = new SolidBrush(textColor))
				pevent.Graphics.DrawString(text, font, brush, location, format);
		}

		#endregion

		#region Shadow

		[DefaultValue(ExpandedBoolean.Default)]
		public virtual ExpandedBoolean ShadowEnabled
		{
			get { return shadowEnabled; }
			set
			{
				shadowEnabled = value;
				Invalidate();
			}
		}

		private bool IsShadowOn
		{
			get { return ShadowEnabled == ExpandedBoolean.True || (ShadowEnabled == ExpandedBoolean.Default && skinShadowEnabled); }
		}

		public virtual Point ShadowOffset
		{
			get { return shadowOffset != Point.Empty ? shadowOffset : skinShadowOffset; }
			set
			{
				shadowOffset = value;
				Invalidate();
			}
		}

		public virtual Color ShadowColor
		{
			get { return shadowColor != Color.Empty ? shadowColor : skinShadowColor; }
			set
			{
				shadowColor = value;
				Invalidate();
			}
		}

		#endregion

		#region State and effects

		[DefaultValue(false)]
		public virtual bool Pushed
		{
			get { return pushed; }
			set
			{
				pushed = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Whether state changes fade (only when True).
		/// </summary>
		[DefaultValue(ExpandedBoolean.Default)]
		public virtual ExpandedBoolean EffectsEnabled
		{
			get { return effectsEnabled; }
			set { effectsEnabled = value; }
		}

		/// <summary>
		/// Sets how many effect frames are drawn per second.
		/// </summary>
		public virtual void SetEffectFPS(byte fps)
		{
			EffectTimer.Interval = Math.Max(1, 1000 / Math.Max((byte)1, fps));
			fadeTime.Interval = EffectTimer.Interval;
		}

		/// <summary>
		/// Called when the left mouse button is released over the control.
		/// </summary>
		protected virtual void ButtonReleased()
		{
			currentState = mouseInside ? ControlStates.Hover : ControlStates.Normal;
			StartEffect();
		}

		private void StartEffect()
		{
			if (EffectsEnabled == ExpandedBoolean.True && fadeTime.Interval > 0)
			{
				EffectTimer.Start();
			}
			else
			{
				hoverLevel = currentState == ControlStates.Hover ? 100 : 0;
				activeLevel = currentState == ControlStates.Pushed ? 100 : 0;
			}
			Invalidate();
		}

		private void EffectTimerTick(object sender, EventArgs e)
		{
			float hoverTarget = currentState == ControlStates.Hover ? 100 : 0;
			float activeTarget = currentState == ControlStates.Pushed ? 100 : 0;
			hoverLevel = Step(hoverLevel, hoverTarget);
			activeLevel = Step(activeLevel, activeTarget);
			if (hoverLevel == hoverTarget && activeLevel == activeTarget)
				EffectTimer.Stop();
			Invalidate();
		}

		private float Step(float level, float target)
		{
			if (level < target)
				return Math.Min(target, level + Math.Max(1f, fadeTime.InStep));
			if (level > target)
				return Math.Max(target, level - Math.Max(1f, fadeTime.OutStep));
			return level;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			mouseInside = true;
			if (currentState != ControlStates.Pushed)
				currentState = ControlStates.Hover;
			StartEffect();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			mouseInside = false;
			if (currentState != ControlStates.Pushed)
				currentState = ControlStates.Normal;
			StartEffect();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				currentState = ControlStates.Pushed;
				activeLevel = 100;
				Invalidate();
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				ButtonReleased();
			base.OnMouseUp(e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			currentState = Enabled ? ControlStates.Normal : ControlStates.Disabled;
			Invalidate();
			base.OnEnabledChanged(e);
		}

		#endregion

		#region Sizing

		/// <summary>
		/// Whether the control sizes itself (GetAutoSize) when AutoSize is on.
		/// </summary>
		protected bool SupportsAutoSize
		{
			get { return supportsAutoSize; }
			set { supportsAutoSize = value; }
		}

		/// <summary>
		/// The size the control takes when it sizes itself; Size.Empty leaves the size alone.
		/// </summary>
		protected virtual Size GetAutoSize()
		{
			return Size.Empty;
		}

		private void ApplyAutoSize()
		{
			if (SupportsAutoSize && AutoSize)
			{
				Size size = GetAutoSize();
				if (size.Width > 0 && size.Height > 0)
					Size = size;
			}
		}

		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override bool AutoSize
		{
			get { return base.AutoSize; }
			set
			{
				base.AutoSize = value;
				ApplyAutoSize();
			}
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			if (SupportsAutoSize)
			{
				Size size = GetAutoSize();
				if (size.Width > 0 && size.Height > 0)
					return size;
			}
			return base.GetPreferredSize(proposedSize);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			ApplyAutoSize();
			base.OnTextChanged(e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			ApplyAutoSize();
			base.OnFontChanged(e);
		}

		/// <summary>
		/// The widths of the frame: the skin's edge images.
		/// </summary>
		private Padding Frame
		{
			get
			{
				ImagesStructure n = structure.Normal;
				return new Padding(WidthOf(n.Left ?? n.TopLeft), HeightOf(n.Top ?? n.TopLeft),
					WidthOf(n.Right ?? n.TopRight), HeightOf(n.Bottom ?? n.BottomLeft));
			}
		}

		/// <summary>
		/// Whether the control's frame bounds its children (the panels).
		/// </summary>
		private bool HasFrame
		{
			get { return this is Panel; }
		}

		/// <summary>
		/// Whether the frame lies in the window's non-client area.
		/// </summary>
		private bool NonClientMode
		{
			get { return IsWindows && HasFrame; }
		}

		/// <summary>
		/// The area inside the frame, in the control's own coordinates.
		/// </summary>
		public Rectangle GetClientRectangle()
		{
			Padding frame = Frame;
			return new Rectangle(frame.Left, frame.Top, Math.Max(0, Width - frame.Horizontal), Math.Max(0, Height - frame.Vertical));
		}

		/// <summary>
		/// Sizes the control so that the area inside a panel's frame gets the given size.
		/// </summary>
		public void SetClientSize(Size clientSize)
		{
			if (HasFrame)
			{
				Padding frame = Frame;
				Size = new Size(clientSize.Width + frame.Horizontal, clientSize.Height + frame.Vertical);
			}
			else
			{
				Size = clientSize;
			}
		}

		/// <summary>
		/// A control is never smaller than its frame.
		/// </summary>
		protected override Size DefaultMinimumSize
		{
			get
			{
				Padding frame = Frame;
				return new Size(frame.Horizontal, frame.Vertical);
			}
		}

		public override Rectangle DisplayRectangle
		{
			get
			{
				Rectangle rectangle = base.DisplayRectangle;
				if (HasFrame && !NonClientMode)
				{
					Padding frame = Frame;
					rectangle.X += frame.Left;
					rectangle.Y += frame.Top;
					rectangle.Width = Math.Max(0, rectangle.Width - frame.Horizontal);
					rectangle.Height = Math.Max(0, rectangle.Height - frame.Vertical);
				}
				return rectangle;
			}
		}

		#endregion

		#region Painting

		/// <summary>
		/// The images of the state the control is drawn in.
		/// </summary>
		private ImagesStructure StateImages
		{
			get
			{
				if (!Enabled && structure.DisabledAvailable)
					return structure.Disabled;
				return structure.Normal;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (!NonClientMode)
				OnNonClientPaint(e);

			Rectangle inner = NonClientMode ? ClientRectangle : GetClientRectangle();
			if (structure.BaseAvailable)
				FillArea(e.Graphics, structure.Base.Center, inner, 100);
			FillArea(e.Graphics, StateImages.Center, inner, 100);
			if (Enabled)
			{
				bool active = Pushed || activeLevel > 0;
				if (structure.HoverAvailable && hoverLevel > 0)
					FillArea(e.Graphics, structure.Hover.Center, inner, hoverLevel);
				if (structure.ActiveAvailable && active)
					FillArea(e.Graphics, structure.Active.Center, inner, Pushed ? 100 : activeLevel);
			}

			base.OnPaint(e);
			if (ShowText)
				DrawText(e);
		}

		/// <summary>
		/// Paints the frame: the edges and corners of the skin around the client area.
		/// </summary>
		protected virtual void OnNonClientPaint(PaintEventArgs pevent)
		{
			ClearNonClientBackground(pevent);
			if (structure.BaseAvailable)
				DrawFrame(pevent.Graphics, structure.Base, 100);
			DrawFrame(pevent.Graphics, StateImages, 100);
			if (Enabled)
			{
				if (structure.HoverAvailable && hoverLevel > 0)
					DrawFrame(pevent.Graphics, structure.Hover, hoverLevel);
				if (structure.ActiveAvailable && (Pushed || activeLevel > 0))
					DrawFrame(pevent.Graphics, structure.Active, Pushed ? 100 : activeLevel);
			}
		}

		protected virtual void ClearNonClientBackground(PaintEventArgs pevent)
		{
			ClearNonClientBackground(pevent, BackColor);
		}

		/// <summary>
		/// Fills the frame area with the colour.
		/// </summary>
		protected virtual void ClearNonClientBackground(PaintEventArgs pevent, Color color)
		{
			if (color.A == 0)
				return;
			using (Region frame = new Region(new Rectangle(0, 0, Width, Height)))
			using (SolidBrush brush = new SolidBrush(color))
			{
				frame.Exclude(GetClientRectangle());
				pevent.Graphics.FillRegion(brush, frame);
			}
		}

		private void DrawFrame(Graphics g, ImagesStructure images, float level)
		{
			Padding frame = Frame;
			int w = Width, h = Height;
			int innerWidth = Math.Max(0, w - frame.Horizontal);
			int innerHeight = Math.Max(0, h - frame.Vertical);
			FillArea(g, images.Top, new Rectangle(frame.Left, 0, innerWidth, frame.Top), level);
			FillArea(g, images.Bottom, new Rectangle(frame.Left, h - frame.Bottom, innerWidth, frame.Bottom), level);
			FillArea(g, images.Left, new Rectangle(0, frame.Top, frame.Left, innerHeight), level);
			FillArea(g, images.Right, new Rectangle(w - frame.Right, frame.Top, frame.Right, innerHeight), level);
			FillArea(g, images.TopLeft, new Rectangle(0, 0, frame.Left, frame.Top), level);
			FillArea(g, images.TopRight, new Rectangle(w - frame.Right, 0, frame.Right, frame.Top), level);
			FillArea(g, images.BottomLeft, new Rectangle(0, h - frame.Bottom, frame.Left, frame.Bottom), level);
			FillArea(g, images.BottomRight, new Rectangle(w - frame.Right, h - frame.Bottom, frame.Right, frame.Bottom), level);
		}

		/// <summary>
		/// Fills the area with the image, tiled or stretched as the skin says, at the given opacity
		/// (0 to 100).
		/// </summary>
		private void FillArea(Graphics g, Bitmap image, Rectangle area, float level)
		{
			if (image == null || area.Width <= 0 || area.Height <= 0 || level <= 0)
				return;
			using (ImageAttributes attributes = new ImageAttributes())
			{
				if (level < 100)
				{
					ColorMatrix matrix = new ColorMatrix();
					matrix.Matrix33 = level / 100f;
					attributes.SetColorMatrix(matrix);
				}
				if (structure.WrapMode == TextureWrapMode.None || structure.WrapMode == TextureWrapMode.Clamp)
				{
					// Drawn once at the area's top left corner (a glyph such as a check box).
					int width = Math.Min(image.Width, area.Width);
					int height = Math.Min(image.Height, area.Height);
					g.DrawImage(image, new Rectangle(area.X, area.Y, width, height), 0, 0, width, height, GraphicsUnit.Pixel, attributes);
				}
				else if (structure.WrapMode == TextureWrapMode.Stretch)
				{
					attributes.SetWrapMode(WrapMode.TileFlipXY);
					g.DrawImage(image, area, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
				}
				else
				{
					for (int y = area.Top; y < area.Bottom; y += image.Height)
					{
						for (int x = area.Left; x < area.Right; x += image.Width)
						{
							int width = Math.Min(image.Width, area.Right - x);
							int height = Math.Min(image.Height, area.Bottom - y);
							g.DrawImage(image, new Rectangle(x, y, width, height), 0, 0, width, height, GraphicsUnit.Pixel, attributes);
						}
					}
				}
			}
		}

		#endregion

		#region Non-client area (Windows)

		private void UpdateNonClientFrame()
		{
			if (NonClientMode && IsHandleCreated)
				NativeMethods.SetWindowPos(Handle, IntPtr.Zero, 0, 0, 0, 0, NativeMethods.SWP_FRAMECHANGED |
					NativeMethods.SWP_NOMOVE | NativeMethods.SWP_NOSIZE | NativeMethods.SWP_NOZORDER | NativeMethods.SWP_NOACTIVATE);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (SkinPath != loadedSkinPath)
				LoadSkin();
			else
				UpdateNonClientFrame();
		}

		/// <summary>
		/// Handles the hit test of the non-client area; the result is in m.Result.
		/// </summary>
		protected virtual void OnWMNonClientHitTest(ref Message m)
		{
		}

		protected override void WndProc(ref Message m)
		{
			if (NonClientMode)
			{
				switch (m.Msg)
				{
					case NativeMethods.WM_NCCALCSIZE:
					{
						base.WndProc(ref m);
						// The first rectangle of both forms of the message is the client area.
						Padding frame = Frame;
						Marshal.WriteInt32(m.LParam, 0, Marshal.ReadInt32(m.LParam, 0) + frame.Left);
						Marshal.WriteInt32(m.LParam, 4, Marshal.ReadInt32(m.LParam, 4) + frame.Top);
						Marshal.WriteInt32(m.LParam, 8, Marshal.ReadInt32(m.LParam, 8) - frame.Right);
						Marshal.WriteInt32(m.LParam, 12, Marshal.ReadInt32(m.LParam, 12) - frame.Bottom);
						return;
					}
					case NativeMethods.WM_NCPAINT:
					{
						base.WndProc(ref m);
						IntPtr dc = NativeMethods.GetWindowDC(Handle);
						try
						{
							using (Graphics g = Graphics.FromHdc(dc))
								OnNonClientPaint(new PaintEventArgs(g, new Rectangle(0, 0, Width, Height)));
						}
						finally
						{
							NativeMethods.ReleaseDC(Handle, dc);
						}
						m.Result = IntPtr.Zero;
						return;
					}
					case NativeMethods.WM_NCHITTEST:
					{
						base.WndProc(ref m);
						OnWMNonClientHitTest(ref m);
						return;
					}
				}
			}
			base.WndProc(ref m);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				EffectTimer.Dispose();
				structure.Dispose();
				textFormat.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
