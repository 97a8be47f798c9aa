/*
 * Edits a length that is always stored in inches while showing and accepting it in a unit the user
 * picks from a drop-down list. The stored value, limits and step stay in inches, and
 * RecalculateValues scales them into the chosen unit for the number box by using
 * GetConvertionRate. The user's edits in either child control come back through the two change
 * handlers, which convert to inches or rescale the display and then raise ValueChanged or
 * UnitsChanged. The updating flag is set around every programmatic write to a child control, so
 * that those writes do not re-enter the handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.GUI
{
    /// <summary>
    /// Custom component that allows you to set a length value in inches or pixels.
    /// </summary>
    [DefaultProperty("Value")]
    [DefaultEvent("ValueChanged")]
    public sealed class UnitsUpDown : UserControl
    {
        /// <summary>
        /// Display unit; the combo box selection made in PopulateComboBox replaces this initial
        /// value during construction.
        /// </summary>
        private Units units = Units.inches;
        /// <summary>
        /// The length in inches, whatever unit is shown; ConvertedValue gives it in the current
        /// unit.
        /// </summary>
        private double value = 0;
        /// <summary>
        /// While true, the child controls' change handlers return at once, so writes made by this
        /// class are not read back as user input.
        /// </summary>
        private bool updating;
        /// <summary>
        /// Minimum, maximum and increment are all held in inches and scaled by RecalculateValues.
        /// </summary>
        private double minimum = 0;
        private double maximum = 100;
        private double increment = 1;

        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private IContainer components = null;
        private NumericUpDown numericUpDown;
        private ComboBox comboBoxUnits;

        /// <summary>
        /// Initializes a new UnitsUpDown class.
        /// </summary>
        public UnitsUpDown() 
        {
            this.InitializeComponent();
            // Setting SelectedIndex there fires comboBoxUnits_SelectedIndexChanged while updating
            // is still false, so the first listed unit becomes the current unit and the display is
            // scaled once.
            this.PopulateComboBox();          
        }

        private void StartUpdating() { this.updating = true; }

        private void StopUpdating() { this.updating = false; }

        /// <summary>
        /// Gets or sets the measurment units.
        /// </summary>
        [DefaultValue(typeof(Units), "inches")]
        public Units Units 
        {
            get { return this.units; }
            set
            {
                // Assigning the same unit again does nothing and raises no event.
                if (value != this.units)
                {
                    this.units = value;

                    // This runs before StartUpdating because RecalculateValues clears the flag on
                    // exit, and that would end the guard around the combo box write too early.
                    this.RecalculateValues();
                    this.StartUpdating();
                    // The combo box's own handler returns early here, so the display is not
                    // recalculated twice and UnitsChanged is not raised twice.
                    this.comboBoxUnits.SelectedItem = this.units.ToString();
                    this.OnUnitsChanged(this, EventArgs.Empty);
                    this.StopUpdating();
                }
            }
        }


        /// <summary>
        /// Gets or sets the length value.
        /// </summary>
        [DefaultValue(typeof(double), "0")]
        public double Value
        {
            get { return this.value; }
            set
            {
                // A value below Minimum, above Maximum or equal to the current one is ignored
                // without an error; the bounds are compared in inches.
                if (this.value != value && value >= this.minimum && value <= this.maximum)
                {
                    this.value = value;
                    this.RecalculateValues();
                    if (!this.updating)
                        this.OnValueChanged(this, EventArgs.Empty);
                }
            }
        }


        /// <summary>
        /// Gets or sets the minimum allowed value.
        /// </summary>
        [DefaultValue(typeof(double), "0")]
        public double Minimum
        {
            get { return this.minimum; }
            set
            {
                // The stored value is not clamped to the new limit; only the number box's value is
                // limited, by RecalculateValues.
                this.minimum = value;
                this.RecalculateValues();
            }
        }


        /// <summary>
        /// Gets or sets the maximum allowed value.
        /// </summary>
        [DefaultValue(typeof(double), "100")]
        public double Maximum
        {
            get { return this.maximum; }
            set
            {
                this.maximum = value;
                this.RecalculateValues();
            }
        }


        /// <summary>
        /// Gets or sets the increment to step through when clicking the up or down buttons
        /// </summary>
        [DefaultValue(typeof(double), "1")]
        public double Increment
        {
            get { return this.increment; }
            set
            {
                this.increment = value;
                this.RecalculateValues();
            }
        }


        /// <summary>
        /// Gets or sets the number of decimal places to display.
        /// </summary>
        [DefaultValue(2)]
        public int DecimalPlaces
        {
            // This changes only the displayed rounding, not the stored inch value.
            get { return this.numericUpDown.DecimalPlaces; }
            set { this.numericUpDown.DecimalPlaces = value; }
        }


        /// <summary>
        /// Gets the value converted into the current units.
        /// </summary>
        public double ConvertedValue
        {
            // For example, 2 inches shown in cm gives 2 × 2.54 = 5.08.
            get { return this.Value * UnitsUpDown.GetConvertionRate(Units.inches, this.Units); }
        }



        /// <summary>
        /// Enum.GetNames returns names in order of their underlying values, so equal values sit
        /// next to each other.
        /// </summary>
        private void PopulateComboBox()
        {
            string[] units = Enum.GetNames(typeof(Units));
            // The loop starts at 1 and adds a name only when it parses to a different value than
            // the name just before it.
            for (int i = 1; i < units.Length; i++)
                // An alias (Inches for inches) sorts next to its value and is offered once.
                if (!Enum.Parse(typeof(Units), units[i]).Equals(Enum.Parse(typeof(Units), units[i - 1])))
                    this.comboBoxUnits.Items.Add(units[i]);
            this.comboBoxUnits.SelectedIndex = 0;
        }

        /// <summary>
        /// Calculates the rate of conversion between the two units.
        /// </summary>
        /// <param name="currentUnits">The first unit.</param>
        /// <param name="newUnits">The second unit.</param>
        /// <returns>The conversion rate.</returns>
        public static double GetConvertionRate(Units currentUnits, Units newUnits)
        {
            // Returns the factor that converts a length in currentUnits to newUnits, e.g. 3 inches
            // to cm is 3 × 2.54 = 7.62, and back to inches 7.62 × 0.39370079 ≈ 3. The same unit on
            // both sides, or any pair not listed, falls through to 1.
            switch (currentUnits)
            {
                case Units.inches:
                    switch (newUnits)
                    {
                        case Units.cm:
                            return 2.54F;
                        case Units.mm:
                            return 25.4F;
                        case Units.points:
                            return 72;
                        case Units.picas:
                            return 6;
                    }
                    break;

                case Units.cm:
                    switch (newUnits)
                    {
                        case Units.inches:
                            return 0.39370079f;
                        case Units.mm:
                            return 10;
                        case Units.points:
                            return 28.346456f;
                        case Units.picas:
                            return 2.3622048f;
                    }
                    break;

                case Units.mm:
                    switch (newUnits)
                    {
                        case Units.inches:
                            return 0.03937008f;
                        case Units.cm:
                            return 0.1f;
                        case Units.points:
                            return 2.8346457f;
                        case Units.picas:
                            return 0.23622048f;
                    }
                    break;

                case Units.points:
                    switch (newUnits)
                    {
                        case Units.inches:
                            return 0.013888889f;
                        case Units.cm:
                            return 0.035277776f;
                        case Units.mm:
                            return 0.3527778F;
                        case Units.picas:
                            return 0.083333336f;
                    }
                    break;

                case Units.picas:
                    switch (newUnits)
                    {
                        case Units.inches:
                            return 0.16666667f;
                        case Units.cm:
                            return 0.42333335f;
                        case Units.mm:
                            return 4.2333331f;
                        case Units.points:
                            return 12;
                    }
                    break;
            }

            // If non of our special cases pass, just return 1!
            return 1;
        }


        private void RecalculateValues()
        {
            // In the designer no scaling is done, so the number box keeps its own settings.
            if (this.DesignMode)
                return;

            double conversionRate = UnitsUpDown.GetConvertionRate(Units.inches, this.units);
            this.StartUpdating();
            // Example: in cm, a Maximum of 100 inches becomes 254 and a value of 1 inch becomes
            // 2.54.
            this.numericUpDown.Minimum = (decimal)(this.minimum * conversionRate);
            this.numericUpDown.Maximum = (decimal)(this.maximum * conversionRate);
            this.numericUpDown.Increment = (decimal)(this.increment * conversionRate);
            decimal value = (decimal)(this.value * conversionRate);
            // NumericUpDown.Value throws if it is set outside Minimum to Maximum, so the scaled
            // value is clamped first; the clamped figure is not written back to the inch value.
            if (value <= this.numericUpDown.Maximum)
                this.numericUpDown.Value = Math.Max(value, this.numericUpDown.Minimum);
            else
                this.numericUpDown.Value = this.numericUpDown.Maximum;
            // The writes above raised the number box's ValueChanged, and those events were ignored
            // because updating was set.
            this.StopUpdating();
        }


        //
        // Custom methods and extensions
        //

		/// <summary>
		/// Gets the control value in pixles.
		/// </summary>
		/// <param name="dpi">The DPI used for the conversion.</param>
        public int GetValueInPixels(float dpi)
        {
            // Inches times dots per inch, truncated toward zero: 1.5 inches at 96 dpi gives 144.
            return (int)(this.value * dpi);
        }



        //
        // Raise events
        //

        /// <summary>
		/// Occurs when the value has been changed.
        /// </summary>
        /// <remarks>
        /// The value is either changed using the developer code or been changed by the user directly.
        /// </remarks>
        public event EventHandler ValueChanged;
        private void OnValueChanged(object sender, EventArgs e)
        {
            if (this.ValueChanged != null)
                this.ValueChanged(sender, e);
        }



        /// <summary>
		/// Occurs when the measurement units has changed.
        /// </summary>
        public event EventHandler UnitsChanged;
        private void OnUnitsChanged(object sender, EventArgs e)
        {
            if (this.UnitsChanged != null)
                this.UnitsChanged(sender, e);
        }



        /// <summary>
        /// Handles edits the user makes in the number box.
        /// </summary>
        private void numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (this.updating)
                return;

            // The number box holds the current unit, so it is converted back to inches, e.g. 7.62
            // cm × 0.39370079 ≈ 3 inches. No range check is needed, because the number box already
            // keeps its value within the scaled limits.
            this.value = (double)this.numericUpDown.Value * UnitsUpDown.GetConvertionRate(this.units, Units.inches);
            this.OnValueChanged(this, EventArgs.Empty);
        }


        /// <summary>
        /// The user's unit choice keeps the stored inch value and only rescales the display.
        /// </summary>
        private void comboBoxUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.updating)
                return;

            // The items are enum names, so parsing the selected text recovers the enum value.
            this.units = (Units)Enum.Parse(typeof(Units), this.comboBoxUnits.SelectedItem.ToString());
            this.RecalculateValues();
            this.OnUnitsChanged(this, EventArgs.Empty);
        }



        /// <summary>
        /// Overrides the base class Dispose method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child controls are in the Controls collection and are disposed by the base class.
            if (disposing)
                if (this.components != null)
                    this.components.Dispose();

            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds the number box, which stretches with the control's width, and the fixed-width
        /// drop-down list anchored to the right, and connects their change events to the handlers
        /// above. BeginInit and EndInit group the number box's property changes into one batch.
        /// </summary>
        private void InitializeComponent()
        {
            this.numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.comboBoxUnits = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // numericUpDown
            // 
            this.numericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDown.DecimalPlaces = 2;
            this.numericUpDown.Location = new System.Drawing.Point(0, 1);
            this.numericUpDown.Name = "numericUpDown";
            this.numericUpDown.Size = new System.Drawing.Size(143, 20);
            this.numericUpDown.TabIndex = 0;
            this.numericUpDown.ThousandsSeparator = true;
            this.numericUpDown.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
            // 
            // comboBoxUnits
            // 
            this.comboBoxUnits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnits.FormattingEnabled = true;
            this.comboBoxUnits.Location = new System.Drawing.Point(149, 1);
            this.comboBoxUnits.Name = "comboBoxUnits";
            this.comboBoxUnits.Size = new System.Drawing.Size(64, 22);
            this.comboBoxUnits.TabIndex = 1;
            this.comboBoxUnits.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnits_SelectedIndexChanged);
            // 
            // UnitsUpDown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numericUpDown);
            this.Controls.Add(this.comboBoxUnits);
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "UnitsUpDown";
            this.Size = new System.Drawing.Size(216, 23);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
