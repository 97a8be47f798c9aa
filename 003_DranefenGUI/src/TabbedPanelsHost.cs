using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Dranefen.General;

namespace Dranefen.GUI
{
	/// <summary>
	/// This class is just like a <see cref="PanelsHost"/>, but uses <see cref="TabButton"/> instead of common buttons
	/// to activate a HostedPanel.
	/// </summary>
	public sealed class TabbedPanelsHost : PanelsHost, ISupportInitialize
	{
		/// <summary>
		/// Possible tabs sizes, when <see cref="TabButton"/> are placed on this control.
		/// </summary>
		public enum ItemsSizeModes
		{
			/// <summary>
			/// Tabs have fixed sizes, defined by <see cref="ItemSize"/> property.
			/// </summary>
			Fixed,
			/// <summary>
			/// Every tab have an individual size.
			/// </summary>
			Individual,
			/// <summary>
			/// The tabs fill the entire control and are consolidated when the control is resized.
			/// </summary>
			FitFixed,
			/// <summary>
			/// The tabs are measured by its texts and fill the entire control
			/// and are consolidated when the control is resized or double clicked.
			/// </summary>
			FitByText,
			/// <summary>
			/// Equal to <see cref="FitFixed"/>, but no space remains to the last tab.
			/// </summary>
			ByText
		}

		/// <summary>
		/// The possible alignments of tabs.
		/// </summary>
		public enum TabsAlignmentModes
		{
			/// <summary>
			/// The tabs are located at left edge.
			/// </summary>
			Left,
			/// <summary>
			/// The tabs are located at right edge.
			/// </summary>
			Right
		}

		// Whether the control is initializing its properties.
		private bool isInit;

		private ItemsSizeModes m_ItemsSizeModes;
		private StringAlignment m_ItemImageAlignment;

		// Tab the dragging currently hovers.
		private TabButton m_PotentialIdleControl;

		private TabsAlignmentModes m_TabsAlignment;

		internal OnIdleCommand m_OnIdle;

		private Font m_ItemFont;
		private Color m_BorderColor = Color.FromArgb(204, 204, 204);
		private Color m_BackColor = Color.White;
		private Size m_ItemSize = new Size(100, 30);

		// Tab of each hosted panel.
		private Dictionary<HostedPanel, TabButton> m_SelectedTabs = new Dictionary<HostedPanel, TabButton>();

		// Area where the panels are placed.
		private Rectangle m_EditingArea = Rectangle.Empty;

		private Color m_DefaultBorderColor = Color.FromArgb(204, 204, 204);
		private ContentAlignment m_ItemTextAlign = ContentAlignment.MiddleCenter;
		private bool m_SelectTabOnDragEnter = true;

		/// <summary>
		/// Initializes an instance of <see cref="TabbedPanelsHost"/>.
		/// </summary>
		public TabbedPanelsHost()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			// The idle command fires after 200 ms with no further Touch, letting a tab be chosen
			// by hovering a drag over it.
			m_OnIdle = new OnIdleCommand(200);
			m_OnIdle.Idle += (s, e) =>
			{
				// Cleared by SetIdleControl(null), so a drag that has left every tab selects
				// nothing.
				if (m_PotentialIdleControl != null)
				{
					// Synchronous, otherwise the event can't finish correctly.
					InvokeManager.Generic.InvokeMethod(this, new InvokeHandler(SelectTabByDropCommand));
				}
			};
		}

		internal TabButton PotentialIdleControl
		{
			get { return m_PotentialIdleControl; }
		}

		internal void SetIdleControl(TabButton tb)
		{
			this.m_PotentialIdleControl = tb;
			// Each hover restarts the idle timer; leaving stops it so no late selection happens.
			if (tb != null)
				m_OnIdle.Touch();
			else
				m_OnIdle.Stop();
		}

		/// <summary>
		/// How the tabs are aligned. Default is "Left".
		/// </summary>
		[DefaultValue(typeof(TabsAlignmentModes), "Left")]
		public TabsAlignmentModes TabsAlignment
		{
			get { return m_TabsAlignment; }
			set
			{
				if (value != m_TabsAlignment)
				{
					m_TabsAlignment = value;
					RepositionControls();
				}
			}
		}

