using System.Linq;
using System.Windows.Forms;
using Dranefen.GUI;
using Xunit;

namespace Dranefen.Tests
{
    public class MessageBoxTests
    {
        private static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true).FirstOrDefault();
        }

        [Theory]
        [InlineData(MessageBoxButtons.OK, "okButton", false, DialogResultType.OK)]
        [InlineData(MessageBoxButtons.OKCancel, "okCancelCancelButton", true, DialogResultType.CancelAll)]
        [InlineData(MessageBoxButtons.AbortRetryIgnore, "abortButton", true, DialogResultType.AbortAll)]
        [InlineData(MessageBoxButtons.AbortRetryIgnore, "ignoreButton", false, DialogResultType.Ignore)]
        [InlineData(MessageBoxButtons.RetryCancel, "retryCancelRetryButton", true, DialogResultType.RetryAll)]
        [InlineData(MessageBoxButtons.YesNo, "ynNoButton", true, DialogResultType.NoToAll)]
        [InlineData(MessageBoxButtons.YesNoCancel, "ycnYesButton", false, DialogResultType.Yes)]
        public void ReturnsTheResultOfThePressedButton(MessageBoxButtons buttons, string pressed, bool applyToAll, DialogResultType expected)
        {
            DialogResultType result = Gui.WhileModal(
                () => MsgBox.Show("Overwrite the file?", "Saving", buttons, "Apply to all", false, true, null, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, null),
                () =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "CustomMessageBox" && f.Visible);
                    if (box == null)
                        return false;
                    Dranefen.GUI.Button button = (Dranefen.GUI.Button)Find(box, pressed);
                    if (!button.Visible)
                        return false;
                    ((Dranefen.GUI.CheckBox)Find(box, "checkBox")).Checked = applyToAll;
                    button.PerformClick();
                    return true;
                });
            Assert.Equal(expected, result);
        }
    }
}
