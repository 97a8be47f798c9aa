using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Dranefen.General;
using Dranefen.GUI.Design;
using Dranefen.Imaging;
using Dranefen.Skin;

namespace Dranefen.GUI
{
	/// <summary>
	/// Represents a control that provides the User Interface to choose the specified color.
	/// </summary>
	[Designer( typeof( ColorPickerDesigner ) )]
	[DefaultEvent( "PickedColorChanged" )]
	public sealed class ColorPicker : Control, ISupportInitialize
	{
		#region Types

		/// <summary>
		/// Denotes the the type of the palette.
		/// </summary>
		public enum PaletteTypes
		{
			///<summary>
			///The custom pallete.
			///</summary>
			Custom,
			///<summary>
			///The color pallete.
			///</summary>
			Color,
			///<summary>
			///The color and saturation pallete.
			///</summary>
			ColorAndSaturation,
			///<summary>
			///The color and brightness pallete.
			///</summary>
			ColorAndBrightness,
			///<summary>
			///The brightness pallete.
			///</summary>
			Brightness,
			///<summary>
			///The color and brightness pallete.
			///</summary>
			ColorBrightness,
			///<summary>
			///The color and saturation pallete.
			///</summary>
			ColorSaturation,
			Rgb,
			Web216,
			WindowsSpectrum,
			Triangle,
			Saturation,
			LuvHueSatPalette
		}
		/// <summary>
		/// Denotes the the type of the picker.
		/// </summary>
		public enum PickerTypes
		{
			/// <summary>
			/// The cirlce picker.
			/// </summary>
			Circle,
			/// <summary>
			/// The line picker.
			/// </summary>
			Line,
			Horizontal
		}
		/// <summary>
		/// This delegate handles color picker's events.
		/// </summary>
		public delegate void EventHandler( object sender, EventArgs e );

		#endregion

		#region Fields

		/// <summary>
		/// Built-in palettes come from the skin resources and are never disposed by this control;
		/// only the generated gradient palettes and the buffers are released in Dispose.
		/// </summary>
		Bitmap pallete = Skin.Skin.Skin_ColorPicker_ColorPalette;

		Bitmap brightnessPallete = Skin.Skin.Skin_ColorPicker_BrightnessPalette;

		Bitmap colorAndSaturation = Skin.Skin.Skin_ColorPicker_ColorAndSaturationPalette;

		Bitmap colorAndBrightness = Skin.Skin.Skin_ColorPicker_ColorAndBrightnessPalette;

		Bitmap customPalette;

		/// <summary>
		/// Only becomes Custom while customPalette is non-null; the Palette setter falls back to
		/// Color otherwise.
		/// </summary>
		PaletteTypes pallateType = PaletteTypes.Color;

		/// <summary>
		/// Palette scaled to the client size; PickColor samples pixels from this bitmap, so the
		/// picked colour always reflects the stretched image and not the source palette.
		/// </summary>
		Bitmap bufferBitmap;

		/// <summary>
		/// Embossed copy of bufferBitmap drawn instead of it while the control is disabled.
		/// </summary>
		Bitmap bufferBitmapDisabled;

		Color pickedColor = Color.White;

		Point pickedLocation = Point.Empty;

		int pickerRaduis = 10;

		byte pickerWidth = 1;

		Color pickerColor = Color.White;

		bool mouseButtonDown;

		Color paletteColor = Color.Red;

		Bitmap colorBrightnessPalette;

		Bitmap colorSaturationPalette;

		/// <summary>
		/// Set between BeginInit and EndInit so that PickColor does nothing while
		/// designer-serialized properties are still being assigned.
		/// </summary>
		bool initializing;

		PickerTypes pickerType = PickerTypes.Circle;

		bool pickerShadowed = true;

		Color pickerShadowColor = Color.FromArgb( 50, Color.Black );

		EventHandler pickedColorChanged;

