using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using Dranefen.General;

namespace Dranefen.GUI
{
    /// <summary>
    /// Base Class for TrackBars.
    /// </summary>
    [DefaultEvent("ValueChanged")]
    [ToolboxItem(false)]
    public class TrackBarBase : BaseControl
    {
        private int value;
        private int largeChange = 5;
        private byte lineRulerThickness = 1;
        private int maximum = 10;
        private int minimum = 0;
        private ControlButtonPositions controlButtonPosition = ControlButtonPositions.Near;
        private Color rulersColor = Color.Empty;
        private RulerTypes rulersType = RulerTypes.Values;
        private string valuesFormat = "{0}";
        private bool raiseValueChangedOnMouseMove = true;
        /// <summary>
        /// The start ControlButton position when pressing Mouse Button Down.
        /// </summary>
        protected Point MouseStartPosition;

        /// <summary>
        /// The ControlButton of TrackBar.
        /// </summary>
        protected Button ControlButton = new Button();
        /// <summary>
        /// The ControlButton in State 0 (Near) Path.
        /// </summary>
        protected string ButtonNearPath;
        /// <summary>
        /// The ControlButton in State 1 (Center) Path.
        /// </summary>
        protected string ButtonCenterPath;
        /// <summary>
        /// The ControlButton in State 2 (Far) Path.
        /// </summary>
        protected string ButtonFarPath;
        /// <summary>
        /// The Background Bitmap of TrackBar.
        /// </summary>
        protected Bitmap RulersBitmap;
        /// <summary>
        /// The position of Background in BackColor bitmap.
        /// </summary>
        protected Point BackColorPosition = new Point(1, 1);
        /// <summary>
        /// The Track Near parts Bitmap.
        /// </summary>
        protected Bitmap TrackNearBitmap;
        /// <summary>
        /// The Track Center part Bitmap.
        /// </summary>
        protected Bitmap TrackCenterBitmap;
        /// <summary>
        /// The Track Far part Bitmap.
        /// </summary>
        protected Bitmap TrackFarBitmap;
        /// <summary>
        /// The Timer for moving ControlButton when Mouse Down.
        /// </summary>
        protected Timer MouseDownTimer = new Timer();
        /// <summary>
        /// The Timer that starts MouseDownTimer after MouseDownDelay.
        /// </summary>
        protected Timer MouseDownDelayTimer = new Timer();
        /// <summary>
        /// The delay time, in milliseconds, for Mouse Down's action.
        /// </summary>
        public int MouseDownDelay = 500;
        /// <summary>
        /// The MouseEventArgs of Last MousedDown.
        /// </summary>
        protected MouseEventArgs MouseDownEventArgs;
        /// <summary>
        /// Direction of ControlButtonMouseDown event.
        /// </summary>
        protected ControlButtonPositions MouseDownDirection;
        /// <summary>
        /// Sets if TrackBar is Moving or not!
        /// </summary>
        protected bool m_Moving;
        /// <summary>
        /// The structure of ControlButton Bounds.
        /// </summary>
        public TrackBounds ControlButtonBounds;
        // The Custom Values for TrackBar
        private string[] customValues;
        // The ImageList of TarckBar
        private ImagesList imageList;

        /// <summary>
        /// Creates a new instance of TrackBarBase.
        /// </summary>
        public TrackBarBase()
		{
            // The control draws its value as rulers, not as text, so text drawing is switched off.
            ShowText = false;
            ControlButton.MouseDown += new MouseEventHandler(this.ControlButton_MouseDown);
            ControlButton.MouseMove += new MouseEventHandler(this.ControlButton_MouseMove);
            ControlButton.MouseUp += new MouseEventHandler(this.ControlButton_MouseUp);
            ControlButton.KeyDown += new KeyEventHandler(this.ControlButton_KeyDown);
            ControlButton.KeyUp += new KeyEventHandler(this.ControlButton_KeyUp);
            // The button needs its skin and size before it is added and positioned; ChangeButton
            // also uses the skin paths read from the skin data.
            ChangeButton();
            Controls.Add(ControlButton);
            // MouseDownSpeed is read once here, so later changes to the system keyboard speed do
            // not reach the timer.
            MouseDownTimer.Interval = MouseDownSpeed;
            // MouseDownDelay is copied once here; changing the public field later leaves this
            // timer interval unchanged.
            MouseDownDelayTimer.Interval = MouseDownDelay;
            MouseDownTimer.Tick += new EventHandler(MouseDownTimerTick);
            MouseDownDelayTimer.Tick += new EventHandler(MouseDownDelayTimerTick);
        }

