/*
 * A skinned panel that takes its skin path and base color from the containing SkinnedForm's panel
 * design when set to inherit, and otherwise uses built-in defaults. Its back color is cached and
 * sampled from the center image of the normal or disabled skin structure. The cached color is
 * refreshed whenever new skin data is read or the enabled state changes. Non-client painting fills
 * the corner square between the two scroll bars. Hit testing reports horizontal and vertical
 * scroll-bar areas from strips computed from the skin's border sizes.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml;
using Dranefen.GUI.Design;
using Dranefen.General;
namespace Dranefen.GUI
{
	/// <summary>
	/// A skinned Panel control.
	/// </summary>
	[ToolboxItem(true)]
	[Designer(typeof(PanelDesigner))]
	public class Panel : BaseControl
	{		
		#region Vars

		protected override string DefaultSkinPath 
		{ 
			get 
			{ 
				// Inherit applies only when FindForm returns a SkinnedForm; an empty path on the
				// form's panel design falls through to the built-in default.
				if(SkinType == SkinType.Inherit && this.FindForm() is SkinnedForm)
				{
					SkinnedForm form = (SkinnedForm) this.FindForm();
					if(!string.IsNullOrEmpty(form.SkinDesign.Panel.Path))
						return form.SkinDesign.Panel.Path;
				}
				return "Skin_Data_Panel" ; 
			} 
		}

		protected override Color DefaultBaseColor 
		{
			get
			{
				// Color.Empty on the form's panel design means the form supplies no color, so the
				// base default is used.
				if(BaseColorType == SkinType.Inherit && this.FindForm() is SkinnedForm)
				{
					SkinnedForm form = (SkinnedForm)this.FindForm();
					if(form.SkinDesign.Panel.BaseColor != Color.Empty)
						return form.SkinDesign.Panel.BaseColor;
				}
				return base.DefaultBaseColor;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(false), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Pushed
		{
			get {return base.Pushed;}
			set {base.Pushed = value;}
		}

		[DefaultValue("Skin_Data_Panel")]
		public override string SkinPath 
		{
			get { return base.SkinPath; }
			
			set 
			{ 
				string path = value;
				base.SkinPath = path;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Bindable(true), Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
		public override bool AutoScroll
		{
			get{ return base.AutoScroll; }
			set { base.AutoScroll = value; }
		}

		private Color backColor;

		public override Color BackColor
		{
			get
			{
				// Color.Empty marks the cache as not yet filled, so the first read samples the
				// skin.
				if(backColor == Color.Empty)
				{
					backColor = GetPanelBackColor();
				}
				return backColor;
			}
			set
			{
				backColor = value;
				Invalidate();
			}
		}
		#endregion
		
		#region Constructor
		
		public Panel()
		{
			ShowText = false;
			TabStop = false;
		}
		
		#endregion
		#region Protected Methods
		protected override void ReadTypeData(XmlNode typeData)
		{
			base.ReadTypeData (typeData);
			// Re-sample after new skin data is read so the cached color matches the new center
			// image.
			backColor = GetPanelBackColor();
		}

		protected override void ClearNonClientBackground(PaintEventArgs pevent)
		{
			if(Parent != null)
				base.ClearNonClientBackground(pevent, Parent.BackColor);
			else
				base.ClearNonClientBackground (pevent);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded (e);
		}
		public Color GetPanelBackColor()
		{
			if(Enabled)
			{
				// GetPixel(1,1) reads an interior pixel, so the center image must be at least 2x2
				// or Bitmap.GetPixel throws.
				if(CurrentStructure.Normal.Center != null)
					return CurrentStructure.Normal.Center.GetPixel(1,1); 
			}
			else
			{
				if(CurrentStructure.Disabled.Center != null)
					return CurrentStructure.Disabled.Center.GetPixel(1,1); 
				
			}
			// With no center image, the cached color wins if set; otherwise the base control's
			// BackColor is returned.
			return backColor != Color.Empty ? backColor : base.BackColor;
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged (e);
			// Toggling Enabled switches between the Normal and Disabled structures, so the cached
			// color is recomputed.
			backColor = GetPanelBackColor();
		}
		protected override void OnNonClientPaint(PaintEventArgs pevent)
		{
			// The square exists only when both bars show. Example: Width 200, right border 4, bar
			// width 17 gives x = 200 - 4 - 17 = 179.
			if(VScroll && HScroll)
			{
				pevent.Graphics.FillRectangle( new SolidBrush(GetPanelBackColor()) ,  
					new Rectangle(new Point(Width - CurrentStructure.Normal.Right.Width - SystemInformation.VerticalScrollBarWidth, 
					Height - CurrentStructure.Normal.Bottom.Height - SystemInformation.HorizontalScrollBarHeight ) , 
					new Size(SystemInformation.VerticalScrollBarWidth ,SystemInformation.HorizontalScrollBarHeight))
					);
			}
			base.OnNonClientPaint (pevent);
		}

		protected override void OnWMNonClientHitTest(ref Message m)
		{
			// LParam packs the screen point, with x in the low word and y in the high word;
			// Point(int) splits it that way.
			Point screenMouse = new Point(unchecked((int)m.LParam.ToInt64()));
			// rect is the horizontal strip along the bottom, between the left and right border
			// pieces and above the bottom border.
			Rectangle rect = new Rectangle( new Point(CurrentStructure.Normal.Left.Width, Height -SystemInformation.HorizontalScrollBarHeight - CurrentStructure.Normal.Bottom.Height ) , new Size(Width - CurrentStructure.Normal.Left.Width - CurrentStructure.Normal.Right.Width , SystemInformation.HorizontalScrollBarHeight ));
			rect.Location = PointToScreen(rect.Location);
			// After conversion to screen coordinates, the strip is shifted left and up by the
			// top-left border piece's size.
			rect.X = rect.X - CurrentStructure.Normal.TopLeft.Width;
			rect.Y = rect.Y - CurrentStructure.Normal.TopLeft.Height;
			// rect2 is the vertical strip beside the right border, between the top-right and
			// bottom-right corner pieces.
			Rectangle rect2 = new Rectangle( new Point( Width - CurrentStructure.Normal.Right.Width - SystemInformation.VerticalScrollBarWidth, CurrentStructure.Normal.TopRight.Height ) , 
				new Size(SystemInformation.VerticalScrollBarWidth,Height - CurrentStructure.Normal.TopRight.Height - CurrentStructure.Normal.BottomRight.Height  ));
			rect2.Location = PointToScreen(rect2.Location);
			rect2.X = rect2.X - CurrentStructure.Normal.TopLeft.Width;
			rect2.Y = rect2.Y - CurrentStructure.Normal.TopLeft.Height;

			if(HScroll)
			{
				if(VScroll)	
				{
					// With both bars present, each strip is pulled back by the other bar's
					// thickness, so neither claims the shared corner.
					rect.X = rect.X - SystemInformation.VerticalScrollBarWidth;
					rect2.Y = rect2.Y - SystemInformation.HorizontalScrollBarHeight;
				}

			}
			
			// Scroll results from default processing are first reset to client, so only the
			// computed strips report scroll areas.
			if(m.Result.ToInt32() == (int)NCHitTest.HTHSCROLL || m.Result.ToInt32() ==  (int)NCHitTest.HTVSCROLL)
				m.Result =  new IntPtr((int)NCHitTest.HTCLIENT);

			// The horizontal strip is tested first and wins where the strips overlap.
			if(Geometry.IsPointInRectangle(screenMouse, rect ))
				m.Result = new IntPtr((int)NCHitTest.HTHSCROLL);
			else
				if(Geometry.IsPointInRectangle(screenMouse, rect2 ))
				m.Result = new IntPtr((int)NCHitTest.HTVSCROLL);
		}	


		#endregion
	}
}
