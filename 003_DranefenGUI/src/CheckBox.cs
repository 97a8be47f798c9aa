using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.ComponentModel;

namespace Dranefen.GUI
{
    /// <summary>
    /// A checkbox supporting skin and base color.
    /// </summary>
    [ToolboxItem(true),DefaultEvent("CheckedChanged")]
    public sealed class CheckBox : BaseControl
    {
        /// <summary>
        /// Creates a new instance of the CheckBox class.
        /// </summary>
        public CheckBox()
        {
            ShowText = false;
            SupportsAutoSize = true;
        }

        string mDefaultPath = @"CheckBox\Default.xml";
        /// <summary>
        /// The default skin path for the current control type.
        /// </summary>
        protected override string DefaultSkinPath
        {
            get
            {
                // With SkinType set to Inherit and the control hosted on a SkinnedForm, the form's
                // checkbox skin path wins; an empty form path falls back to the built-in default.
                if (SkinType == SkinType.Inherit && FindForm() is SkinnedForm)
                {
                    SkinnedForm form = (SkinnedForm)FindForm();
                    if (!string.IsNullOrEmpty(form.SkinDesign.CheckBox.Path))
                        return form.SkinDesign.CheckBox.Path;
                }
                return this.mDefaultPath;
            }
        }

        /// <summary>
        /// The default base color for the current control type.
        /// </summary>
        protected override Color DefaultBaseColor
        {
            get
            {
                // Inherit takes the form's checkbox base color unless it is Color.Empty, which
                // counts as "not set" and defers to the base class default.
                if (BaseColorType == SkinType.Inherit && FindForm() is SkinnedForm)
                {
                    SkinnedForm form = (SkinnedForm)FindForm();
                    if (form.SkinDesign.CheckBox.BaseColor != Color.Empty)
                        return form.SkinDesign.CheckBox.BaseColor;
                }
                return base.DefaultBaseColor;
            }
        }

        bool mThreeState;
        /// <summary>
        /// Gets or sets a value indicating whether a control should have two or three states
        /// when the user clicks it.
        /// </summary>
        public bool ThreeState
        {
            get
            {
                return this.mThreeState;
            }
            set
            {
                this.mThreeState = value;

                // Turning ThreeState off folds an Indeterminate state into Checked, so the box
                // never shows a state it can no longer reach by clicking. Only the field is
                // written, so no CheckStateChanged is raised here.
                if (!this.mThreeState)
                    if (this.CheckState == System.Windows.Forms.CheckState.Indeterminate)
                        this.mState = System.Windows.Forms.CheckState.Checked;

                Invalidate();
            }
        }

        bool mIsChecked;
        /// <summary>
        /// Gets or sets a value indicating whether the CheckBox is in the checked state.
        /// </summary>
        public bool Checked
        {
            get
            {
                return this.mIsChecked;
            }
            set
            {
                this.mIsChecked = value;

                // Keeps CheckState consistent with Checked: false forces Unchecked, and true lifts
                // Unchecked to Checked but leaves Indeterminate as it is, since Indeterminate also
                // counts as checked.
                if (!this.mIsChecked)
                    if (this.CheckState != System.Windows.Forms.CheckState.Unchecked)
                        this.mState = System.Windows.Forms.CheckState.Unchecked;

                if (this.mIsChecked && this.CheckState == System.Windows.Forms.CheckState.Unchecked)
                    this.mState = System.Windows.Forms.CheckState.Checked;

                Invalidate();

                // CheckedChanged is raised on every assignment, even when the value is unchanged.
                OnCheckedChanged(this, EventArgs.Empty);
            }
        }
        
