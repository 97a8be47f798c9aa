using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dranefen.Automation;
using Dranefen.GUI;
using Xunit;

namespace Dranefen.Tests
{
    public class InputsTests
    {
        private static void Raise(Control control, string handler, EventArgs e)
        {
            control.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        [Fact]
        public void InputsFilterConvertEditRotateAndHint()
        {
            using (Form form = new Form())
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(50, 50);
                NumericTextBox number = new NumericTextBox(false, 0, 100);
                UnitsUpDown length = new UnitsUpDown();
                length.Top = 30;
                ExtendedListView list = new ExtendedListView();
                list.Bounds = new Rectangle(0, 60, 200, 80);
                list.View = View.Details;
                list.Columns.Add("Name", 80);
                list.Columns.Add("Value", 100);
                list.Items.Add(new ListViewItem(new[] { "Width", "10" }));
                MultiMessage messages = new MultiMessage(new[] { "first", "second" });
                messages.Top = 150;
                LoadingControl loading = new LoadingControl();
                loading.Top = 190;
                Dranefen.GUI.Button hinted = new Dranefen.GUI.Button();
                hinted.Bounds = new Rectangle(100, 190, 60, 24);
                form.Controls.AddRange(new Control[] { number, length, list, messages, loading, hinted });
                form.Show();

                // Only digits that keep the number in range are typed in.
                number.Text = "4";
                number.SelectionStart = 1;
                KeyPressEventArgs digit = new KeyPressEventArgs('2');
                Raise(number, "OnKeyPress", digit);
                Assert.False(digit.Handled);
                KeyPressEventArgs letter = new KeyPressEventArgs('x');
                Raise(number, "OnKeyPress", letter);
                Assert.True(letter.Handled);
                number.Text = "42";
                number.SelectionStart = 2;
                KeyPressEventArgs tooBig = new KeyPressEventArgs('9');
                Raise(number, "OnKeyPress", tooBig);
                Assert.True(tooBig.Handled);
                number.Value = 42;
                number.SmallChange = 1;
                Raise(number, "OnKeyDown", new KeyEventArgs(Keys.Up));
                Assert.Equal("43", number.Text);
                // A whole-number box steps by whole numbers with the default small change, and
                // takes the first digit of a number when its minimum has two digits.
                NumericTextBox whole = new NumericTextBox(false, 10, 100);
                whole.Value = 10;
                Raise(whole, "OnKeyDown", new KeyEventArgs(Keys.Up));
                Assert.Equal("11", whole.Text);
                whole.Text = "";
                KeyPressEventArgs first = new KeyPressEventArgs('5');
                Raise(whole, "OnKeyPress", first);
                Assert.False(first.Handled);

                // Lengths are kept in inches and shown in the chosen unit.
                int unitChanges = 0;
                length.UnitsChanged += delegate { unitChanges++; };
                length.Value = 2;
                length.Units = Units.cm;
                Assert.Equal(5.08, length.ConvertedValue, 3);
                Assert.Equal(192, length.GetValueInPixels(96));
                Assert.Equal(1, unitChanges);

                // A control attached to a cell edits the cell.
                TextBox editor = new TextBox();
                int edits = 0;
                list.ItemValueChanged += delegate { edits++; };
                list.AttachControlToItem(0, 1, editor, false, DockStyle.Fill);
                editor.Text = "25";
                Assert.Equal("25", list.Items[0].SubItems[1].Text);
                Assert.Equal(1, edits);
                // A detached control no longer edits the cell.
                list.DetachControlFromItem(editor);
                editor.Text = "30";
                Assert.Equal("25", list.Items[0].SubItems[1].Text);

                // Messages rotate on clicks.
                Label shown = Gui.Field<Label>(messages, "messageLabel");
                Assert.Equal("first", shown.Text);
                messages.ForceShow();
                Assert.Equal("first", shown.Text);
                Raise(shown, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                Assert.Equal("second", shown.Text);

                // The loading indicator keeps the size of its picture.
                loading.Size = new Size(50, 50);
                Assert.Equal(Dranefen.Skin.Skin.Skin_LoadingImage.Size, loading.Size);

                // The tooltip shows after the mouse rests on the control.
                Dranefen.GUI.Components.ToolTip tip = new Dranefen.GUI.Components.ToolTip();
                tip.SetToolTip(hinted, "Saves the picture");
                Assert.Equal("Saves the picture", tip.GetToolTip(hinted));
                Form window = Gui.Field<Form>(tip, "toolTipWindow");
                bool tipShown = false;
                window.VisibleChanged += delegate { tipShown |= window.Visible; };
                Cursor.Position = hinted.PointToScreen(new Point(10, 10));
                Raise(hinted, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 10, 10, 0));
                for (int i = 0; i < 50 && !tipShown; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.True(tipShown);
                Raise(hinted, "OnMouseLeave", EventArgs.Empty);
                Assert.False(window.Visible);
                tip.Dispose();
            }
        }
    }
}