		/// <summary>
		/// Whether tabs are selected when dragging enters its area.
		/// </summary>
		[DefaultValue(true)]
		public bool SelectTabOnDragEnter
		{
			get { return m_SelectTabOnDragEnter; }
			set { m_SelectTabOnDragEnter = value; }
		}

		/// <summary>
		/// Gets or sets the border color. Default is "255, 204, 204, 204". Set value empty to default.
		/// </summary>
		[DefaultValue(typeof(Color), "255, 204, 204, 204")]
		public Color BorderColor
		{
			get { return m_BorderColor; }
			set
			{
				// Color.Empty is a reset request and maps back to the default border color.
				if (value == Color.Empty)
					m_BorderColor = m_DefaultBorderColor;
				else
					m_BorderColor = value;

				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the background color. Default is "White".
		/// </summary>
		[DefaultValue(typeof(Color), "White")]
		public override Color BackColor
		{
			get { return m_BackColor; }
			set
			{
				m_BackColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the default (normal) button width. Default is "100, 30".
		/// </summary>
		[DefaultValue(typeof(Size), "100, 30")]
		public Size ItemSize
		{
			get { return m_ItemSize; }
			set
			{
				m_ItemSize = value; RepositionControls();
			}
		}
		/// <summary>
		/// The actual selected panel.
		/// </summary>
		public override HostedPanel SelectedPanel
		{
			get
			{
				return base.SelectedPanel;
			}
			set
			{
				// Every selected panel must already have a tab in m_SelectedTabs, or the lookup
				// below throws.
				if (value != null) // Ignore null selections.
				{
					base.SelectedPanel = value;
					m_SelectedTabs[SelectedPanel].ApplySelectedSkin();
					foreach (var kp in m_SelectedTabs)
					{
						// Disable tabs with panels that are not visible.
						if (kp.Key != SelectedPanel)
							kp.Value.ApplyNormalSkin();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the mode of tabs size.
		/// </summary>
		[DefaultValue(typeof(ItemsSizeModes), "Fixed")]
		public ItemsSizeModes ItemsSizeMode
		{
			get { return m_ItemsSizeModes; }
			set
			{
				m_ItemsSizeModes = value;
				RepositionControls();
			}
		}

		/// <summary>
		/// Gets or sets the text alignment on tabs.
		/// </summary>
		[DefaultValue(typeof(ContentAlignment), "MiddleCenter")]
		public ContentAlignment ItemTextAlign
		{
			get { return m_ItemTextAlign; }
			set
			{
				if (value != m_ItemTextAlign)
				{
					m_ItemTextAlign = value;

					// While initializing, tabs get the new alignment later, when
					// RepositionControls runs from EndInit.
					if (isInit)
						return;

					foreach (var kp in m_SelectedTabs)
					{
						kp.Value.TextAlign = m_ItemTextAlign;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the image alignment on tabs.
		/// </summary>
		[DefaultValue(typeof(StringAlignment), "Near")]
		public StringAlignment ItemImageAlignment
		{
			get { return m_ItemImageAlignment; }
			set
			{
				if (value != m_ItemImageAlignment)
				{
					m_ItemImageAlignment = value;

					// Same deferral as ItemTextAlign: EndInit's reposition applies the value to
					// every tab.
					if (isInit)
						return;

					foreach (var kp in m_SelectedTabs)
					{
						kp.Value.ImageAlignment = m_ItemImageAlignment;
					}
				}
			}
		}

		/// <summary>
		/// List of panels that are visible and enabled.
		/// </summary>
		[Browsable(false)] // I made this property public, cause others need use it and maybe there's a future good usage for him.
		public List<HostedPanel> m_ActiveHostedPanels
		{
			get
			{
				List<HostedPanel> pnls = new List<HostedPanel>();
				foreach (Control ctrl in this.Controls)
				{
					if (ctrl is HostedPanel)
					{
						if (ctrl.Enabled)
						{
							HostedPanel hp = ctrl as HostedPanel;
							if (hp.TabVisible)
								pnls.Add(hp);
						}
					}
				}
				return pnls;
			}
		}

		/// <summary>
		/// The font associated with the tabs.
		/// </summary>
		[DefaultValue(null)]
		public Font ItemFont
		{
			get { return m_ItemFont; }
			set
			{
				if (m_ItemFont != value)
				{
					m_ItemFont = value;
					ApplyFonts();
					RepositionControls();
				}
			}
		}

		private void SelectTabByDropCommand()
		{
			this.SelectedPanel = m_PotentialIdleControl.RelatedPanel;
		}

		/// <summary>
		/// Clean, reset or change things before <paramref name="e"/> is removed.
		/// </summary>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			if (e.Control is HostedPanel)
			{
				HostedPanel panel = e.Control as HostedPanel;
				// The tab is removed before the dictionary entry, so its own removal event does
				// not reach the panel branch.
				this.Controls.Remove(m_SelectedTabs[panel]);
				m_SelectedTabs.Remove(panel);
				base.OnControlRemoved(e);
				RepositionControls();
			}
		}

		/// <summary>
		/// Do things after resized.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			RepositionControls();
		}

		/// <summary>
		/// Paints the control.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle editingArea = this.ClientRectangle;
			// The area starts one pixel above the tab bottom so the border overlaps the tabs'
			// lower edge; for ItemSize height 30 and zero margins it starts at y 29.
			editingArea.Y += (ItemSize.Height - 1) + Margin.Top;
			editingArea.Height -= ItemSize.Height + Margin.Vertical;
			editingArea.X += Margin.Left;
			editingArea.Width -= 1 + Margin.Horizontal;

			if (Parent != null)
				e.Graphics.FillRectangle(new SolidBrush(Parent.BackColor), this.ClientRectangle);

			e.Graphics.FillRectangle(new SolidBrush(BackColor), editingArea);
			e.Graphics.DrawRectangle(new Pen(BorderColor), editingArea);
			base.OnPaint(e);
		}

		/// <summary>
		/// Called when Padding has changed.
		/// </summary>
		protected override void OnPaddingChanged(EventArgs e)
		{
			base.OnPaddingChanged(e);
			RepositionControls();
		}

		/// <summary>
		/// Called when Margin has changed.
		/// </summary>
		protected override void OnMarginChanged(EventArgs e)
		{
			base.OnMarginChanged(e);
			RepositionControls();
		}

		/// <summary>
		/// Do not touch!
		/// </summary>
		protected override void Control_SizeChanged(object sender, EventArgs e)
		{
			Control ctrl = sender as Control;
			ctrl.Size = m_EditingArea.Size;
		}

		/// <summary>
		/// Do not touch!
		/// </summary>
		protected override void Control_Move(object sender, EventArgs e)
		{
			Control ctrl = (Control)sender;
			ctrl.Location = m_EditingArea.Location;
		}

		/// <summary>
		/// Do things after a control is added.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			// Only panels and their generated tab buttons are allowed; tabs are added internally,
			// so they must pass this check.
			if (!(e.Control is HostedPanel) && !(e.Control is TabButton))
				throw new Exception("The controls collection doesn't support \"" + e.Control.GetType().Name + "\". Please add objects of type " + typeof(HostedPanel).Name + " instead.");

			base.OnControlAdded(e);
			if (e.Control is HostedPanel)
			{
				HostedPanel ctrl = e.Control as HostedPanel;
				TabButton tb = new TabButton(ctrl);
				tb.BackColor = Color.Transparent;
				if (ItemFont != null)
				{
					tb.Font = ItemFont;
				}
				if (ctrl.TabFontColor != Color.Empty)
				{
					tb.ForeColor = ctrl.TabFontColor;
				}

				// The first panel added gets the selected look straight away, since no click has
				// chosen it yet.
				if (this.Controls.Count == 1)
					tb.ApplySelectedSkin();

				// Subscribe events.
				tb.Click += (s, ea) =>
				{
					foreach (var kp in m_SelectedTabs)
					{
						if (kp.Value == s)
						{
							SelectedPanel = kp.Key;

							// In the designer a tab click also selects the panel in the property
							// grid.
							if (this.Site != null && this.DesignMode)
							{
								ISelectionService selectionService = this.Site.GetService(typeof(ISelectionService)) as ISelectionService;
								selectionService.SetSelectedComponents(new Component[] { SelectedPanel });
							}
						}
					}
				};

				tb.KeyDown += (o, key) =>
				{
					var list = m_ActiveHostedPanels;

					// If the selected panel is not in the active list, indx stays 0 and switching
					// acts as if the first panel were selected.
					int indx = 0, counter = 0;
					foreach (HostedPanel p in list)
					{
						if (p == this.SelectedPanel)
							indx = counter;
						counter++;
					}

					if (list.Count > 0)
					{
						// Ctrl+Tab moves forward and wraps from last to first; Ctrl+Shift+Tab
						// moves backward and wraps from first to last.
						if (key.Modifiers == Keys.Control && key.KeyCode == Keys.Tab)
						{
							if (indx < list.Count - 1)
							{
								this.SelectedPanel = list[indx + 1];
							}
							else
							{
								this.SelectedPanel = list[0];
							}
						}
						else if (key.Modifiers == (Keys.Shift | Keys.Control) && key.KeyCode == Keys.Tab)
						{
							if (indx > 0)
							{
								this.SelectedPanel = list[indx - 1];
							}
							else
							{
								this.SelectedPanel = list[list.Count - 1];
							}
						}
					}
				};

				ctrl.EnabledChanged += (s, ev) =>
				{
					var panel = s as HostedPanel;
					// Keeps the tab's enabled state in step with its panel.
					m_SelectedTabs[panel].Enabled = panel.Enabled;
				};

				// The dictionary entry must exist before the tab is added, because adding it
				// raises OnControlAdded and RepositionControls looks panels up here.
				m_SelectedTabs.Add(ctrl, tb);
				this.Controls.Add(tb);
				RepositionControls();
			}
		}

		/// <summary>
		/// Perform a dynamic update on controls.
		/// </summary>
		public void RepositionControls()
		{
			// Do not reposition controls if the control is initalizing properties.
			if (isInit)
				return;

			var panelHeight = ItemSize.Height + 1;
			var panelWidth = this.Width - 2;
			// Panels sit below the tab row plus one pixel, inset by padding and margin; for height
			// 30 and zero insets they start at (1, 31).
			int x = 1 + this.Padding.Left + this.Margin.Left, y = panelHeight + this.Padding.Top + this.Margin.Top;
			var width1 = panelWidth - (this.Padding.Horizontal + this.Margin.Horizontal);
			var height1 = this.Height - ItemSize.Height - 2;
			var heightAdjustment = (this.Padding.Vertical + this.Margin.Vertical);
			m_EditingArea = new Rectangle(x, y, width1, height1 - heightAdjustment);

			int numPanels = 0;
			float calcPanelWidth = 0;
			using (Graphics g = this.CreateGraphics())
			{
				int totalWidth = 0, lastWidth = 0;
				Font targetFont;

				if (ItemFont != null)
					targetFont = ItemFont;
				else
					targetFont = this.Font;

				foreach (Control ctrl in this.Controls)
				{
					if (ctrl is HostedPanel)
					{
						HostedPanel hp = ctrl as HostedPanel;
						if (hp.TabVisible || this.DesignMode)
						{
							numPanels++;
							calcPanelWidth += g.MeasureString(hp.Text, targetFont).Width;
							if (hp.Image != null)
								calcPanelWidth += hp.Image.Width;
						}
					}
				}

				// Now reposition the controls.
				int pointx = this.Margin.Left;
				foreach (Control ctrl in this.Controls)
				{
					if (ctrl is HostedPanel)
					{
						HostedPanel hp = ctrl as HostedPanel;

						// A panel without a tab is still being added, so the pass stops here and
						// the next reposition handles the rest.
						if (!m_SelectedTabs.ContainsKey(hp))
							break;

						TabButton cargo = m_SelectedTabs[hp];
						using (Graphics gg = cargo.CreateGraphics())
						{
							if (hp.TabVisible || this.DesignMode)
							{
								cargo.Visible = true;

								ctrl.Size = m_EditingArea.Size;
								ctrl.Location = m_EditingArea.Location;

								switch (ItemsSizeMode)
								{
									case ItemsSizeModes.Individual:
										cargo.Size = new Size(hp.TabWidth, ItemSize.Height);
										break;
									case ItemsSizeModes.FitFixed:
										// lastWidth counts tabs placed so far; the last visible
										// tab takes what remains so the row fills the width
										// despite integer division.
										if (lastWidth == numPanels - 1)
											cargo.Size = new Size(this.Width - totalWidth - this.Margin.Horizontal, ItemSize.Height);
										else
											cargo.Size = new Size((this.Width - this.Margin.Horizontal) / numPanels, ItemSize.Height);
										break;
									case ItemsSizeModes.FitByText:
										if (lastWidth == numPanels - 1)
										{
											cargo.Size = new Size(this.Width - totalWidth - this.Margin.Horizontal, ItemSize.Height);
										}
										else
										{
											int imageWidth = 0;
											if (hp.Image != null)
												imageWidth += hp.Image.Width;
											// Each tab gets a share of the width in proportion to
											// its text plus image width against the total measured
											// earlier.
											cargo.Size = new Size((int)((TextRenderer.MeasureText(gg, hp.Text, cargo.Font, cargo.Size, cargo.TextFormatFlags).Width + imageWidth) / calcPanelWidth * (this.Width - this.Margin.Horizontal)), ItemSize.Height);
										}
										break;
									case ItemsSizeModes.ByText:
										Size calc = TextRenderer.MeasureText(gg, hp.Text, cargo.Font, cargo.Size, cargo.TextFormatFlags);
										int width = calc.Width;
										if (hp.Image != null)
											width += hp.Image.Width;
										cargo.Size = ItemSize;
										// Size is set first to get the height, then the client
										// width is set to the measured text plus image width.
										cargo.SetClientSize(new Size(width, cargo.ClientSize.Height));
										break;
									default:
										cargo.Size = ItemSize;
										break;
								}

								totalWidth += cargo.Width;
								lastWidth++;

								switch (m_TabsAlignment)
								{
									case TabsAlignmentModes.Left:
										cargo.Location = new Point(pointx, this.Margin.Top);
										break;
									case TabsAlignmentModes.Right:
										// In right alignment pointx is measured from the right
										// edge, so tabs are placed leftward in control order.
										cargo.Location = new Point(this.Width - cargo.Width - pointx, this.Margin.Top);
										break;
								}

								cargo.TextAlign = ItemTextAlign;
								cargo.ImageAlignment = ItemImageAlignment;
								pointx += cargo.Width;

								cargo.Text = hp.Text;
								cargo.Image = hp.Image;
							}
							else
							{
								cargo.Visible = false;
							}
						}
					}
				}
				
				// Repaints the border and background for the new editing area.
				this.Invalidate();
			}
		}

		/// <summary>
		/// Applies ItemFont to each TabButton object.
		/// </summary>
		private void ApplyFonts()
		{
			foreach (TabButton tb in m_SelectedTabs.Values)
			{
				tb.Font = ItemFont;
			}
		}

		/// <summary>
		/// Applies HostedPanel.TabFontColor to TabButton.ForeColor.
		/// </summary>
		internal void ApplyTabForeColor(HostedPanel hostedPanel)
		{
			TabButton tb = m_SelectedTabs[hostedPanel];
			if (hostedPanel.TabFontColor != Color.Empty)
			{
				tb.ForeColor = hostedPanel.TabFontColor;
			}
		}

		/// <summary>
		/// Do not call!
		/// </summary>
		public void BeginInit()
		{
			this.isInit = true;
		}

		/// <summary>
		/// Do not call!
		/// </summary>
		public void EndInit()
		{
			// Layout skipped during initialization is done once here, with every property set.
			this.isInit = false;
			RepositionControls();
		}
	}
}
