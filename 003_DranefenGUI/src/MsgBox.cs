/*
 * Shows a modal message dialog built on Dranefen.CustomMessageBox and returns the DialogResultType
 * that the dialog reports. Every public Show overload forwards to the ten-parameter overload,
 * filling in whatever the caller left out. The defaults are an empty caption, an OK button, no
 * icon, the first button as default, no preview image, no owner and a hidden, unchecked check box.
 * When an owner control is given from a thread other than its UI thread, the call is first
 * marshalled onto that thread, and only then is the form built and shown.
 */
#region Using directives

using System.Windows.Forms;
using System.Drawing;

#endregion

namespace Dranefen.GUI
{
    public static class MsgBox
    {
        #region Public methods

        /// <summary>
        /// Binds to the (message, caption, buttons) overload, which then adds the remaining
        /// defaults, so this call still ends up in the full overload.
        /// </summary>
        public static DialogResultType Show(string message)
        {
            return Show(message, string.Empty, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Passing the owner makes the dialog modal to it and lets the full overload marshal the
        /// call onto the owner's UI thread when needed.
        /// </summary>
        public static DialogResultType Show(string message, Control owner)
        {
            return Show(message, string.Empty, MessageBoxButtons.OK,
              string.Empty, false, false, null, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, owner);
        }

        public static DialogResultType Show(string message, string caption)
        {
            return Show(message, caption, MessageBoxButtons.OK,
              string.Empty, false, false, null, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, null);
        }

        public static DialogResultType Show(string message, string caption, Control owner)
        {
            return Show(message, caption, MessageBoxButtons.OK,
              string.Empty, false, false, null, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, owner);
        }

        public static DialogResultType Show(string message, string caption, MessageBoxIcon icon)
        {
            return Show(message, caption, MessageBoxButtons.OK,
              string.Empty, false, false, null, icon, MessageBoxDefaultButton.Button1, null);
        }

        public static DialogResultType Show(string message, string caption, MessageBoxIcon icon, Control owner)
        {
            return Show(message, caption, MessageBoxButtons.OK,
              string.Empty, false, false, null, icon, MessageBoxDefaultButton.Button1, owner);
        }

        public static DialogResultType Show(string message, string caption, MessageBoxButtons buttons)
        {
            return Show(message, caption, buttons,
              string.Empty, false, false, null, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, null);
        }

        public static DialogResultType Show(string message, string caption, MessageBoxButtons buttons, Control owner)
        {
            return Show(message, caption, buttons,
              string.Empty, false, false, null, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, owner);
        }

        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(message, caption, buttons,
              string.Empty, false, false, null, icon, MessageBoxDefaultButton.Button1, null);
        }

        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon, Control owner)
        {
            return Show(message, caption, buttons,
              string.Empty, false, false, null, icon, MessageBoxDefaultButton.Button1, owner);
        }

        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton)
        {
            return Show(message, caption, buttons,
              string.Empty, false, false, null, icon, defaultButton, null);
        }

        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton, Control owner)
        {
            return Show(message, caption, buttons,
              string.Empty, false, false, null, icon, defaultButton, owner);
        }

        /// <summary>
        /// Preview-image overloads pass the bitmap through as the form's Thumbnail and keep the
        /// check box hidden.
        /// </summary>
        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon, Bitmap previewImage)
        {
            return Show(message, caption, buttons,
              string.Empty, false, false, previewImage, icon, MessageBoxDefaultButton.Button1, null);
        }

        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon, Bitmap previewImage,
            Control owner)
        {
            return Show(message, caption, buttons,
              string.Empty, false, false, previewImage, icon, MessageBoxDefaultButton.Button1, owner);
        }

        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton, Bitmap previewImage)
        {
            return Show(message, caption, buttons,
              string.Empty, false, false, previewImage, icon, defaultButton, null);
        }

        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton, Bitmap previewImage,
            Control owner)
        {
            return Show(message, caption, buttons,
              string.Empty, false, false, previewImage, icon, defaultButton, owner);
        }

        /// <summary>
        /// Unlike the overloads above, supplying applyForAllText turns showApplyForAll on, so the
        /// check box area is shown, starting unchecked.
        /// </summary>
        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, string applyForAllText)
        {
            return Show(message, caption, buttons,
              applyForAllText, false, true, null, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, null);
        }

        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, string applyForAllText, Control owner)
        {
            return Show(message, caption, buttons,
              applyForAllText, false, true, null, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, owner);
        }

        /// <summary>
        /// Here the caller decides both the initial check state and visibility, so text can be
        /// supplied and still kept hidden by passing false.
        /// </summary>
        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, string applyForAllText,
            bool applyForAllInit, bool showApplyForAll)
        {
            return Show(message, caption, buttons,
              applyForAllText, applyForAllInit, showApplyForAll, null, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, null);
        }

        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, string applyForAllText,
            bool applyForAllInit, bool showApplyForAll, Control owner)
        {
            return Show(message, caption, buttons,
              applyForAllText, applyForAllInit, showApplyForAll, null, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, owner);
        }

        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, string applyForAllText,
            bool applyForAllInit, bool showApplyForAll, Bitmap previewImage)
        {
            return Show(message, caption, buttons,
              applyForAllText, applyForAllInit, showApplyForAll, previewImage, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, null);
        }

        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, string applyForAllText,
            bool applyForAllInit, bool showApplyForAll, Bitmap previewImage,
            Control owner)
        {
            return Show(message, caption, buttons,
              applyForAllText, applyForAllInit, showApplyForAll, previewImage, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, owner);
        }

        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, string applyForAllText,
            bool applyForAllInit, bool showApplyForAll, Bitmap previewImage, MessageBoxIcon icon,
            Control owner)
        {
            return Show(message, caption, buttons,
              applyForAllText, applyForAllInit, showApplyForAll, previewImage, icon, MessageBoxDefaultButton.Button1, owner);
        }

        /// <summary>
        /// Every other overload ends here. A null owner skips the thread check and passes null to
        /// ShowDialog. An empty applyForAllText leaves the form's own check box text in place.
        /// </summary>
        public static DialogResultType Show(string message, string caption,
            MessageBoxButtons buttons, string applyForAllText,
            bool applyForAllInit, bool showApplyForAll, Bitmap previewImage, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton, Control owner)
        {
            DialogResultType res;

            // InvokeRequired is true when the caller is not on the thread that created the owner's
            // handle. Control.Invoke then blocks until this same method has run on that thread and
            // returns its boxed result.
            if (owner != null && owner.InvokeRequired)
            {
                // The re-entrant call passes the same owner, but on the UI thread InvokeRequired
                // is false, so it falls through to build the form instead of looping.
                return (DialogResultType)owner.Invoke(new Q_Show(Show), new object[] { 
                  message, caption, buttons, 
                  applyForAllText, applyForAllInit, showApplyForAll, 
                  previewImage, icon, defaultButton, owner });
            }

            // The using block disposes the form, and any resources it holds, as soon as the dialog
            // closes, even if showing it throws.
            using (Dranefen.CustomMessageBox msgForm =
              new Dranefen.CustomMessageBox())
            {
                // Only a non-empty text replaces the form's check box label, so the empty default
                // from the overloads never blanks it.
                if (!string.IsNullOrEmpty(applyForAllText))
                    msgForm.CheckBoxText = applyForAllText;

                // Check state and heading-panel visibility are set whether or not custom text was
                // given.
                msgForm.CheckBoxChecked = applyForAllInit;
                msgForm.HeadingPanelVisible = showApplyForAll;

                msgForm.Caption = caption;
                msgForm.Thumbnail = previewImage;
                msgForm.Icon = icon;
                msgForm.Buttons = buttons;
                msgForm.DefaultButton = defaultButton;
                msgForm.Message = message;


                // ShowDialog blocks until the user closes the form; its result is copied out
                // before disposal so it can be returned after the using block.
                res = msgForm.ShowDialog(owner);
            }

            return res;
        }

        #endregion

        #region Private declarations
        /// <summary>
        /// Its parameter list matches the full Show overload exactly, which is what lets new
        /// Q_Show(Show) pick that overload out of the method group for Control.Invoke.
        /// </summary>
        private delegate DialogResultType Q_Show(
          string message, string caption,
          MessageBoxButtons buttons,
          string applyForAllText, bool applyForAllInit, bool showApplyForAll,
          Bitmap preview,
          MessageBoxIcon icon, MessageBoxDefaultButton defaultButton,
          Control owner);
        #endregion
    }
}
