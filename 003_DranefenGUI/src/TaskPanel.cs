namespace Dranefen.GUI
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Xml;
	using Dranefen.General;
	using Dranefen.General.Windows;

	/// <summary>
	/// A task panel.
	/// </summary>
	[Designer(typeof(Dranefen.GUI.Design.PanelDesigner))]
    [ToolboxItem(true)]
    public class TaskPanel : Panel, ISupportInitialize
	{
		private GraphicButton stateButton;
		private GraphicButton stateButtonActive;
		private GraphicButton closeButton;
		private int openHeight;
		private string defaultSkinPath = "Skin_Data_TaskPanel";
		private int closedHeight;
		private float startHeight;
		private int tweenForce = 4;
		private int effectTime = 1000;
		private int effectStartTime;
		private Tween.TweenType tweenType = Tween.TweenType.EaseOut;
		private bool enableResize;
		private bool enableMove;
		private bool enableClose;
		private Size minimumSize;
		private StateTypes state = StateTypes.Open;
		private bool initializing;
		private ControlStates stateButtonState = ControlStates.Normal;
		private ControlStates closeButtonState = ControlStates.Normal;
		private ControlStates lastStateButtonState = ControlStates.Normal;
		private ControlStates lastCloseButtonState = ControlStates.Normal;
		private Color textColor = Color.Black;
		private Font textFont = SystemFonts.CaptionFont;
		private bool mouseTracking;
		private NativeMethods.TRACKMOUSEEVENT trackMouseEvent;
		private bool enableStateChange = true;
		private EventHandler stateChanged;
		private EventHandler close;

		/// <summary>
		/// Timer that drives the state change effect.
		/// </summary>
		protected Timer TaskPanelTimer = new Timer();

		/// <summary>
		/// Location of the state button, measured from the right edge of the panel.
		/// </summary>
		protected Point StateButtonLocation = default(Point);

		/// <summary>
		/// Location of the close button, measured from the right edge of the panel.
		/// </summary>
		protected Point CloseButtonLocation = default(Point);
		
		/// <summary>
		/// Initializes a new instance of the Dranefen.GUI.TaskPanel class.
		/// </summary>
		public TaskPanel()
		{
			ShowText = false;
			// The collapsed height is the minimum height. ChangeState refreshes it before each
			// close.
			this.closedHeight = this.MinimumSize.Height;
			// The animation timer follows the shared effect frame rate. SetEffectFPS
			// resynchronises it.
			this.TaskPanelTimer.Interval = this.EffectTimer.Interval;
			this.TaskPanelTimer.Tick += new EventHandler(this.TaskPanelTimerTick);
		}

		/// <summary>
		/// Gets the default skin directory path.
		/// </summary>
		protected override string DefaultSkinPath
		{
			get
			{
				// Under Inherit, the owning skinned form's task panel path wins if it has one.
				// Otherwise the built-in default path is used.
				if (this.SkinType == SkinType.Inherit && this.FindForm() is SkinnedForm)
				{
					SkinnedForm form = (SkinnedForm)this.FindForm();
					if (!string.IsNullOrEmpty(form.SkinDesign.TaskPanel.Path))
					{
						return form.SkinDesign.TaskPanel.Path;
					}
				}
				return this.defaultSkinPath;
			}
		}

		/// <summary>
		/// Gets the default base color.
		/// </summary>
		protected override Color DefaultBaseColor
		{
			get
			{
				// An inherited base color is taken from the form only when the form sets one.
				if (this.BaseColorType == SkinType.Inherit && this.FindForm() is SkinnedForm)
				{
					SkinnedForm form = (SkinnedForm)this.FindForm();
					if (form.SkinDesign.TaskPanel.BaseColor != Color.Empty)
					{
						return form.SkinDesign.TaskPanel.BaseColor;
					}
				}
				return base.DefaultBaseColor;
			}
		}
		
		/// <summary>
		/// Gets or sets the directory path of skin to use.
		/// </summary>
		[DefaultValue("Skin_Data_TaskPanel")]
		public override string SkinPath
		{
			get
			{
				return base.SkinPath;
			}
			set
			{
				base.SkinPath = value;
			}
		}
		
		/// <summary>
		/// Gets or sets which border of parent container the control is docked to, and determines how the control is resized with its parent.
		/// </summary>
		public override DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the user can resize the panel.
		/// </summary>
		[DefaultValue(false)]
		public bool EnableResize
		{
			get
			{
				return this.enableResize;
			}
			set
			{
				this.enableResize = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the user can move the panel.
		/// </summary>
		[DefaultValue(false)]
		public bool EnableMove
		{
			get
			{
				return this.enableMove;
			}
			set
			{
				this.enableMove = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether a close button is displayed on the panel and the user can close it.
		/// </summary>
		[DefaultValue(false)]
		public bool EnableClose
		{
			get
			{
				return this.enableClose;
			}
			set
			{
				this.enableClose = value;
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// Gets or sets the minimum size to which the panel can be resized.
		/// </summary>
		public override Size MinimumSize
		{
			get
			{
				return this.minimumSize;
			}
			set
			{
				Size defaultMinimumSize = this.DefaultMinimumSize;
				defaultMinimumSize.Width += (this.StateButtonLocation.X + this.stateButton.Size.Width);
				if ((value.Width >= defaultMinimumSize.Width) && (value.Height >= defaultMinimumSize.Height))
				{
					this.minimumSize = value;
				}
				else
				{
					this.minimumSize = defaultMinimumSize;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the panel's state.
		/// </summary>
		public StateTypes State
		{
			get
			{
				return this.state;
			}
			set
			{
				// && binds tighter than ||. A change is allowed when the state differs (or effects
				// are off) and state change is enabled; it is also always allowed while
				// initializing or in design mode. With effects off, assigning the current state
				// again still reruns ChangeState and raises StateChanged.
				if ((value != this.state || this.EffectsEnabled == ExpandedBoolean.False) && this.EnableStateChange || this.initializing || this.DesignMode)
				{
					this.state = value;
					if (!this.DesignMode)
					{
						// During initialization only the field is stored. EndInit applies a Closed
						// state once the final height is known.
						if (!this.initializing)
						{
							this.ChangeState();
							this.OnStateChanged(this, EventArgs.Empty);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the tween force. You can assign a value of 1 or more. The greater the value, the more powerful the effect.
		/// </summary>
		[DefaultValue(4)]
		public int TweenForce
		{
			get
			{
				return this.tweenForce;
			}
			set
			{
				if (value >= 1)
				{
					this.tweenForce = value;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets length of time the effect plays in milliseconds.
		/// </summary>
		[DefaultValue(1000)]
		public int EffectTime
		{
			get
			{
				return this.effectTime;
			}
			set
			{
				if (value > 0)
				{
					this.effectTime = value;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the panel's tween type.
		/// </summary>
		public Tween.TweenType TweenType
		{
			get
			{
				return this.tweenType;
			}
			set
			{
				this.tweenType = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the panel's state can be changed.
		/// </summary>
		[DefaultValue(true)]
		public bool EnableStateChange
		{
			// The panel can never be collapsed while docked, whatever the stored flag says.
			get
			{
				if (this.enableStateChange)
				{
					return this.Dock == DockStyle.None;
				}
				return false;
			}
			set
			{
				this.enableStateChange = value;
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// Gets or sets which portion of the text is aligned.
		/// </summary>
		[DefaultValue(typeof(ContentAlignment), "MiddleLeft")]
		public override ContentAlignment TextAlign
		{
			get
			{
				return base.TextAlign;
			}
			set
			{
				base.TextAlign = value;
			}
		}
		
		/// <summary>
		/// Releases the unmanaged resources used by the System.Windows.Forms.Control and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The three button images come from skin data.
				this.stateButton.Dispose();
				this.stateButtonActive.Dispose();
				this.closeButton.Dispose();
				if (this.textFont != null)
				{
					this.textFont.Dispose();
				}
				if (this.TaskPanelTimer != null)
				{
					this.TaskPanelTimer.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Read control data in skin design file.
		/// </summary>
		protected override void ReadTypeData(XmlNode typeData)
		{
			// Unknown child elements are ignored. Later duplicates overwrite earlier ones.
			for (XmlNode typedata = typeData.FirstChild; typedata != null; typedata = typedata.NextSibling)
			{
				switch (typedata.Name)
				{
					case "Font":
						this.ReadFontData(typedata, ref this.textFont, ref this.textColor);
						break;
					case "StateButtonLocation":
						this.StateButtonLocation = Conversions.ParsePoint(typedata.InnerText);
						break;
					case "CloseButtonLocation":
						this.CloseButtonLocation = Conversions.ParsePoint(typedata.InnerText);
						break;
					case "StateButton":
						this.ReadGraphicButtonData(typedata, ref this.stateButton);
						break;
					case "StateButtonActive":
						this.ReadGraphicButtonData(typedata, ref this.stateButtonActive);
						break;
					case "CloseButton":
						this.ReadGraphicButtonData(typedata, ref this.closeButton);
						break;
				}
			}
		}

		/// <summary>
		/// Handles the OnNonClientPaint events.
		/// </summary>
		protected override void OnNonClientPaint(PaintEventArgs pevent)
		{
			base.OnNonClientPaint(pevent);
			
			// Draw text.
			this.DrawText(this.Text, pevent, new Rectangle(this.CurrentStructure.Normal.TopLeft.Width,
				(this.CurrentStructure.Normal.Top.Height - this.Font.Height) / 2, this.Width - this.CurrentStructure.Normal.TopLeft.Width
				- this.CurrentStructure.Normal.TopRight.Width - this.StateButtonLocation.X, this.Font.Height), this.textColor, this.textFont);
			
			// Draw close button.
			if (this.EnableClose)
			{
				Point vn = new Point(this.Width - this.CloseButtonLocation.X, this.CloseButtonLocation.Y);
				// When the state button is hidden, the close button moves right by the state
				// button's width to take its slot.
				if (!this.EnableStateChange)
				{
					vn.X += this.stateButton.Width;
				}
				switch (this.closeButtonState)
				{
					case ControlStates.Normal:
						pevent.Graphics.DrawImageUnscaled(this.closeButton.Normal, vn);
						break;
					case ControlStates.Hover:
						pevent.Graphics.DrawImageUnscaled(this.closeButton.Hover, vn);
						break;
					case ControlStates.Disabled:
						pevent.Graphics.DrawImageUnscaled(this.closeButton.Disabled, vn);
						break;
					case ControlStates.Active:
						pevent.Graphics.DrawImageUnscaled(this.closeButton.Active, vn);
						break;
					case ControlStates.Focused:
						// Focused has no image of its own and reuses Normal.
						pevent.Graphics.DrawImageUnscaled(this.closeButton.Normal, vn);
						break;
				}
			}

			// Draw state button.
			if (this.Dock == DockStyle.None && this.EnableStateChange)
			{
				Point point = new Point(this.Width - this.StateButtonLocation.X, this.StateButtonLocation.Y);
				GraphicButton graphicButton;
				// The open state shows the normal button image and the closed state shows the
				// active image.
				if (this.State == StateTypes.Open)
				{
					graphicButton = this.stateButton;
				}
				else
				{
					graphicButton = this.stateButtonActive;
				}
				switch (this.stateButtonState)
				{
					case ControlStates.Normal:
						pevent.Graphics.DrawImageUnscaled(graphicButton.Normal, point);
						break;
					case ControlStates.Hover:
						pevent.Graphics.DrawImageUnscaled(graphicButton.Hover, point);
						break;
					case ControlStates.Disabled:
						pevent.Graphics.DrawImageUnscaled(graphicButton.Disabled, point);
						break;
					case ControlStates.Active:
						pevent.Graphics.DrawImageUnscaled(graphicButton.Active, point);
						break;
					case ControlStates.Focused:
						pevent.Graphics.DrawImageUnscaled(graphicButton.Normal, point);
						break;
				}
			}
		}
		
		/// <summary>
		/// Handles the WM_NCHITTEST windows message.
		/// </summary>
		protected override void OnWMNonClientHitTest(ref Message m)
		{
            // LParam carries the cursor in screen coordinates, packed as x in the low word and y
            // in the high word.
            Point point = new Point(unchecked((int)m.LParam.ToInt64()));
			
			// Check if hit on bottom corners of panel if resizing is enabled.
			if (this.EnableResize)
			{
				// Resizing is offered only for an undocked, open panel that is not animating.
				if (this.Dock == DockStyle.None && this.State == StateTypes.Open
					&& !this.TaskPanelTimer.Enabled)
				{
					// A free-standing panel gets a bottom-right corner grip. Inside a group, only
					// the bottom edge resizes, so the width stays under the group's control.
					if (!(this.Parent is FloatingTaskPanelGroup) && !(this.Parent is TaskPanelGroup))
					{
						Rectangle bottomRightRect = new Rectangle(new Point(this.Width
							- this.CurrentStructure.Normal.BottomRight.Width, this.Height
							- this.CurrentStructure.Normal.BottomRight.Height), new Size(
							this.CurrentStructure.Normal.BottomRight.Width, this.CurrentStructure.Normal.BottomRight.Height));
						// PointToScreen gives the client origin. Subtracting the top-left border
						// size moves the rectangle to window coordinates, where the non-client
						// caption and borders are drawn.
						bottomRightRect.Location = this.PointToScreen(bottomRightRect.Location);
						bottomRightRect.X -= this.CurrentStructure.Normal.TopLeft.Width;
						bottomRightRect.Y -= this.CurrentStructure.Normal.TopLeft.Height;
						if (Geometry.IsPointInRectangle(point, bottomRightRect))
						{
							m.Result = (IntPtr)NativeMethods.HTBOTTOMRIGHT;
							return;
						}
					}
					else
					{
						Rectangle bottomRect = new Rectangle(new Point(this.CurrentStructure.Normal.BottomLeft.Width, this.Height
							- this.CurrentStructure.Normal.BottomRight.Height), new Size(
							this.Width - this.CurrentStructure.Normal.BottomLeft.Width
							- this.CurrentStructure.Normal.BottomRight.Width,
							this.CurrentStructure.Normal.Bottom.Height));
						bottomRect.Location = this.PointToScreen(bottomRect.Location);
						bottomRect.X -= this.CurrentStructure.Normal.TopLeft.Width;
						bottomRect.Y -= this.CurrentStructure.Normal.TopLeft.Height;
						if (Geometry.IsPointInRectangle(point, bottomRect))
						{
							m.Result = (IntPtr)NativeMethods.HTBOTTOM;
							return;
						}
					}
				}
			}
			
			// Check if hit on top of panel.
			Rectangle topRect = new Rectangle(new Point(0, 0), new Size(
				this.Width, this.CurrentStructure.Normal.Top.Height));
			topRect.Location = this.PointToScreen(topRect.Location);
			topRect.X -= this.CurrentStructure.Normal.TopLeft.Width;
			topRect.Y -= this.CurrentStructure.Normal.TopLeft.Height;
			if (Geometry.IsPointInRectangle(point, topRect))
			{
				m.Result = (IntPtr)NativeMethods.HTCAPTION;
				return;
			}
		}
		
		#region OnStateButtonClick Method
		
		/// <summary>
		/// Handles Click events on the state/size button.
		/// </summary>
		protected virtual void OnStateButtonClick(object sender, EventArgs e)
		{
			if (this.State == StateTypes.Open)
			{
				this.State = StateTypes.Closed;
			}
			else
			{
				this.State = StateTypes.Open;
			}
		}
		
		#endregion
		
		#region OnCloseButtonClick Method
		
		/// <summary>
		/// Handles Click events on the close button.
		/// </summary>
		protected virtual void OnCloseButtonClick(object sender, EventArgs e)
		{
			// The panel is hidden before Close is raised. Hiding triggers OnVisibleChanged, so any
			// containing group rearranges first.
			this.Visible = false;
			this.OnClose(this, EventArgs.Empty);
		}

		#endregion
		
		/// <summary>
		/// Handles EnabledChanged events.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			if (this.Enabled)
			{
				this.stateButtonState = ControlStates.Normal;
				this.closeButtonState = ControlStates.Normal;
			}
			else
			{
				this.stateButtonState = ControlStates.Disabled;
				this.closeButtonState = ControlStates.Disabled;
			}
			base.OnEnabledChanged(e);
		}
		
		/// <summary>
		/// Handles VisibleChanged events.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			// Containing groups lay out their panels again whenever one is shown or hidden.
			if (this.Parent != null)
			{
				if (this.Parent is TaskPanelGroup)
				{
					TaskPanelGroup taskPanelGroup = (TaskPanelGroup)this.Parent;
					taskPanelGroup.ArrangePanels();
				}
				if (this.Parent is FloatingTaskPanelGroup)
				{
					FloatingTaskPanelGroup floatingTaskPanelGroup = (FloatingTaskPanelGroup)this.Parent;
					floatingTaskPanelGroup.ArrangePanels();
				}
			}
			base.OnVisibleChanged(e);
		}

		#region ChangeState Method

		/// <summary>
		/// Changes the panel's state.
		/// </summary>
		protected void ChangeState()
		{
			if (this.initializing)
			{
				if (this.State != StateTypes.Open)
				{
					this.openHeight = this.Height;
					this.Height = this.MinimumSize.Height;
				}
			}
			else
			{
				// The tick handler measures elapsed time against this start.
				this.effectStartTime = Environment.TickCount;
				if (this.EffectsEnabled != ExpandedBoolean.True)
				{
					if (this.State == StateTypes.Open)
					{
						this.Height = this.openHeight;
					}
					else
					{
						// Without effects the height jumps straight to the target. The open height
						// is saved first so that reopening can restore it.
						this.closedHeight = this.MinimumSize.Height;
						if (this.Height != this.closedHeight)
						{
							this.openHeight = this.Height;
						}
						this.Height = this.closedHeight;
					}
				}
				else
				{
					// The animation starts from the current height, so reversing mid-effect
					// continues smoothly from where the panel is.
					if (this.State == StateTypes.Open)
					{
						this.startHeight = this.Height;
					}
					else
					{
						this.closedHeight = this.MinimumSize.Height;
						// openHeight is captured only when no animation is running. Closing while
						// an open effect is still in progress then keeps the full open height, not
						// a partial one.
						if (!this.TaskPanelTimer.Enabled)
						{
							this.openHeight = this.Height;
						}
						this.startHeight = this.Height;
					}
					this.TaskPanelTimer.Start();
				}
			}
		}
		#endregion
		
		#region TaskPanelTimerTick Method
		
		/// <summary>
		/// Handles timer ticks.
		/// </summary>
		protected void TaskPanelTimerTick(object sender, EventArgs e)
		{
			// This is the fraction of the effect time that has elapsed. For example, with
			// EffectTime 1000, 250 ms in gives 0.25. It is clamped to 1 so late ticks use the end
			// of the curve.
			int tc = Environment.TickCount;
			float time = (float)(tc - this.effectStartTime) / (float)this.effectTime;
			if (time > 1f)
			{
				time = 1f;
			}
			
			switch (this.State)
			{
				case StateTypes.Open:
					// Height moves from startHeight toward openHeight by the eased fraction. For
					// example, start 40, open 200 and an eased value of 0.5 give 120.
					this.Height = (int)(Tween.Ease(this.TweenType, time, this.TweenForce) * (this.openHeight - this.startHeight) + this.startHeight);
					// The timer stops once the target is reached, which ends the animation.
					if (this.Height >= this.openHeight)
					{
						this.TaskPanelTimer.Enabled = false;
					}
					break;
				case StateTypes.Closed:
					// This is the same interpolation toward closedHeight. The difference is
					// negative, so the height shrinks.
					this.Height = (int)(Tween.Ease(this.TweenType, time, this.TweenForce) * (this.closedHeight - this.startHeight) + this.startHeight);
					if (this.Height <= this.closedHeight)
					{
						this.TaskPanelTimer.Enabled = false;
					}
					break;
			}
		}
		
		#endregion

		protected override void OnMove(EventArgs e)
		{
			// Repainting without children refreshes the non-client frame after a move.
			this.Invalidate(false);
			base.OnMove(e);
		}

		/// <summary>
		/// Process windows messages.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case NativeMethods.WM_NCMOUSEMOVE:
				{
					this.StartMouseTracking();
					if (this.stateButtonState != ControlStates.Normal)
					{
						this.HitTestStateButton(m.LParam, ButtonEventType.Hover);
					}
					if (this.closeButtonState != ControlStates.Normal && this.EnableClose)
					{
						this.HitTestCloseButton(m.LParam, ButtonEventType.Hover);
					}
					this.InvalidateOnStateChange();
					base.WndProc(ref m);
					break;
				}
				case NativeMethods.WM_NCLBUTTONDOWN:
				{
					// Passing a caption press to the base starts a window drag. The press is
					// withheld when a button was hit, when moving is disabled, when the panel sits
					// in a group, or while it is animating.
					if (m.WParam == (IntPtr)NativeMethods.HTCAPTION)
					{
						// || short-circuits, so the close button is tested only if the state
						// button missed.
						bool hit = this.HitTestStateButton(m.LParam, ButtonEventType.Press) || this.HitTestCloseButton(m.LParam, ButtonEventType.Press);
						if (!hit && this.EnableMove && !(this.Parent is FloatingTaskPanelGroup)
							&& !(this.Parent is TaskPanelGroup) && !this.TaskPanelTimer.Enabled)
						{
							base.WndProc(ref m);
						}
					}
					else
					{
						base.WndProc(ref m);
					}
					this.InvalidateOnStateChange();
					break;
				}
				case NativeMethods.WM_NCLBUTTONDBLCLK:
				{
					// A caption double-click toggles the state. The message is not passed to the
					// base.
					if (this.EnableStateChange)
					{
						this.OnStateButtonClick(this, EventArgs.Empty);
					}
					break;
				}
				case NativeMethods.WM_NCLBUTTONUP:
				{
					// Both buttons are reset first. The Click hit tests then fire the handler of
					// whichever button is under the cursor and leave it Normal.
					this.stateButtonState = ControlStates.Normal;
					this.closeButtonState = ControlStates.Normal;
					this.HitTestStateButton(m.LParam, ButtonEventType.Click);
					this.HitTestCloseButton(m.LParam, ButtonEventType.Click);
					this.InvalidateOnStateChange();
					base.WndProc(ref m);
					break;
				}
				// This arrives only because tracking was requested with TME_NONCLIENT. Resetting
				// the flag lets the next non-client move request tracking again.
				case NativeMethods.WM_NCMOUSELEAVE:
				{
					this.stateButtonState = ControlStates.Normal;
					this.closeButtonState = ControlStates.Normal;
					this.InvalidateOnStateChange();
					this.StopMouseTracking();
					base.WndProc(ref m);
					break;
				}
				case NativeMethods.WM_GETMINMAXINFO:
				{
					// The minimum track size is written back into the structure, so a user
					// drag-resize cannot go below MinimumSize.
					NativeMethods.MINMAXINFO minmaxInfo = (NativeMethods.MINMAXINFO)m.GetLParam(typeof(NativeMethods.MINMAXINFO));
					minmaxInfo.ptMinTrackSize = new Point(this.MinimumSize.Width, this.MinimumSize.Height);
					Marshal.StructureToPtr(minmaxInfo, m.LParam, true);
					m.Result = IntPtr.Zero;
					break;
				}
				default:
				{
					base.WndProc(ref m);
					break;
				}
			}
		}

        private enum ButtonEventType
        {
            Click,
            Press,
            Hover
        }

		/// <summary>
		/// Handles wm_ncmousemove and lbuttondown events.
		/// </summary>
		private bool HitTestStateButton(IntPtr lParam, ButtonEventType eventType)
		{
            Point point = new Point(unchecked((int)lParam.ToInt64()));
			
			// Check if state button was hit.
			if (this.EnableStateChange)
			{
				Rectangle stateButtonRect = new Rectangle(new Point(this.Width
					- this.StateButtonLocation.X, this.StateButtonLocation.Y),
					this.stateButton.Normal.Size);
				stateButtonRect.Location = this.PointToScreen(stateButtonRect.Location);
				stateButtonRect.X -= this.CurrentStructure.Normal.TopLeft.Width;
				stateButtonRect.Y -= this.CurrentStructure.Normal.TopLeft.Height;
				if (Geometry.IsPointInRectangle(point, stateButtonRect))
				{
					switch (eventType)
					{
						case ButtonEventType.Hover:
							this.stateButtonState = ControlStates.Hover;
							break;
						case ButtonEventType.Press:
							this.stateButtonState = ControlStates.Active;
							break;
						case ButtonEventType.Click:
							this.OnStateButtonClick(new object(), EventArgs.Empty);
							this.stateButtonState = ControlStates.Normal;
							break;
					}
					return true;
				}
				else
				{
					this.stateButtonState = ControlStates.Normal;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Handles wm_ncmousemove and lbuttondown events.
		/// </summary>
		private bool HitTestCloseButton(IntPtr lParam, ButtonEventType eventType)
		{
			bool hit = false;
			
			// Check if close button was hit if it exists.
			if (this.EnableClose)
			{
                Point point = new Point(unchecked((int)lParam.ToInt64()));
				Rectangle closeButtonRect = new Rectangle(new Point(this.Width
					- this.CloseButtonLocation.X, this.CloseButtonLocation.Y),
					this.closeButton.Normal.Size);
				closeButtonRect.Location = this.PointToScreen(closeButtonRect.Location);
				closeButtonRect.X -= this.CurrentStructure.Normal.TopLeft.Width;
				closeButtonRect.Y -= this.CurrentStructure.Normal.TopLeft.Height;
				// This mirrors the offset used when drawing, so the hit area matches the drawn
				// button.
				if (!this.EnableStateChange)
				{
					closeButtonRect.X += this.stateButton.Width;
				}
				if (Geometry.IsPointInRectangle(point, closeButtonRect))
				{
					switch (eventType)
					{
						case ButtonEventType.Hover:
							this.closeButtonState = ControlStates.Hover;
							break;
						case ButtonEventType.Press:
							this.closeButtonState = ControlStates.Active;
							break;
						case ButtonEventType.Click:
							this.OnCloseButtonClick(new object(), EventArgs.Empty);
							this.closeButtonState = ControlStates.Normal;
							break;
					}
					hit = true;
				}
				else
				{
					this.closeButtonState = ControlStates.Normal;
				}
			}
			return hit;
		}
		
		/// <summary>
		/// Handles the OnMouseLeave events.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			this.stateButtonState = ControlStates.Normal;
			this.closeButtonState = ControlStates.Normal;
			this.Invalidate();
			base.OnMouseLeave(e);
		}
		
		#region SetEffectFPS Method
		
		/// <summary>
		/// Sets the number of effect frames per second.
		/// </summary>
		public override void SetEffectFPS(byte fps)
		{
			base.SetEffectFPS(fps);
			this.TaskPanelTimer.Interval = this.EffectTimer.Interval;
		}
		
		#endregion

		/// <summary>
		/// Invalidate the control when certain buttons states change.
		/// </summary>
		protected void InvalidateOnStateChange()
		{
			// The panel repaints only when a button state actually changes, which avoids a repaint
			// on every mouse move.
			if (this.lastStateButtonState != this.stateButtonState || this.lastCloseButtonState != this.closeButtonState)
			{
				this.lastStateButtonState = this.stateButtonState;
				this.lastCloseButtonState = this.closeButtonState;
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// Initializes a MouseEvent and fires it
		/// </summary>
		private void StartMouseTracking()
		{
			// TrackMouseEvent is called once per entry into the non-client area. The flag is
			// cleared on WM_NCMOUSELEAVE.
			if (!this.mouseTracking)
			{
				this.mouseTracking = true;
				// The structure is built once and reused. The handle is read here, which creates
				// it if needed.
				if (this.trackMouseEvent == null)
				{
					this.trackMouseEvent = new NativeMethods.TRACKMOUSEEVENT();
					this.trackMouseEvent.dwFlags = NativeMethods.TME_HOVER | NativeMethods.TME_LEAVE | NativeMethods.TME_NONCLIENT;
					this.trackMouseEvent.hwndTrack = this.Handle;
				}
				NativeMethods.TrackMouseEvent(this.trackMouseEvent);
			}
		}
		
		/// <summary>
		/// Indicates that we are no longer hovering.
		/// </summary>
		private void StopMouseTracking()
		{
			this.mouseTracking = false;
		}

		/// <summary>
		/// Raises the Invalidated event.
		/// </summary>
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			base.OnInvalidated(e);
			
		}
		
		/// <summary>
		/// Occurs when the panel's state changes.
		/// </summary>
		public event EventHandler StateChanged
		{
			add
			{
				// This is a lock-free add. The combined delegate is swapped in only if the field
				// still holds the value read, and the loop retries otherwise.
				EventHandler currentEventHandler = this.stateChanged;
                EventHandler previousEventHandler;
				do
				{
					previousEventHandler = currentEventHandler;
					EventHandler newEventHandler = (EventHandler)Delegate.Combine(previousEventHandler, value);
                    currentEventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.stateChanged, newEventHandler, previousEventHandler);
				} while (currentEventHandler != previousEventHandler);
			}
			remove
			{
				// This is the same compare-and-swap loop, used for removal.
				EventHandler currentEventHandler = this.stateChanged;
                EventHandler previousEventHandler;
				do
				{
					previousEventHandler = currentEventHandler;
					EventHandler newEventHandler = (EventHandler)Delegate.Remove(previousEventHandler, value);
                    currentEventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.stateChanged, newEventHandler, previousEventHandler);
				} while (currentEventHandler != previousEventHandler);
			}
		}
		
		#region OnStateChanged Method
		
		/// <summary>
		/// OnStateChanged calls the StateChanged event.
		/// </summary>
		public virtual void OnStateChanged(object sender, EventArgs e)
		{
			// The handler runs synchronously on the caller's thread.
			if (this.stateChanged != null)
			{
				this.stateChanged(sender, e);
			}
		}

		#endregion
		
		/// <summary>
		/// Occurs when the panel closes.
		/// </summary>
		public event EventHandler Close
		{
			add
			{
				EventHandler currentEventHandler = this.close;
                EventHandler previousEventHandler;
                do
				{
					previousEventHandler = currentEventHandler;
					EventHandler newEventHandler = (EventHandler)Delegate.Combine(previousEventHandler, value);
                    currentEventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.close, newEventHandler, previousEventHandler);
				} while (currentEventHandler != previousEventHandler);
			}
			remove
			{
				EventHandler currentEventHandler = this.close;
                EventHandler previousEventHandler;
				do
				{
					previousEventHandler = currentEventHandler;
					EventHandler newEventHandler = (EventHandler)Delegate.Remove(previousEventHandler, value);
                    currentEventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.close, newEventHandler, previousEventHandler);
				} while (currentEventHandler != previousEventHandler);
			}
		}
		
		#region OnClose Method
		
		/// <summary>
		/// OnClose calls the Close event.
		/// </summary>
		public virtual void OnClose(object sender, EventArgs e)
		{
			if (this.close != null)
			{
				this.close(sender, e);
			}
		}
		
		#endregion

		#region ISupportInitialize Members

		/// <summary>
		/// Begin control's initialization.
		/// </summary>
		public void BeginInit()
		{
			this.initializing = true;
		}

		/// <summary>
		/// End control's initialization.
		/// </summary>
		public void EndInit()
		{
			// This is cleared before ChangeState so that ChangeState takes the normal path rather
			// than the initializing branch.
			this.initializing = false;
			// The designed height is the open height.
			this.openHeight = this.Height;
			if (!this.DesignMode)
			{
				if (this.State == StateTypes.Closed)
				{
					// Effects are switched off temporarily so a panel that starts Closed collapses
					// at once without animating. The previous setting is restored afterwards.
					ExpandedBoolean b = this.EffectsEnabled;
					this.EffectsEnabled = ExpandedBoolean.False;
					this.ChangeState();
					foreach (Control control in this.Controls)
					{
						// Each child is shifted up by the open height less the top and bottom
						// border heights.
						control.Location = new Point(control.Location.X, control.Location.Y - this.openHeight
							+ this.CurrentStructure.Normal.Top.Height + this.CurrentStructure.Normal.Bottom.Height);
					}
					this.EffectsEnabled = b;
				}
			}
		}

		#endregion
		
		/// <summary>
		/// Task panel states.
		/// </summary>
		public enum StateTypes
		{
			/// <summary>
			/// The task panel is open.
			/// </summary>
			Open,
			/// <summary>
			/// The task panel is closed.
			/// </summary>
			Closed,
			Collapsed = Closed,
			Maximized = Open
		}
	}
}