		EventHandler pickedLocationChanged;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes the new instance of ColorPicker class.
		/// </summary>
		public ColorPicker()
		{
			SetStyle( ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true );
			// Builds the buffer at construction so a colour can be picked before the first resize.
			GenerateBuffer();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the control's color picker palette bitmap.
		/// </summary>
		[Browsable( false )]
		public Bitmap PaletteBitmap {
			// Returns null for Custom with no custom bitmap and for the two generated palettes
			// before they are first built; callers such as GenerateBuffer check for null, but
			// DefaultSize and SetDefaultSize do not.
			get {
				switch ( pallateType ) {
					default:
					case PaletteTypes.Color:
						return pallete;
					case PaletteTypes.Brightness:
						return brightnessPallete;
					case PaletteTypes.ColorAndSaturation:
						return colorAndSaturation;
					case PaletteTypes.ColorAndBrightness:
						return colorAndBrightness;
					case PaletteTypes.Custom:
						return customPalette;
					case PaletteTypes.ColorBrightness:
						return colorBrightnessPalette;
					case PaletteTypes.ColorSaturation:
						return colorSaturationPalette;
				}
			}
		}

		/// <summary>
		/// Gets the lastest picked color.
		/// </summary>
		[Browsable( false )]
		public Color PickedColor {
			get {
				return pickedColor;
			}
		}

		/// <summary>
		/// Gets or Sets the palette type of the color picker.
		/// </summary>
		[DefaultValue( typeof( PaletteTypes ), "Color" )]
		public PaletteTypes Palette {
			get {
				return pallateType;
			}
			set {
				// Assigned first so that the Custom check below can override it; choosing Custom
				// without a custom bitmap silently falls back to Color.
				pallateType = value;
				if ( value == PaletteTypes.Custom ) {
					if ( customPalette == null ) {
						pallateType = PaletteTypes.Color;
					}
				}
				// The two generated palettes are rebuilt from paletteColor each time they are
				// selected, and each rebuild already regenerates the buffer before the final call
				// below.
				if ( pallateType == PaletteTypes.ColorBrightness ) {
					GenerateColorAndBrightnessPalette();
				} else if ( pallateType == PaletteTypes.ColorSaturation )
					GenerateColorAndSaturationPalette();
				GenerateBuffer();
			}
		}

		/// <summary>
		/// Gets or sets the custom bitmap of the palette.
		/// </summary>
		/// <remarks>The custom bitmap will display within the palette, otherwise, set it to null will use construct palette instead.</remarks>
		public Bitmap CustomPalette {
			get {
				return customPalette;
			}
			set {
				// Field is set before Palette so that the Custom check in the Palette setter sees
				// the new bitmap.
				customPalette = value;
				if ( value == null )
					Palette = PaletteTypes.Color;
				else
					Palette = PaletteTypes.Custom;
				Invalidate( );
			}
		}

		/// <summary>
		/// Gets or Sets the color picker type.
		/// </summary>
		[DefaultValue( typeof( PickerTypes ), "Circle" )]
		public PickerTypes PickerType {
			get {
				return pickerType;
			}
			set {
				pickerType = value;
				Invalidate( );
			}
		}

		/// <summary>
		/// Gets or sets the width of the picker.
		/// </summary>
		[DefaultValue( typeof( byte ), "1" )]
		public byte PickerWidth {
			get {
				return pickerWidth;
			}
			set {
				// Zero is ignored, keeping the previous width, so a pen is never created with zero
				// width.
				if ( value > 0 ) {
					pickerWidth = value;
					Invalidate( );
				}
			}
		}

		/// <summary>
		/// Gets or sets the raduis while the circle picker type is chosen.
		/// </summary>
		[DefaultValue( 10 )]
		public int PickerRaduis {
			get {
				return pickerRaduis;
			}
			set {
				// Non-positive values are ignored, so the circle picker always has a positive
				// size.
				if ( value > 0 ) {
					pickerRaduis = value;
					Invalidate( );
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the picker.
		/// </summary>
		[DefaultValue( typeof( Color ), "White" )]
		public Color PickerColor {
			get {
				return pickerColor;
			}
			set {
				pickerColor = value;
				Invalidate( );
			}
		}

		/// <summary>
		/// Gets or sets the lastest picked location within the palette.
		/// </summary>
		[DefaultValue( typeof( Point ), "0,0" )]
		public Point PickedLocation {
			get {
				return pickedLocation;
			}
			set {
				pickedLocation = value;
				// Setting the location re-samples the colour and clamps the point to the client
				// area, so the stored location can differ from the value assigned.
				PickColor( pickedLocation );
			}
		}

		/// <summary>
		/// Gets the color since the palette is runnning within the GenerateColorAndBrightnessPalette or GenerateColorAndSaturationPalette method.
		/// </summary>
		[DefaultValue( typeof( Color ), "Red" )]
		public Color PaletteColor {
			get {
				return paletteColor;
			}
			set {
				// Comparing first avoids rebuilding the gradient bitmap when the same colour is
				// assigned again.
				if ( paletteColor != value ) {
					paletteColor = value;
					if ( Palette == PaletteTypes.ColorBrightness ) {
						GenerateColorAndBrightnessPalette();
					} else if ( Palette == PaletteTypes.ColorSaturation )
						GenerateColorAndSaturationPalette();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the shadow color of the picker.
		/// </summary>
		[DefaultValue( typeof( Color ), "50,0,0,0" )]
		public Color PickerShadowColor {
			get {
				return pickerShadowColor;
			}
			set {
				pickerShadowColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether your picker are shadowed.
		/// </summary>
		[DefaultValue( true )]
		public bool PickerShadowed {
			get {
				return pickerShadowed;
			}
			set {
				pickerShadowed = value;
				Invalidate();
			}
		}

		#endregion

		#region Methods

		void GenerateColorAndBrightnessPalette()
		{
			double hue = 0, saturation = 0, brightness = 0;
			// Only hue and saturation are kept; brightness is discarded because the gradient
			// itself spans brightness from black to full.
			ImagingHelpers.RGBtoHSV( paletteColor.R, paletteColor.G, paletteColor.B, ref hue, ref saturation, ref brightness );
			SetColorBrightnessPalette( hue, saturation );
		}

		/// <summary>
		/// Generate the color and brightness palette.
		/// </summary>
		/// <param name="hue">The hue color to generate.</param>
		/// <param name="saturation">The saturation to generate.</param>
		public void SetColorBrightnessPalette( double hue, double saturation )
		{
			byte tr = 0, tg = 0, tb = 0;
			// Brightness is forced to 1 so that the gradient ends at the fullest version of the
			// hue; e.g. hue 0, saturation 1 gives pure red at the right edge.
			ImagingHelpers.HSVtoRGB( hue, saturation, 1, ref tr, ref tg, ref tb );
			Color color = Color.FromArgb( tr, tg, tb );
			// Overwrites paletteColor with the normalized colour, so PaletteColor reads back at
			// full brightness rather than the value assigned.
			paletteColor = color;
			if ( colorBrightnessPalette != null ) {
				colorBrightnessPalette.Dispose();
			}
			// A 100x20 strip; GenerateBuffer stretches it to the client size, so the horizontal
			// position maps linearly onto brightness.
			colorBrightnessPalette = new Bitmap( 100, 20 );
			using ( Graphics gp = Graphics.FromImage( colorBrightnessPalette ) ) {
				gp.FillRectangle(	new LinearGradientBrush( Point.Empty, new Point( 100, 0 ), Color.Black, color ),
					new Rectangle( 0, 0, 100, 20 ) );
			}
			GenerateBuffer();
		}

		void GenerateColorAndSaturationPalette()
		{
			double hue = 0, saturation = 0, brightness = 0;
			// Only hue and brightness are kept; the gradient supplies saturation, running from
			// gray to the fully saturated colour.
			ImagingHelpers.RGBtoHSV( paletteColor.R, paletteColor.G, paletteColor.B, ref hue, ref saturation, ref brightness );
			SetColorSaturationPalette( hue, brightness );
		}

		/// <summary>
		/// Generate the color and saturation palette.
		/// </summary>
		/// <param name="hue">The hue color to generate.</param>
		/// <param name="brightness">The brightness to generate.</param>
		public void SetColorSaturationPalette( double hue, double brightness )
		{
			byte tr = 0, tg = 0, tb = 0;
			// Saturation is forced to 1 so that the right edge of the strip is the fully saturated
			// hue at the given brightness.
			ImagingHelpers.HSVtoRGB( hue, 1, brightness, ref tr, ref tg, ref tb );
			Color color = Color.FromArgb( tr, tg, tb );
			paletteColor = color;
			if ( colorSaturationPalette != null )
				colorSaturationPalette.Dispose();
			colorSaturationPalette = new Bitmap( 100, 20 );
			using ( Graphics gp = Graphics.FromImage( colorSaturationPalette ) ) {
				gp.FillRectangle(	new LinearGradientBrush( Point.Empty, new Point( 100, 0 ), Color.Gray, color ),
					new Rectangle( 0, 0, 100, 20 ) );
			}
			GenerateBuffer();
		}

		/// <summary>
		/// Gets the default size of the control.
		/// </summary>
		protected override Size DefaultSize {
			get {
				return PaletteBitmap.Size;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing ) {
				if ( bufferBitmap != null ) {
					bufferBitmap.Dispose();
				}
				if ( bufferBitmapDisabled != null ) {
					bufferBitmapDisabled.Dispose();
				}
				if ( colorBrightnessPalette != null ) {
					colorBrightnessPalette.Dispose();
				}
				if ( colorSaturationPalette != null ) {
					colorSaturationPalette.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.MouseClick"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data</param>
		protected override void OnMouseClick( MouseEventArgs e )
		{
			base.OnMouseClick( e );
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.MouseDown"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data</param>
		protected override void OnMouseDown( MouseEventArgs e )
		{
			// Records the press so that OnMouseMove keeps picking while the button is held, giving
			// drag selection.
			mouseButtonDown = true;
			PickColor( e.Location );
			base.OnMouseDown( e );
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.MouseMove"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data</param>
		protected override void OnMouseMove( MouseEventArgs e )
		{
			if ( mouseButtonDown ) {
				PickColor( e.Location );
			}
			base.OnMouseMove( e );
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.MouseUp"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data</param>
		protected override void OnMouseUp( MouseEventArgs e )
		{
			mouseButtonDown = false;
			base.OnMouseUp( e );
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.Paint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
		protected override void OnPaint( PaintEventArgs e )
		{
			if ( bufferBitmap != null ) {
				if ( Enabled ) {
					e.Graphics.DrawImageUnscaled( bufferBitmap, Point.Empty );
				} else if ( bufferBitmapDisabled != null ) {
					e.Graphics.DrawImageUnscaled( bufferBitmapDisabled, Point.Empty );
				}
				// picker
				Pen pen = new Pen( pickerColor, pickerWidth );
				Pen penShadow = new Pen( pickerShadowColor, pickerWidth );
				switch ( pickerType ) {
					case PickerTypes.Circle:
						if ( pickerShadowed ) {
							// The shadow is offset by one pixel right and down and drawn before
							// the picker so that the picker stays on top. With radius 10 at
							// (50,50), the circle's box starts at (45,45) and is 10x10 in size, so
							// the radius value acts as the diameter.
							e.Graphics.DrawEllipse( penShadow, new Rectangle( new Point( pickedLocation.X - pickerRaduis / 2 + 1, pickedLocation.Y - pickerRaduis / 2 + 1 ), new Size( pickerRaduis, pickerRaduis ) ) );
						}
						e.Graphics.DrawEllipse( pen, new Rectangle( new Point( pickedLocation.X - pickerRaduis / 2, pickedLocation.Y - pickerRaduis / 2 ), new Size( pickerRaduis, pickerRaduis ) ) );
						break;
					case PickerTypes.Line:
						if ( pickerShadowed )
							e.Graphics.DrawLine( penShadow, new Point( pickedLocation.X + 1, 0 ), new Point( pickedLocation.X + 1, ClientRectangle.Height ) );
						e.Graphics.DrawLine( pen, new Point( pickedLocation.X, 0 ), new Point( pickedLocation.X, ClientRectangle.Height ) );
						break;
				}
				pen.Dispose();
				penShadow.Dispose();
			} else {
				base.OnPaint( e );
			}
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.Resize"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnResize( EventArgs e )
		{
			// The buffer must match the client size because PickColor indexes it with client
			// coordinates.
			GenerateBuffer();
			base.OnResize( e );
		}

		/// <summary>
		/// Picks the color from the offsetted location.
		/// </summary>
		/// <param name="pickLocation">The offsetted location.</param>
		/// <returns>
		/// A <see cref="System.Drawing.Color"/> that represents the color of given pixel.
		/// </returns>
		public Color PickColor( Point pickLocation )
		{
			// Returns Color.Empty without raising events when there is no buffer or while
			// initializing.
			if ( bufferBitmap != null && !initializing ) {
				// Clamps to the client area so that GetPixel stays in range while a drag leaves
				// the control; e.g. X = -5 becomes 0 and X = Width becomes Width - 1.
				if ( pickLocation.X < 0 )
					pickLocation.X = 0;
				if ( pickLocation.X > ClientRectangle.Width - 1 )
					pickLocation.X = ClientRectangle.Width - 1;
				if ( pickLocation.Y < 0 )
					pickLocation.Y = 0;
				if ( pickLocation.Y > ClientRectangle.Height - 1 )
					pickLocation.Y = ClientRectangle.Height - 1;
				Color tempPick = bufferBitmap.GetPixel( pickLocation.X, pickLocation.Y );
				if ( tempPick != pickedColor ) {
					pickedColor = tempPick;
					if ( !initializing ) {
						OnPickedColorChanged( this, EventArgs.Empty );
					}
				}
				// The location event is raised independently of the colour event, so moving across
				// a uniform area raises only PickedLocationChanged.
				if (pickedLocation != pickLocation) {
					pickedLocation = pickLocation;
					OnPickedLocationChanged( this, EventArgs.Empty );
				}
				// Repaints even if nothing changed, so the picker marker follows the mouse.
				Invalidate();
				return pickedColor;
			}
			else {
				return Color.Empty;
			}

		}

		void GenerateBuffer()
		{
			// Old buffers are released before they are replaced, since a new one is built on every
			// resize and palette change.
			Memory.DisposeObject( bufferBitmap );
			Memory.DisposeObject( bufferBitmapDisabled );
			if ( PaletteBitmap != null && ClientRectangle.Width > 0 && ClientRectangle.Height > 0 ) {
				// Skipped if the client area has zero width or height, because a Bitmap needs
				// positive dimensions.
				bufferBitmap = new Bitmap( ClientRectangle.Width, ClientRectangle.Height );
				using ( Graphics g = Graphics.FromImage( bufferBitmap ) ) {
					// Nearest-neighbour scaling keeps the palette's pixel colours exact, so the
					// colours that are picked are colours that exist in the palette.
					g.InterpolationMode = InterpolationMode.NearestNeighbor;
					ImageAttributes ia = new ImageAttributes();
					// TileFlipXY mirrors edge pixels instead of blending them with transparency,
					// which avoids faded borders when stretching.
					ia.SetWrapMode( WrapMode.TileFlipXY );
					g.DrawImage( PaletteBitmap, ClientRectangle, 0, 0, PaletteBitmap.Width, PaletteBitmap.Height, GraphicsUnit.Pixel, ia );
				}
				bufferBitmapDisabled = bufferBitmap.Clone() as Bitmap;
				ImagingHelpers.ApplyEmboss( bufferBitmapDisabled, 1, 0.75f, 0.5f, false, new Rectangle( 0, 0, bufferBitmapDisabled.Width, bufferBitmapDisabled.Height ) );
			}
			else {
				bufferBitmap = null;
				bufferBitmapDisabled = null;
			}
			Invalidate();
		}

		/// <summary>
		/// Occurs when the pascolor has changed.
		/// </summary>
		public event EventHandler PickedColorChanged {
			// Lock-free add: the handler is combined with a snapshot and swapped in only if the
			// field still holds that snapshot; otherwise the loop retries with the new value.
			add {
				EventHandler enventHandler = pickedColorChanged;
				EventHandler previous;
				do {
					previous = enventHandler;
					EventHandler de = (EventHandler)Delegate.Combine(previous, value);
					enventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref pickedColorChanged, de, previous);
				} while (enventHandler != previous);
			}
			remove {
				EventHandler enventHandler = pickedColorChanged;
				EventHandler previous;
				do {
					previous = enventHandler;
					EventHandler de = (EventHandler)Delegate.Remove(previous, value);
					enventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref pickedColorChanged, de, previous);
				} while (enventHandler != previous);
			}
		}

		/// <summary>
		/// Occurs when the pasloction has changed.
		/// </summary>
		public event EventHandler PickedLocationChanged {
			add {
				EventHandler enventHandler = pickedLocationChanged;
				EventHandler previous;
				do {
					previous = enventHandler;
					EventHandler de = (EventHandler)Delegate.Combine(previous, value);
					enventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref pickedLocationChanged, de, previous);
				} while (enventHandler != previous);
			}
			remove {
				EventHandler enventHandler = pickedLocationChanged;
				EventHandler previous;
				do {
					previous = enventHandler;
					EventHandler de = (EventHandler)Delegate.Remove(previous, value);
					enventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref pickedLocationChanged, de, previous);
				} while (enventHandler != previous);
			}
		}

		void OnPickedColorChanged( object sender, EventArgs e )
		{
			if ( pickedColorChanged != null ) {
				pickedColorChanged( sender, e );
			}
		}

		void OnPickedLocationChanged( object sender, EventArgs e )
		{
			if ( pickedLocationChanged != null ) {
				pickedLocationChanged( sender, e );
			}
		}

		/// <summary>
		/// Tells the designer to set the such as Size property.
		/// </summary>
		public void SetDefaultSize()
		{
			// Throws when PaletteBitmap is null, for example for a generated palette that has not
			// been built yet.
			Size = PaletteBitmap.Size;
		}

		#endregion

		#region ISupportInitialize Member

		/// <summary>
		/// Implements the System.ComponentModel.ISupportInitialize.BeginInit method.
		/// </summary>
		public void BeginInit()
		{
			initializing = true;
		}

		/// <summary>
		/// Determines the control is initializing.
		/// </summary>
		public void EndInit()
		{
			// Samples the colour once all properties are set, after initializing is cleared so
			// that PickColor is not skipped; the colour handlers are held back meanwhile, so no
			// colour change event is raised during EndInit.
			EventHandler handlers = pickedColorChanged;
			pickedColorChanged = null;
			initializing = false;
			PickColor( pickedLocation );
			pickedColorChanged = handlers;
		}

		#endregion
	}
}
