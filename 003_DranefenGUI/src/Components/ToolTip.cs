using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using Dranefen.General;

namespace Dranefen.GUI.Components
{
	/// <summary>
	/// Represents a pop-up window that yields a descriptive information.
	/// </summary>
	[ProvideProperty( "ToolTip", typeof( Control ) )]
	public sealed class ToolTip : Component, IExtenderProvider
	{
		#region Fields

		OnIdleCommand idleCommand;

		ToolTipWindow toolTipWindow;

		/// <summary>
		/// Maps each extended control to its text; a control is present only while it has non-empty
		/// text, so each control's event hooks are attached exactly once.
		/// </summary>
		Dictionary<Control, string> controls = new Dictionary<Control, string>();

		Control moused;

		object safeSection = new object();

		Point lastMousePoint = Point.Empty;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the ToolTip class.
		/// </summary>
		public ToolTip()
		{
			Initialize();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets the description text.
		/// </summary>
		/// <param name="parent">The specified control.</param>
		public string GetToolTip( Control parent )
		{
			if ( controls.ContainsKey( parent ) ) {
				return controls[parent];
			}
			else {
				return string.Empty;
			}
		}

		/// <summary>
		/// Sets the description text.
		/// </summary>
		/// <param name="parent">The specified control.</param>
		/// <param name="value">The value.</param>
		public void SetToolTip( Control parent, string value )
		{
			if ( !string.IsNullOrEmpty( value ) ) {
				if ( !controls.ContainsKey( parent ) ) {
					controls.Add( parent, value );
					// Click and LostFocus reuse the leave handler so that the tooltip also hides
					// when the control is clicked or loses focus.
					parent.MouseMove += new MouseEventHandler( control_MouseMove );
					parent.MouseLeave += new EventHandler( control_MouseLeave );
					parent.Click += new EventHandler( control_MouseLeave );
					parent.LostFocus += new EventHandler( control_MouseLeave );
				}
				else {
					// For a control that is already registered only the text changes, so handlers
					// are not attached a second time.
					controls[parent] = value;
				}
			}
			else {
				if ( controls.ContainsKey( parent ) ) {
					// Removing the handlers works with new delegate instances because delegates
					// for the same instance method compare equal.
					parent.MouseMove -= new MouseEventHandler( control_MouseMove );
					parent.MouseLeave -= new EventHandler( control_MouseLeave );
					parent.Click -= new EventHandler( control_MouseLeave );
					parent.LostFocus -= new EventHandler( control_MouseLeave );
					controls.Remove( parent );
				}
			}
		}

		/// <summary>
		/// Initializes a parts within the control.
		/// </summary>
		private void Initialize()
		{
			toolTipWindow = new ToolTipWindow();
			// Idle fires after the mouse has stayed still for the given delay, so the tooltip
			// appears only once the pointer rests.
			idleCommand = new OnIdleCommand( 400 );
			idleCommand.Idle += new EventHandler( ( object sender, EventArgs e ) => {
				// Marshals the drawing onto the thread of the hovered control, since the idle
				// callback may arrive on another thread.
				InvokeManager.Generic.InvokeMethod( moused, new InvokeHandler( delegate { DrawToolTip(); } ) );
			} );
		}

		/// <summary>
		/// Releases the unmanaged resources used by the tooltip and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing ) {
				moused = null;
				toolTipWindow.Dispose();
				controls.Clear();
			}
			base.Dispose( disposing );
		}

		void control_MouseMove( object sender, MouseEventArgs e )
		{
			// Any real pointer movement hides a visible tooltip and restarts the wait; repeated
			// move events at the same point do not.
			if ( lastMousePoint != e.Location ) {
				HideTooltip();
			}
			moused = sender as Control;
			idleCommand.Touch();
			lastMousePoint = e.Location;
		}

		void control_MouseLeave( object sender, EventArgs e )
		{
			HideTooltip();
		}

		void DrawToolTip()
		{
			if ( moused == null ) {
				return;
			}
			lock ( safeSection ) {
				Control parent = moused;
				if ( controls.ContainsKey( parent ) ) {
					// Rechecks that the pointer is still inside the control, because it may have
					// left between the idle timer and this call.
					if ( Geometry.IsPointInRectangle( parent.PointToClient( Control.MousePosition ), new Rectangle( Point.Empty, parent.Size ) ) ) {
						toolTipWindow.SetToolTip( controls[parent] );

						// position setting
						Point p = Control.MousePosition;
						// Moves the tooltip below the cursor image, by the cursor height minus its
						// hotspot, so that the cursor does not cover it.
						p.Offset( 0, Cursor.Current.Size.Height - Cursor.Current.HotSpot.Y );
						Rectangle bounds = Screen.GetWorkingArea( p );
						if ( p.X < bounds.X ) {
							p.X = bounds.X;
						}
						if ( p.X + toolTipWindow.Width > bounds.Width + bounds.X ) {
							p.X = bounds.Width + bounds.X - toolTipWindow.Width;
						}
						// If it would extend past the bottom of the working area, it is moved up
						// by the cursor height and its own height so that it sits above the cursor.
						if ( p.Y + toolTipWindow.Height > bounds.Height + bounds.Y ) {
							p.Offset( 0, -Cursor.Current.Size.Height - toolTipWindow.Height );
						}

						toolTipWindow.Location = p;
						toolTipWindow.Show();
					}
				}
			}
		}

		void HideTooltip()
		{
			idleCommand.Stop();
			moused = null;
			lock ( safeSection ) {
				toolTipWindow.Hide();
			}
		}

		/// <summary>
		/// Specifies which objects this component can extend.
		/// </summary>
		/// <param name="extendee">An object to evaluate for extendability.</param>
		/// <returns>This method returns true if the specified object can be extended; otherwise, false.</returns>
		public bool CanExtend( object extendee )
		{
			// Forms and other ToolTip instances are excluded from the extended property.
			if ( extendee is Control &&
				!( extendee is ToolTip ) &&
				!( extendee is Form ) ) {
				return true;
			}
			else {
				return false;
			}
		}

		#endregion
	}
}