        System.Windows.Forms.CheckState mState;
        /// <summary>
        /// Gets or sets the state of the CheckBox.
        /// </summary>
        public System.Windows.Forms.CheckState CheckState
        {
            get
            {
                return this.mState;
            }
            set
            {
                this.mState = value;

                // Any state other than Unchecked counts as checked. Setting Indeterminate also
                // turns ThreeState on, so the invariant "Indeterminate implies ThreeState" holds
                // whichever property is set.
                if (this.mState != System.Windows.Forms.CheckState.Unchecked)
                    if(!this.mIsChecked)
                        this.mIsChecked = true;

                if (this.mState == System.Windows.Forms.CheckState.Indeterminate && !this.mThreeState)
                    this.mThreeState = true;

                if (this.mState == System.Windows.Forms.CheckState.Unchecked && this.mIsChecked)
                    this.mIsChecked = false;

                Invalidate();
                // Only CheckStateChanged is raised here, even when mIsChecked flips as a side
                // effect; callers that need CheckedChanged must also set Checked.
                OnCheckStateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Paints the CheckBox skin and text (if visible).
        /// </summary>
        /// <param name="pevent">PaintEventArgs that contain the event data.</param>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);

            // Text starts to the right of the skin glyph, whose width is taken from the Normal
            // center image.
            DrawText(pevent, new Rectangle(this.CurrentStructure.Normal.Center.Width, 0, ClientRectangle.Width - this.CurrentStructure.Normal.Center.Width, Height));
            // Unchecked draws nothing beyond the base paint; only the checked and indeterminate
            // images are layered on top.
            switch (CheckState)
            {
                // The base-color layer is drawn first so the normal or disabled image lands on top
                // of it.
                case System.Windows.Forms.CheckState.Checked: if (UseBaseColor) pevent.Graphics.DrawImageUnscaled(this.mChecked.Base, new Point(0, 0));
                    if (this.Enabled) pevent.Graphics.DrawImageUnscaled(this.mChecked.Normal, new Point(0, 0));
                    else pevent.Graphics.DrawImageUnscaled(this.mChecked.Disabled, new Point(0, 0));
                    break;
                case System.Windows.Forms.CheckState.Indeterminate: if (UseBaseColor) pevent.Graphics.DrawImageUnscaled(this.mIndeterminate.Base, new Point(0, 0));
                    if (this.Enabled) pevent.Graphics.DrawImageUnscaled(this.mIndeterminate.Normal, new Point(0, 0));
                    else pevent.Graphics.DrawImageUnscaled(this.mIndeterminate.Disabled, new Point(0, 0));
                    break;
            }
        }

        /// <summary>
        /// Returns the size of the control if it was auto-sized.
        /// </summary>
        /// <returns>The size of the control if it was auto-sized.</returns>
        protected override Size GetAutoSize()
        {
            Size autoSize = Size.Empty;
            // Returns Size.Empty until a skin is loaded, because the glyph sizes are not known
            // before then.
            if (InitialSkinLoaded)
            {
                autoSize.Height = this.CurrentStructure.Normal.Center.Height;

                int width = 0;
                switch (CheckState)
                {
                    // Unchecked falls through to the Checked image width, so the control does not
                    // change width when it is ticked.
                    case CheckState.Unchecked: 
                    case CheckState.Checked: width += this.mChecked.Normal.Width; break;
                    case CheckState.Indeterminate: width += this.mIndeterminate.Normal.Width; break;
                }
                autoSize.Width = width + TextRenderer.MeasureText(Text, Font).Width;
            }
            return autoSize;
        }

        /// <summary>
        /// Changes the state of the CheckBox on click.
        /// </summary>
        /// <param name="e">EventArgs that contain the event data.</param>
        protected override void OnClick(EventArgs e)
        {
            // Click cycle: Unchecked, then Checked, then Indeterminate (only with ThreeState),
            // then back to Unchecked. Checked is set after CheckState so that CheckedChanged is
            // raised too.
            switch (CheckState)
            {
                case CheckState.Checked:
                    if (ThreeState)
                        CheckState = CheckState.Indeterminate;
                    else
                    {
                        CheckState = CheckState.Unchecked;
                        Checked = false;
                    }
                    break;
                case CheckState.Indeterminate: CheckState = CheckState.Unchecked; Checked = false;
                    break;
                case CheckState.Unchecked: CheckState = CheckState.Checked; Checked = true;
                    break;
            }
            this.Invalidate();
            base.OnClick(e);
        }

        private SolidImageStructure mChecked = new SolidImageStructure();
        private SolidImageStructure mIndeterminate = new SolidImageStructure();
        
        /// <summary>
        /// Overridden. Reads the type-specific data from a skin definition file.
        /// </summary>
        /// <param name="typeData">The node that contains the type-specific data.</param>
        protected override void ReadTypeData(XmlNode typeData)
        {
            for (XmlNode child = typeData.FirstChild; child != null; child = child.NextSibling)
            {
                switch (child.Name)
                {
                    case "Checked": ReadSolidImageData(child, this.mChecked);
                        break;
                    case "Indeterminate": ReadSolidImageData(child, this.mIndeterminate);
                        break;
                }
            }
            // Forces the base color onto the freshly read images, even when the color itself has
            // not changed.
            ApplyBaseColor(true);
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        protected override void ApplyBaseColor(bool force)
        {
            // Without force, recoloring happens only once the images are loaded and the color
            // differs from the one last applied.
            if ((this.mChecked.Normal != null && BaseColor != CurrentlyLoadedBaseColor) || force)
            {
                ApplyColorToBase(this.mChecked.Base, BaseColor);
                ApplyColorToBase(this.mIndeterminate.Base, BaseColor);
            }

            base.ApplyBaseColor(false);
        }

        /// <summary>
        /// Occurs when the Checked property of the CheckBox changes.
        /// </summary>
        public event CheckedChangedHandler CheckedChanged;

        void OnCheckedChanged(object sender, EventArgs e)
        {
            if (CheckedChanged != null)
                CheckedChanged(sender, e);
        }

        /// <summary>
        /// Occurs when the state of the CheckBox changes.
        /// </summary>
        public event CheckStateChangedHandler CheckStateChanged;

        void OnCheckStateChanged(object sender, EventArgs e)
        {
            if (CheckStateChanged != null)
                CheckStateChanged(sender, e);
        }

        /// <summary>
        /// Represents the method that handles the CheckStateChanged event.
        /// </summary>
        public delegate void CheckStateChangedHandler(object sender, EventArgs e);

        /// <summary>
        /// Represents the method that handles the CheckedChanged event.
        /// </summary>
        public delegate void CheckedChangedHandler(object sender, EventArgs e);
    }
}
