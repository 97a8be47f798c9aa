/*
 * Draws a circular angle picker: a skin base image stretched over the control, with a skin button
 * image placed on a circle around the centre at the current angle. An angle of 0 is at the top,
 * and angles grow clockwise. Mouse presses and drags turn the pointer position into an angle, snap
 * it to AngleSteps and store it through Angle, which raises AngleChanged and repaints.
 * OnSizeChanged keeps the control square and recomputes left and top, the offsets that centre the
 * scaled button. OnPaint adds the circle position to those offsets.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Dranefen.Skin;

namespace Dranefen.GUI
{
    [DefaultEvent("AngleChanged"), DefaultProperty("Angle")]
    public sealed class AngleSelector : Control
    {
        public AngleSelector()
        {
            // Set style flags to enable double buffering and all painting
            // to take place in the OnPaint method
            SetStyle(ControlStyles.ResizeRedraw |
                ControlStyles.Selectable |
                ControlStyles.UserMouse |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// True between a press and a release, so mouse moves change the angle only while dragging.
        /// </summary>
        private bool isMouseDown;
        /// <summary>
        /// Top-left corner the scaled button would have if drawn at the centre; setOffset computes
        /// it and OnPaint adds the circle offset to it.
        /// </summary>
        private int left;
        private int top;

        private float buttonDistance = 0.65f;
        [DefaultValue(0.65f)]
        public float ButtonDistance
        {
            get { return buttonDistance; }
            set
            {
                // Fraction of the radius at which the button sits; values outside (0, 1] are
                // ignored without error.
                if (value > 0 && value <= 1)
                {
                    buttonDistance = value;
                    Invalidate();
                }
            }
        }

        private int angleSteps = 1;
        [DefaultValue(1)]
        public int AngleSteps
        {
            get { return angleSteps; }
            set
            {
                // Snap width in degrees; values outside 1..180 are ignored.
                if (value > 0 && value <= 180)
                {
                    angleSteps = value;
                }
            }
        }


        private int angle;
        [DefaultValue(0)]
        public int Angle
        {
            get { return angle; }
            set
            {
                // Only 0..359 is stored, and the event and the repaint happen only on a real
                // change.
                if (value >= 0 && value <= 359 && value != angle)
                {
                    angle = value;
                    OnAngleChanged(this, EventArgs.Empty);
                    Invalidate();
                }
            }
        }





        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            updateMousePosition(e.Location);
            isMouseDown = true;
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (isMouseDown) { updateMousePosition(e.Location); }
            base.OnMouseMove(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The release position is applied before tracking stops, so a click without dragging
            // still sets the angle.
            updateMousePosition(e.Location);
            base.OnMouseUp(e);
            isMouseDown = false;
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            e.Graphics.DrawImage(Skin.Skin.Skin_AngleSelector_Base, ClientRectangle);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Example: Width 128 gives distance 41 (64 * 0.65, truncated) and factor 1, so the
            // skin button is drawn at its own size.
            int distance = (int)((Width / 2.0F) * ButtonDistance);
            float factor = (Width / 128.0F);

            // Sine gives the rightward offset and cosine the upward one, so angle 90 in the
            // example yields x 41 and y 0; subtracting y from top turns upward into screen
            // coordinates.
            int x = (int)(Math.Sin(angle / 180.0F * Math.PI) * distance);
            int y = (int)(Math.Cos(angle / 180.0F * Math.PI) * distance);
            if (angle < 90)
            {
                x = left + x;
                y = top - y;
            }
            else if (angle < 180)
            {
                x = left + x;
                y = top - y;
            }
            else if (angle < 270)
            {
                x = left + x;
                y = top - y;
            }
            else
            {
                x = left + x;
                y = top - y;
            }

            e.Graphics.DrawImage(Skin.Skin.Skin_AngleSelector_Button, new Rectangle(x, y, (int)(Skin.Skin.Skin_AngleSelector_Button.Width * factor), (int)(Skin.Skin.Skin_AngleSelector_Button.Height * factor)));
            base.OnPaint(e);
        }

        /// <summary>
        /// Takes the acos of the normalised dot product between the upward vector (0, Height/2) and
        /// the vector from the centre to the point, which gives 0..180 degrees; points left of the
        /// centre are mirrored to 360 - a.
        /// </summary>
        private void updateMousePosition(Point point)
        {
            float x;
            float y = this.Height / 2.0F;
            x = point.X - (this.Width / 2.0F);
            float _y = (this.Height / 2.0F) - point.Y;

            double i;
            i = Math.Acos((y * _y) / (Math.Sqrt(y * y) * Math.Sqrt(x * x + _y * _y)));

            int a = (int)(i * 180.0 / Math.PI);
            if (point.X < this.Width / 2)
            {
                a = 360 - a;
            }
            // Rounds to the nearest multiple of angleSteps, with halves rounding up; with steps 5,
            // 47 becomes 45, and 358 becomes 360, which % 360 wraps to 0.
            this.Angle = (((a + (angleSteps / 2)) / angleSteps) * angleSteps) % 360;
        }






        public event EventHandler AngleChanged;
        /// <summary>
        /// Raises AngleChanged only when there are subscribers.
        /// </summary>
        private void OnAngleChanged(object sender, EventArgs e)
        {
            if (AngleChanged != null)
            {
                AngleChanged(sender, e);
            }
        }
        private void setOffset()
        {
            float factor = (Width / 128.0F);
            left = (int)((Width / 2) - ((Skin.Skin.Skin_AngleSelector_Button.Width * factor) / 2.0F));
            top = (int)((Height / 2) - ((Skin.Skin.Skin_AngleSelector_Button.Height * factor) / 2.0F));
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            // Keeps the control square so the circle and the Width/128 scale factor fit both
            // directions; the width follows the height.
            if (Width != Height) { Width = Height; }
            base.OnSizeChanged(e);
            // The offsets depend on the new size, so they are recomputed before the next paint
            // uses them.
            setOffset();
        }
    }
}