        /// <summary>
        /// Gets and Sets CustomValues.
        /// </summary>
        public string[] CustomValues
        {
            get { return customValues; }
            set
            {
                customValues = value;
                CreateRulersBitmap();
                Invalidate();
            }
        }
        /// <summary>
        /// Gets and Sets ImageList.
        /// </summary>
        public ImagesList ImageList
        {
            get { return imageList; }
            set
            {
                imageList = value;
                CreateRulersBitmap();
                Invalidate();
            }
        }
        /// <summary>
        /// Gets MouseDownSpeed.
        /// </summary>
        public int MouseDownSpeed
        {
            get
            {
                int M = SystemInformation.KeyboardSpeed;
                // A zero from the system keyboard speed would make a zero timer interval, so 30 ms
                // is used in that case.
                return M > 0 ? M : 30;
            }
        }
        /// <summary>
        /// Gets and Sets TrackBar's Curren Value.
        /// </summary>
        [DefaultValue(0)]
        public int Value
        {
            get { return this.value; }
            set
            {
                // Out-of-range input is clamped, not rejected: with Minimum 0 and Maximum 10,
                // setting 15 stores 10 and setting -3 stores 0.
                if (value < minimum)
                    value = minimum;
                else if (value > maximum)
                    value = maximum;
                // Only a real change moves the button and raises ValueChanged, so assigning the
                // current value again does nothing.
                if (this.value != value)
                {
                    this.value = value;
                    RepositionControlButton();
                    // While the button is dragged and RaiseValueChangedOnMouseMove is false, the
                    // event is held back here and raised once from ControlButton_MouseUp instead.
                    if (RaiseValueChangedOnMouseMove || !m_Moving)
                        OnValueChanged(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Gets and Sets the LargeChange.
        /// <para>The value to be added to or subtracted from Control Buttion
        /// on Mouse Down on Track Near and Far parts.</para>
        /// </summary>
        [DefaultValue(5)]
        public int LargeChange
        {
            get { return largeChange; }
            set { largeChange = value; }
        }
        /// <summary>
        /// Gets and Sets LineRulerThickness.
        /// </summary>
        [DefaultValue(1)]
        public byte LineRulerThickness
        {
            get { return lineRulerThickness; }
            set
            {
                if (lineRulerThickness != value)
                {
                    lineRulerThickness = value;
                    CreateRulersBitmap();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets and Sets TrackBar's Maximum value.
        /// </summary>
        [DefaultValue(10)]
        public int Maximum
        {
            get { return maximum; }
            set
            {
                // Maximum must stay strictly above Minimum; an equal or lower value is ignored
                // silently, so a range like 0..0 cannot be set.
                if ((value > minimum) && (value != maximum))
                {
                    maximum = value;
                    // The current value is pulled down before the rulers are rebuilt, so the
                    // button never sits past the new limit.
                    if (Value > maximum)
                        Value = maximum;
                    CreateRulersBitmap();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets and Sets TrackBar's Minimum value.
        /// </summary>
        [DefaultValue(0)]
        public int Minimum
        {
            get { return minimum; }
            set
            {
                // Minimum must stay strictly below Maximum; an equal or higher value is ignored
                // silently, so when moving both limits upward set Maximum first.
                if ((value < maximum) && (value != minimum))
                {
                    minimum = value;
                    // The current value is raised before the rulers are rebuilt, so the button
                    // never sits below the new limit.
                    if (Value < minimum)
                        Value = minimum;
                    CreateRulersBitmap();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets TrackBar's current value in string format.
        /// </summary>
        public override string Text { get { return Value.ToString(); } }
        /// <summary>
        /// Gets and Sets ControlButton Position relative to track's bounds.
        /// </summary>
        [DefaultValue(ControlButtonPositions.Near)]
        public ControlButtonPositions ControlButtonPosition
        {
            get { return controlButtonPosition; }
            set
            {
                if (controlButtonPosition != value)
                {
                    controlButtonPosition = value;
                    ChangeButton();
                    RepositionControlButton();
                    CreateRulersBitmap();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets and Sets RulerBars' Color.
        /// </summary>
        [DefaultValue(typeof(Color), "")]
        public Color RulersColor
        {
            // An empty colour means "follow ForeColor", so the rulers track the text colour until
            // a colour is set explicitly.
            get { return rulersColor != Color.Empty ? rulersColor : ForeColor; }
            set
            {
                if (rulersColor != value)
                {
                    rulersColor = value;
                    CreateRulersBitmap();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets and Sets TrackBar's Rulers Type.
        /// </summary>
        [DefaultValue(RulerTypes.Values)]
        public RulerTypes RulersType
        {
            get { return rulersType; }
            set
            {
                if (rulersType != value)
                {
                    // CustomValues can only be chosen after the CustomValues array is set;
                    // otherwise the request is dropped and the previous type stays.
                    if ((value == RulerTypes.CustomValues) && (CustomValues == null))
                        return;
                    rulersType = value;
                    CreateRulersBitmap();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets and Sets ValuesFormat for Rulers.
        /// </summary>
        public string ValuesFormat
        {
            get { return valuesFormat; }
            set
            {
                if (valuesFormat != value)
                {
                    valuesFormat = value;
                    CreateRulersBitmap();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets and Sets if Shadow should be drawn or not.
        /// </summary>
        public override ExpandedBoolean ShadowEnabled
        {
            get { return base.ShadowEnabled; }
            set
            {
                if (ShadowEnabled != value)
                {
                    base.ShadowEnabled = value;
                    CreateRulersBitmap();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets and Sets Shadow's offset.
        /// </summary>
        public override Point ShadowOffset
        {
            get { return base.ShadowOffset; }
            set
            {
                if (value != base.ShadowOffset)
                {
                    base.ShadowOffset = value;
                    CreateRulersBitmap();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets and Sets Shadow's color.
        /// </summary>
        public override Color ShadowColor
        {
            get { return base.ShadowColor; }
            set
            {
                if (value != base.ShadowColor)
                {
                    base.ShadowColor = value;
                    CreateRulersBitmap();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets and Sets Background Text Font.
        /// </summary>
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                if (value != base.Font)
                {
                    base.Font = value;
                    CreateRulersBitmap();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Sets if ValueChanged Event should raise when MouseMove or not.
        /// </summary>
        [DefaultValue(true)]
        public bool RaiseValueChangedOnMouseMove
        {
            get { return raiseValueChangedOnMouseMove; }
            set { raiseValueChangedOnMouseMove = value; }
        }
        /// <summary>
        /// Gets CustomValue on current Value's position.
        /// </summary>
        [Browsable(false)]
        public string CustomValue { get { return GetCustomValue(Value); } }
        #region Methodes
        /// <summary>
        /// Assigns the skin of the selected position to ControlButton.
        /// </summary>
        protected void ChangeButton()
        {
            // The button takes its picture from the path for the current position, so the paths
            // must be read before this runs or the button gets no skin.
            ControlButton.SkinType = SkinType.Custom;
            switch (ControlButtonPosition)
            {
                case ControlButtonPositions.Near:
                    ControlButton.SkinPath = ButtonNearPath;
                    break;
                case ControlButtonPositions.Center:
                    ControlButton.SkinPath = ButtonCenterPath;
                    break;
                case ControlButtonPositions.Far:
                    ControlButton.SkinPath = ButtonFarPath;
                    break;
            }
            // Size comes from the skin just assigned, so it must follow the SkinPath switch.
            ControlButton.Size = ControlButton.TakeSizeFromSkin();
            ControlButton.BackColor = Color.Transparent;
        }
        /// <summary>
        /// When Key is Down send it to TrackBar's ControlButton Events.
        /// </summary>
        protected virtual void ControlButton_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(sender, e);
        }
        /// <summary>
        /// When Key is Up send it to TrackBar's ControlButton Events.
        /// </summary>
        protected virtual void ControlButton_KeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(sender, e);
        }
        /// <summary>
        /// Saves the start position to MouseStartPosition and Raises OnControlButtonMouseDown.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">MouseEventArgs of TrackBar's ControlButton.</param>
        protected virtual void ControlButton_MouseDown(object sender, MouseEventArgs e)
        {
            // m_Moving is set before the event is raised so that Value changes made during the
            // drag obey RaiseValueChangedOnMouseMove.
            m_Moving = true;
            MouseStartPosition = e.Location;
            OnControlButtonMouseDown(this, e);
        }
        /// <summary>
        /// The derived classes know what to do when ControlButton is moved.
        /// </summary>
        protected virtual void ControlButton_MouseMove(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Ends moving, Raises OnValueChanged and OnControlButtonMouseUp.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The MouseEventArgs of ControlButton.</param>
        protected virtual void ControlButton_MouseUp(object sender, MouseEventArgs e)
        {
            // The drag ends before ValueChanged is raised, so handlers see the control at rest.
            m_Moving = false;
            // This makes up for the events held back by the Value setter during the drag; it is
            // raised even if the value did not change.
            if (!RaiseValueChangedOnMouseMove)
                OnValueChanged(sender, e);
            OnControlButtonMouseUp(this, e);
        }
        /// <summary>
        /// The derived classes know how to create RulersBitmap.
        /// </summary>
        protected virtual void CreateRulersBitmap()
        {
        }
        /// <summary>
        /// The derived classes know what to do on MouseDown action on Track parts.
        /// </summary>
        protected virtual void DoMouseDown(MouseEventArgs mevent)
        {
        }
        /// <summary>
        /// This is to call MouseDownTimer after MouseDownDelay.
        /// </summary>
        protected void MouseDownDelayTimerTick(object sender, EventArgs e)
        {
            // The repeat timer starts only when a mouse-down was recorded; MouseDownEventArgs is
            // left to the derived classes to set.
            if (MouseDownEventArgs != null)
                MouseDownTimer.Start();
        }
        /// <summary>
        /// This is to call DoMouseDown each interval.
        /// </summary>
        protected void MouseDownTimerTick(object sender, EventArgs e)
        {
            // Repeats the track click every MouseDownSpeed milliseconds until the timer is
            // stopped.
            DoMouseDown(MouseDownEventArgs);
        }
        /// <summary>
        /// Calls base implementation.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
        }
        /// <summary>
        /// Draws RulersBitmap.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            // The rulers are drawn over the base painting at the top left, unscaled, so the bitmap
            // must already match the current size.
            if (RulersBitmap != null)
                pevent.Graphics.DrawImageUnscaled(RulersBitmap, Point.Empty);
        }
        /// <summary>
        /// Recalculates ControlButton position and create Ruler bitmap on resize.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // The button is placed and the rulers rebuilt for the new size before resize handlers
            // run.
            RepositionControlButton();
            CreateRulersBitmap();
            base.OnResize(e);
        }
        /// <summary>
        /// Read Data of a XmlNode of a ControlButton.
        /// </summary>
        /// <param name="buttonData">The XmlNode of ControlButton.</param>
        protected void ReadButtonData(XmlNode buttonData)
        {
            // Unknown child elements are skipped, so a skin file may carry extra entries.
            for (XmlNode element = buttonData.FirstChild; element != null; element = element.NextSibling)
            {
                switch (element.Name)
                {
                    case "Near":
                        ButtonNearPath = element.InnerText;
                        break;
                    case "Center":
                        ButtonCenterPath = element.InnerText;
                        break;
                    case "Far":
                        ButtonFarPath = element.InnerText;
                        break;
                    case "RulersColor":
                        // Each setter below rebuilds the rulers, so reading a skin may redraw
                        // several times.
                        RulersColor = Conversions.ParseColor(element.InnerText);
                        break;
                    case "RulersType":
                        // Only Lines and Values can come from a skin; other text leaves the ruler
                        // type as it is.
                        switch (element.InnerText)
                        {
                            case "Lines":
                                RulersType = RulerTypes.Lines;
                                break;
                            case "Values":
                                RulersType = RulerTypes.Values;
                                break;
                        }
                        break;
                    case "LineRulerThickness":
                        // Byte.Parse throws on text that is not a number from 0 to 255, which
                        // stops the rest of the skin from being read.
                        LineRulerThickness = Byte.Parse(element.InnerText);
                        break;
                    case "Bounds":
                        // The two numbers of the point are the near and far bounds, stored as X
                        // and Y.
                        Point p = Conversions.ParsePoint(element.InnerText);
                        ControlButtonBounds.Near = p.X;
                        ControlButtonBounds.Far = p.Y;
                        break;
                }
            }
        }
        /// <summary>
        /// Read ControlButton and TrackBar's Specific Data from XmlNode of TrackBarControl.
        /// </summary>
        /// <param name="typeData">The SubNode "Type".</param>
        protected override void ReadTypeData(XmlNode typeData)
        {
            for (XmlNode element = typeData.FirstChild; element != null; element = element.NextSibling)
            {
                switch (element.Name)
                {
                    case "Button":
                        ReadButtonData(element);
                        break;
                    case "BackColor":
                        BackColorPosition = Conversions.ParsePoint(element.InnerText);
                        break;
                    case "Track":
                        ReadTrackData(element);
                        break;
                }
            }
        }
        /// <summary>
        /// Read TrackBar's Track Data from a SubNode of SkinBitmap.
        /// </summary>
        /// <param name="trackNode">The SubNode "Track".</param>
        protected void ReadTrackData(XmlNode trackNode)
        {
            for (XmlNode element = trackNode.FirstChild; element != null; element = element.NextSibling)
            {
                switch (element.Name)
                {
                    case "NearTrack":
                        // Each track part is cut from the shared skin bitmap by the rectangle
                        // given in the skin.
                        TrackNearBitmap = CropImage(CurrentStructure.SkinBitmap, Conversions.ParseRectangle(element.InnerText), Point.Empty);
                        break;
                    case "CenterTrack":
                        TrackCenterBitmap = CropImage(CurrentStructure.SkinBitmap, Conversions.ParseRectangle(element.InnerText), Point.Empty);
                        break;
                    case "FarTrack":
                        TrackFarBitmap = CropImage(CurrentStructure.SkinBitmap, Conversions.ParseRectangle(element.InnerText), Point.Empty);
                        break;
                }
            }
        }
        /// <summary>
        /// The deliver class know how to reposition ControlButton.
        /// </summary>
        protected virtual void RepositionControlButton()
        {
        }
        /// <summary>
        /// Loads the current Skin and reassigns ControlButton's skin.
        /// </summary>
        public override void LoadSkin()
        {
            base.LoadSkin();
            // LoadSkin can run from the base constructor before the field initialiser creates
            // ControlButton, so a null button is skipped here.
            if (ControlButton != null)
                ChangeButton();
        }
        /// <summary>
        /// Gets CustomValue on an special index.
        /// </summary>
        /// <param name="index">The index of Value.</param>
        protected string GetCustomValue(int index)
        {
            // The array is indexed from Minimum: with Minimum 5 and three custom values, indexes 5
            // to 7 give entries and 8 gives an empty string. CustomValues must not be null here.
            if (index - Minimum < CustomValues.Length)
                return String.Format(ValuesFormat, CustomValues[index - Minimum]);
            return String.Empty;
        }
        /// <summary>
        /// Gets Image on a special index.
        /// </summary>
        /// <param name="index">The index of Value.</param>
        protected Bitmap GetImage(int index)
        {
            // Indexed from Minimum like GetCustomValue; a value past the last image gives null,
            // and ImageList must be set.
            if (index - Minimum < ImageList.Images.Length)
                return imageList.Images[index - Minimum].Image;
            return null;
        }
        /// <summary>
        /// Releases the resources used by this control.
        /// </summary>
        /// <param name="disposing"><c>true</c> if managed and unmanaged resources should be disposed; otherwise, <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            // The bitmaps, timers and image list are released on every call, whatever disposing
            // is, and before the base releases the control.
            Memory.DisposeObject(RulersBitmap);
            Memory.DisposeObject(TrackNearBitmap);
            Memory.DisposeObject(TrackCenterBitmap);
            Memory.DisposeObject(TrackFarBitmap);
            Memory.DisposeObject(MouseDownTimer);
            Memory.DisposeObject(MouseDownDelayTimer);
            Memory.DisposeObject(imageList);
            // Dropping the reference lets the custom values be freed with the control.
            customValues = null;
            base.Dispose(disposing);
        }
        #endregion Methodes

        /// <summary>
        /// When Value is Changed.
        /// </summary>
        public event ValueChangedHandler ValueChanged;
        /// <summary>
        /// Raises ValueChanged event.
        /// </summary>
        protected virtual void OnValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(sender, e);
        }
        // When MouseDown on ControlButton.
        public event ControlButtonMouseDownHandler ControlButtonMouseDown;
        // Raises OnControlButtonMouseDown event.
        protected virtual void OnControlButtonMouseDown(object sender, MouseEventArgs e)
        {
            if (ControlButtonMouseDown != null)
                ControlButtonMouseDown(sender, e);
        }
        // When MouseUp on ControlButton.
        public event ControlButtonMouseUpHandler ControlButtonMouseUp;
        // Raises OnControlButtonMouseUp event.
        protected virtual void OnControlButtonMouseUp(object sender, MouseEventArgs e)
        {
            if (ControlButtonMouseUp != null)
                ControlButtonMouseUp(sender, e);
        }
        // When KeyDown on ControlButton.
        public event KeyEventHandler KeyDown;
        // Raises OnKeyDown event.
        protected virtual void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (KeyDown != null)
                KeyDown(sender, e);
        }
        // When KeyUp on ControlButton.
        public event KeyEventHandler KeyUp;
        // Raises OnKeyUp event.
        protected virtual void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (KeyUp != null)
                KeyUp(sender, e);
        }
        /// <summary>
        /// When Track in in Moving mode.
        /// </summary>
        public event EventHandler TrackScrolling;
        /// <summary>
        /// Raises TrackScrolling event.
        /// </summary>
        protected void OnTrackScrolling(object sender, EventArgs e)
        {
            if (TrackScrolling != null)
                TrackScrolling(sender, e);
        }
        /// <summary>
        /// Applies base color and redraws the control button.
        /// </summary>
        protected override void ApplyBaseColor()
        {
            base.ApplyBaseColor();
            // The button is a child control, so it needs its own redraw to show the new base
            // colour.
            ControlButton.Invalidate();
        }

        /// <summary>
        /// Handler of ValueChanged event.
        /// </summary>
        public delegate void ValueChangedHandler(object sender, EventArgs e);
        /// <summary>
        /// Handler of ControlButtonMouseDown event.
        /// </summary>
        public delegate void ControlButtonMouseDownHandler(object sender, MouseEventArgs e);
        /// <summary>
        /// Handler of ControlButtonMouseUp event.
        /// </summary>
        public delegate void ControlButtonMouseUpHandler(object sender, MouseEventArgs e);
        /// <summary>
        /// Determines ControlButton Position.
        /// </summary>
        public enum ControlButtonPositions
        {
            Near,
            Center,
            Far,
            Thin
        }
        /// <summary>
        /// Determine TrackBars' Ruler Type.
        /// </summary>
        public enum RulerTypes
        {
            Lines,
            Values,
            CustomValues,
            ImageList,
            None,
            Auto,
            Both,
            Bottom,
            BottomDashes,
            BottomLeft,
            BottomRight,
            Composite,
            Custom,
            DownSide,
            Inside,
            LabelledUppertDashes,
            Left,
            Line,
            LineRuler,
            LinesAlnig,
            MarkerBottomRight,
            MarkerTopLeft,
            MinimalRule,
            Right,
            SmallRulers,
            Ticks,
            Top,
            TopLeft,
            TopRight
        }
        /// <summary>
        /// Structure of Track Bounds.
        /// </summary>
        public struct TrackBounds
        {
            /// <summary>
            /// Near bound.
            /// </summary>
            public int Near;
            /// <summary>
            /// Far bound.
            /// </summary>
            public int Far;
        }
    }
}
