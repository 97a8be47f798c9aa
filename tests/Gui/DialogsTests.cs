using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.GUI.Dialogs;
using Dranefen.GUI.UserControls;
using Xunit;

namespace Dranefen.Tests
{
    public class DialogsTests
    {
        private static void Mouse(Control control, string handler, int x, int y, int clicks)
        {
            MethodInfo method = control.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
            method.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0) });
        }

        [Fact]
        public void ResizeDialogGivesTheSizeInPercentOrPixelsKeepingProportions()
        {
            using (ResizeDialog dialog = new ResizeDialog(new Size(800, 600), false))
            {
                NumericUpDown width = Gui.Field<NumericUpDown>(dialog, "ntxWidth");
                NumericUpDown height = Gui.Field<NumericUpDown>(dialog, "ntxHeight");
                width.Value = 50;
                Assert.Equal(50, height.Value);
                Assert.Equal(new Size(400, 300), dialog.NewSize);

                Gui.Field<ComboBox>(dialog, "cbxUnits").SelectedIndex = 1;
                Assert.Equal(400, width.Value);
                width.Value = 200;
                Assert.Equal(new Size(200, 150), dialog.NewSize);

                Gui.Field<Dranefen.GUI.CheckBox>(dialog, "chbKeepProportions").Checked = false;
                height.Value = 100;
                Assert.Equal(new Size(200, 100), dialog.NewSize);
                Assert.True(dialog.OriginalSizeChanged);

                // Ticking proportions again returns to the original size the spinners show.
                Gui.Field<Dranefen.GUI.CheckBox>(dialog, "chbKeepProportions").Checked = true;
                Assert.Equal(800, width.Value);
                Assert.Equal(new Size(800, 600), dialog.NewSize);
                Assert.False(dialog.OriginalSizeChanged);
                // A tiny width keeps the derived height at one pixel.
                width.Value = 1;
                Assert.Equal(1, height.Value);
                Assert.Equal(new Size(1, 1), dialog.NewSize);
            }
            using (ResizeDialog tall = new ResizeDialog(new Size(600, 800), true))
            {
                Gui.Field<NumericUpDown>(tall, "ntxHeight").Value = 1;
                Assert.Equal(new Size(1, 1), tall.NewSize);
            }
        }

        [Fact]
        public void PickersAndSelectorsReturnWhatWasChosen()
        {
            // The colour dialog returns the colour double-clicked in a colour set.
            using (Dranefen.GUI.Dialogs.ColorDialog dialog = new Dranefen.GUI.Dialogs.ColorDialog())
            {
                dialog.Color = Color.Red;
                Assert.Equal(Color.Red.ToArgb(), dialog.Color.ToArgb());
                DialogResult result = Gui.WhileModal(() => dialog.ShowDialog(), () =>
                {
                    if (!dialog.Visible)
                        return false;
                    PredefinedColorPicker web = Gui.Field<PredefinedColorPicker>(dialog, "predefColorPicker1");
                    Mouse(web, "OnMouseDown", 5, 5, 1);
                    Mouse(web, "OnMouseDoubleClick", 5, 5, 2);
                    return true;
                });
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(Color.AliceBlue.ToArgb(), dialog.Color.ToArgb());
            }

            using (Form form = new Form())
            {
                ColorPicker palette = new ColorPicker();
                palette.Size = new Size(100, 20);
                AngleSelector angle = new AngleSelector();
                angle.Bounds = new Rectangle(0, 30, 64, 64);
                angle.AngleSteps = 1;
                FontSelector font = new FontSelector();
                font.Top = 100;
                form.Controls.AddRange(new Control[] { palette, angle, font });
                form.Show();

                int picked = 0;
                palette.PickedColorChanged += delegate { picked++; };
                palette.SetColorBrightnessPalette(0, 1);
                palette.Palette = ColorPicker.PaletteTypes.ColorBrightness;
                Assert.True(Gui.Near(palette.PickColor(new Point(99, 10)), Color.Red));
                Assert.True(Gui.Near(palette.PickColor(new Point(0, 10)), Color.Black));
                Assert.True(picked > 0);

                int turned = 0;
                angle.AngleChanged += delegate { turned++; };
                Mouse(angle, "OnMouseDown", 63, 32, 1);
                Mouse(angle, "OnMouseUp", 63, 32, 1);
                Assert.InRange(angle.Angle, 88, 92);
                Assert.True(turned > 0);
                // With steps of 15, a drag just left of the top snaps to 0.
                angle.AngleSteps = 15;
                Mouse(angle, "OnMouseDown", 31, 0, 1);
                Mouse(angle, "OnMouseUp", 31, 0, 1);
                Assert.Equal(0, angle.Angle);

                // A family can be picked before any font is set.
                Gui.Field<ComboBox>(font, "fontName_box").SelectedIndex = 0;
                Assert.NotNull(font.SelectedFont);

                int fontChanges = 0;
                font.SelectedFontChanged += delegate { fontChanges++; };
                font.SelectedFont = new Font(FontFamily.GenericSansSerif, 10f);
                Gui.Field<Dranefen.GUI.Button>(font, "B_box").PerformClick();
                Assert.True(font.SelectedFont.Bold);
                Assert.Equal(10f, font.SelectedFont.Size);
                Assert.True(fontChanges >= 2);
            }
        }

        [Fact]
        public void ColorDialogAddsAndRemovesTheSelectedCustomColor()
        {
            using (Dranefen.GUI.Dialogs.ColorDialog dialog = new Dranefen.GUI.Dialogs.ColorDialog())
            {
                dialog.CustomColors = new System.Collections.Generic.List<Color> { Color.Red, Color.Blue };
                dialog.Color = Color.Lime;
                Dranefen.GUI.Button add = Gui.Field<Dranefen.GUI.Button>(dialog, "btnAdd");
                Assert.True(add.Enabled);
                Gui.Click(add);
                Assert.Equal(new[] { Color.Red, Color.Blue, Color.Lime }, dialog.CustomColors);

                // Once confirmed, only the selected colour goes.
                dialog.Color = Color.Red;
                Gui.WhileModal(() => { Gui.Click(Gui.Field<Dranefen.GUI.Button>(dialog, "btnRemove")); return 0; }, () =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "CustomMessageBox" && f.Visible);
                    if (box == null)
                        return false;
                    ((Dranefen.GUI.Button)box.Controls.Find("ynYesButton", true)[0]).PerformClick();
                    return true;
                });
                Assert.Equal(new[] { Color.Blue, Color.Lime }, dialog.CustomColors);
            }
        }

        [Fact]
        public void AdvancedColorPickerDrawsThePaletteInTheHueChosenForAGrey()
        {
            using (AdvancedColorPicker picker = new AdvancedColorPicker())
            {
                picker.Color = Color.Gray;
                Gui.Field<ColorPicker>(picker, "HuePicker").PickColor(new Point(128, 0));
                Assert.True(Gui.Near(Gui.Field<Bitmap>(picker, "paletteBitmap").GetPixel(254, 0), Color.Cyan));
                Gui.Field<NumericUpDown>(picker, "NumDegrees").Value = 120;
                Assert.True(Gui.Near(Gui.Field<Bitmap>(picker, "paletteBitmap").GetPixel(254, 0), Color.Lime));
            }
        }

        [Fact]
        public void ColorPickerSamplesAtEndInitAndOutlivesAZeroSize()
        {
            using (ColorPicker palette = new ColorPicker())
            {
                // Built as designer code builds it: the colour is sampled at EndInit, with no change event.
                int picked = 0;
                palette.BeginInit();
                palette.SetColorBrightnessPalette(0, 1);
                palette.Palette = ColorPicker.PaletteTypes.ColorBrightness;
                palette.Size = new Size(100, 20);
                palette.PickedColorChanged += delegate { picked++; };
                palette.EndInit();
                Assert.True(Gui.Near(palette.PickedColor, Color.Black));
                Assert.Equal(0, picked);

                // A zero width leaves no buffer to pick from; a later width builds it again.
                palette.Width = 0;
                Assert.Equal(Color.Empty, palette.PickColor(new Point(0, 10)));
                palette.Width = 100;
                Assert.True(Gui.Near(palette.PickColor(new Point(99, 10)), Color.Red));
            }
        }
    }
}
