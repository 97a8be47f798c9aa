using System;
using System.Windows.Forms;

namespace Dranefen.General
{
    /// <summary>
    /// Provides access to a Windows Forms control's members from another thread.
    /// </summary>
    /// <remarks>Uses Control.Invoke to execute methods/set property values.</remarks>
    public static class InvokeManager
    {
        #region Control Enabled

        private delegate void SetEnabledControlHandler(
            System.Windows.Forms.Control control,
            bool enabled
        );

        /// <summary>
        /// Sets the value of a control's Enabled property from another thread.
        /// </summary>
        /// <param name="control">The control upon which to set the Enabled property.</param>
        /// <param name="enabled">Enabled property value.</param>
        public static void SetEnabled(System.Windows.Forms.Control control, bool enabled)
        {
            SetEnabled(control, enabled, false);
        }

        /// <summary>
        /// Sets the value of a control's Enabled property from another thread.
        /// </summary>
        /// <param name="control">The control upon which to set the Enabled property.</param>
        /// <param name="enabled">Enabled property value.</param>
        /// <param name="async">Value that indicates whether to invoke the delegate
        /// asynchronously (true) or synchronously (false)</param>
        public static void SetEnabled(
            System.Windows.Forms.Control control,
            bool enabled,
            bool async
        )
        {
            // Marshals to the control's thread by re-entering this same method through a delegate.
            // On the UI thread InvokeRequired is false and the property is set directly.
            // InvokeRequired is false when no handle exists yet, so the property is then set on
            // the calling thread.
            if (control.InvokeRequired)
            {
                // The delegate's signature picks the two-parameter overload, so the re-entered
                // call on the UI thread takes the synchronous path.
                SetEnabledControlHandler setEnabled = SetEnabled;

                if (async)
                {
                    // The call is queued and returns at once, so the control may not be enabled
                    // yet when the caller continues.
                    control.BeginInvoke(
                        setEnabled,
                        new object[] { control, enabled }
                    );
                }
                else
                {
                    // The calling thread blocks until the UI thread runs the call, so waiting on
                    // the UI thread here would deadlock.
                    control.Invoke(
                        setEnabled,
                        new object[] { control, enabled }
                    );
                }
            }
            else
            {
                control.Enabled = enabled;
            }
        }

        #endregion

        #region ToolStripItem Enabled

        private delegate void SetEnabledToolstripItemHandler(
            System.Windows.Forms.ToolStripItem toolstrip,
            bool enabled
        );

        /// <summary>
        /// Sets the value of a tool strip item's Enabled property from another thread.
        /// </summary>
        /// <param name="toolstrip">The tool strip item upon which to set the Enabled property.</param>
        /// <param name="enabled">Enabled property value.</param>
        public static void SetEnabled(
            System.Windows.Forms.ToolStripItem toolstrip,
            bool enabled
        )
        {
            SetEnabled(toolstrip, enabled, false);
        }

        /// <summary>
        /// Sets the value of a tool strip item's Enabled property from another thread.
        /// </summary>
        /// <param name="toolstrip">The tool strip item upon which to set the Enabled property.</param>
        /// <param name="enabled">Enabled property value.</param>
        /// <param name="async">Value that indicates whether to invoke the delegate
        /// asynchronously (true) or synchronously (false)</param>
        public static void SetEnabled(
            System.Windows.Forms.ToolStripItem toolstrip,
            bool enabled,
            bool async
        )
        {
            // A tool strip item is not a control, so its owning ToolStrip decides the thread.
            // Owner is null for an item not placed on a strip.
            if (toolstrip.Owner.InvokeRequired)
            {
                // Binding to the two-parameter ToolStripItem overload keeps the re-entered call
                // synchronous on the UI thread.
                SetEnabledToolstripItemHandler setEnabled = SetEnabled;

                if (async)
                {
                    toolstrip.Owner.BeginInvoke(
                        setEnabled,
                        new object[] { toolstrip, enabled }
                    );
                }
                else
                {
                    toolstrip.Owner.Invoke(
                        setEnabled,
                        new object[] { toolstrip, enabled }
                    );
                }
            }
            else
            {
                toolstrip.Enabled = enabled;
            }
        }

        #endregion

        #region Control Visible

        private delegate void SetVisibleControlHandler(
            System.Windows.Forms.Control control,
            bool visible
        );

        /// <summary>
        /// Sets the value of a control's Visible property from another thread.
        /// </summary>
        /// <param name="control">The control upon which to set the Visible property.</param>
        /// <param name="visible">Visible property value.</param>
        public static void SetVisible(System.Windows.Forms.Control control, bool visible)
        {
            SetVisible(control, visible, false);
        }

        /// <summary>
        /// Sets the value of a control's Visible property from another thread.
        /// </summary>
        /// <param name="control">The control upon which to set the Visible property.</param>
        /// <param name="visible">Visible property value.</param>
        /// <param name="async">Value that indicates whether to invoke the delegate
        /// asynchronously (true) or synchronously (false)</param>
        public static void SetVisible(
            System.Windows.Forms.Control control,
            bool visible,
            bool async
        )
        {
            // The visibility change follows the same marshal-or-set-directly pattern as
            // SetEnabled.
            if (control.InvokeRequired)
            {
                SetVisibleControlHandler setVisible = SetVisible;

                if (async)
                {
                    control.BeginInvoke(
                        setVisible,
                        new object[] { control, visible }
                    );
                }
                else
                {
                    control.Invoke(
                        setVisible,
                        new object[] { control, visible }
                    );
                }
            }
            else
            {
                control.Visible = visible;
            }
        }

        #endregion

        #region ToolStripItem Visible

        private delegate void SetVisibleToolstripItemHandler(
            System.Windows.Forms.ToolStripItem toolstrip,
            bool visible
        );

        /// <summary>
        /// Sets the value of a tool strip item's Visible property from another thread.
        /// </summary>
        /// <param name="toolstrip">The tool strip item upon which to set the Visible property.</param>
        /// <param name="visible">Visible property value.</param>
        public static void SetVisible(
            System.Windows.Forms.ToolStripItem toolstrip,
            bool visible
        )
        {
            SetVisible(toolstrip, visible, false);
        }

        /// <summary>
        /// Sets the value of a tool strip item's Visible property from another thread.
        /// </summary>
        /// <param name="toolstrip">The tool strip item upon which to set the Visible property.</param>
        /// <param name="visible">Visible property value.</param>
        /// <param name="async">Value that indicates whether to invoke the delegate
        /// asynchronously (true) or synchronously (false)</param>
        public static void SetVisible(
            System.Windows.Forms.ToolStripItem toolstrip,
            bool visible,
            bool async
        )
        {
            // Thread affinity comes from the owning ToolStrip, as for Enabled.
            if (toolstrip.Owner.InvokeRequired)
            {
                SetVisibleToolstripItemHandler setVisible = SetVisible;

                if (async)
                {
                    toolstrip.Owner.BeginInvoke(
                        setVisible,
                        new object[] { toolstrip, visible }
                    );
                }
                else
                {
                    toolstrip.Owner.Invoke(
                        setVisible,
                        new object[] { toolstrip, visible }
                    );
                }
            }
            else
            {
                toolstrip.Visible = visible;
            }
        }

        #endregion

        #region Control Text

        private delegate void SetTextControlHandler(
            System.Windows.Forms.Control control,
            string text
        );

        /// <summary>
        /// Sets the value of a control's Text property from another thread.
        /// </summary>
        /// <param name="control">The control upon which to set the Text property.</param>
        /// <param name="text">Text property value.</param>
        public static void SetText(System.Windows.Forms.Control control, string text)
        {
            SetText(control, text, false);
        }

        /// <summary>
        /// Sets the value of a control's Text property from another thread.
        /// </summary>
        /// <param name="control">The control upon which to set the Text property.</param>
        /// <param name="text">Text property value.</param>
        /// <param name="async">Value that indicates whether to invoke the delegate
        /// asynchronously (true) or synchronously (false)</param>
        public static void SetText(
            System.Windows.Forms.Control control,
            string text,
            bool async
        )
        {
            // The text may be null; the direct assignment on the UI thread passes it through
            // unchanged.
            if (control.InvokeRequired)
            {
                SetTextControlHandler setText = SetText;

                if (async)
                {
                    control.BeginInvoke(
                        setText,
                        new object[] { control, text }
                    );
                }
                else
                {
                    control.Invoke(
                        setText,
                        new object[] { control, text }
                    );
                }
            }
            else
            {
                control.Text = text;
            }
        }

        #endregion

        #region ToolStripItem Text

        private delegate void SetTextToolstripItemHandler(
            System.Windows.Forms.ToolStripItem toolstrip,
            string text
        );

        /// <summary>
        /// Sets the value of a tool strip item's Text property from another thread.
        /// </summary>
        /// <param name="toolstrip">The tool strip item upon which to set the Text property.</param>
        /// <param name="text">Text property value.</param>
        public static void SetText(
            System.Windows.Forms.ToolStripItem toolstrip,
            string text
        )
        {
            SetText(toolstrip, text, false);
        }

        /// <summary>
        /// Sets the value of a tool strip item's Text property from another thread.
        /// </summary>
        /// <param name="toolstrip">The tool strip item upon which to set the Text property.</param>
        /// <param name="text">Text property value.</param>
        /// <param name="async">Value that indicates whether to invoke the delegate
        /// asynchronously (true) or synchronously (false)</param>
        public static void SetText(
            System.Windows.Forms.ToolStripItem toolstrip,
            string text,
            bool async
        )
        {
            // Thread affinity comes from the owning ToolStrip, as for Enabled.
            if (toolstrip.Owner.InvokeRequired)
            {
                SetTextToolstripItemHandler setText = SetText;

                if (async)
                {
                    toolstrip.Owner.BeginInvoke(
                        setText,
                        new object[] { toolstrip, text }
                    );
                }
                else
                {
                    toolstrip.Owner.Invoke(
                        setText,
                        new object[] { toolstrip, text }
                    );
                }
            }
            else
            {
                toolstrip.Text = text;
            }
        }

        #endregion

        #region ComboBox Text

        /// <summary>
        /// Delegate used to read SelectedIndex back on the combo box's thread.
        /// </summary>
        private delegate int GetComboBoxSelectedIndexHandler(
            System.Windows.Forms.ComboBox comboBox
        );

        /// <summary>
        /// Gets the index of a combo box's SelectedIndex property from another thread.
        /// </summary>
        /// <param name="comboBox">The combo box from which to get the SelectedIndex property.</param>
        public static int GetComboBoxSelectedIndex(System.Windows.Forms.ComboBox comboBox)
        {
            if (comboBox.InvokeRequired)
            {
                GetComboBoxSelectedIndexHandler getSelectedIndex = GetComboBoxSelectedIndex;
                // The read is always synchronous because a value must be returned; Invoke gives
                // back the boxed int, which is unboxed here.
                return (Int32)comboBox.Invoke(
                    getSelectedIndex,
                    new object[] { comboBox }
                );
            }
            else
            {
                // The value is -1 when nothing is selected.
                return comboBox.SelectedIndex;
            }
        }

        #endregion

        #region Close Form

        /// <summary>
        /// Close form from another thread.
        /// </summary>
        /// <param name="form">The form to close.</param>
        public static void CloseForm(System.Windows.Forms.Form form)
        {
            CloseForm(form, false);
        }

        #endregion

        #region Show Form

        /// <summary>
        /// Show form from another thread.
        /// </summary>
        /// <param name="form">The form to show.</param>
        public static void ShowForm(System.Windows.Forms.Form form)
        {
            ShowForm(form, false);
        }

        /// <summary>
        /// Show dialog form from another thread.
        /// </summary>
        /// <param name="form">The form to show.</param>
        public static void ShowDialogForm(System.Windows.Forms.Form form)
        {
            ShowDialogForm(form, false);
        }

        /// <summary>
        /// Show dialog form from another thread, and manually specify form owner.
        /// </summary>
        /// <param name="form">The form to show.</param>
        /// <param name="owner">Owner of the current instance.</param>
        public static void ShowDialogForm(
            System.Windows.Forms.Form form,
            System.Windows.Forms.IWin32Window owner
        )
        {
            ShowDialogForm(form, owner, false);
        }

        #endregion

        #region Hide Form

        /// <summary>
        /// Hide form from another thread.
        /// </summary>
        /// <param name="form">The form to hide.</param>
        public static void HideForm(System.Windows.Forms.Form form)
        {
            HideForm(form, false);
        }

        #endregion

        #region Close form

        private delegate void CloseFormHandlerRecursive(
            System.Windows.Forms.Form form
        );

        /// <summary>
        /// Close form from another thread.
        /// </summary>
        /// <param name="form">The form to close.</param>
        /// <param name="async">Value that indicates whether to invoke the delegate
        /// asynchronously (true) or synchronously (false)</param>
        public static void CloseForm(
            System.Windows.Forms.Form form,
            bool async
        )
        {
            // The form is closed on its own thread. With async true the call returns before the
            // form has actually closed.
            if (form.InvokeRequired)
            {
                CloseFormHandlerRecursive closeForm = CloseForm;

                if (async)
                {
                    form.BeginInvoke(
                        closeForm,
                        new object[] { form }
                    );
                }
                else
                {
                    form.Invoke(
                        closeForm,
                        new object[] { form }
                    );
                }
            }
            else
            {
                form.Close();
            }
        }

        #endregion

        #region Show form

        private delegate void ShowFormHandlerRecursive(
            System.Windows.Forms.Form form
        );

        /// <summary>
        /// Show form from another thread.
        /// </summary>
        /// <param name="form">The form to show.</param>
        /// <param name="async">Value that indicates whether to invoke the delegate
        /// asynchronously (true) or synchronously (false)</param>
        public static void ShowForm(
            System.Windows.Forms.Form form,
            bool async
        )
        {
            // Show is marshalled so the form is shown on the thread that owns its handle.
            if (form.InvokeRequired)
            {
                ShowFormHandlerRecursive showForm = ShowForm;

                if (async)
                {
                    form.BeginInvoke(
                        showForm,
                        new object[] { form }
                    );
                }
                else
                {
                    form.Invoke(
                        showForm,
                        new object[] { form }
                    );
                }
            }
            else
            {
                form.Show();
            }
        }

        #endregion

        #region Show Dialog Form

        private delegate void ShowDialogFormHandlerRecursive(
            System.Windows.Forms.Form form
        );

        /// <summary>
        /// Show dialog form from another thread.
        /// </summary>
        /// <param name="form">The form to show.</param>
        /// <param name="async">Value that indicates whether to invoke the delegate
        /// asynchronously (true) or synchronously (false)</param>
        public static void ShowDialogForm(
            System.Windows.Forms.Form form,
            bool async
        )
        {
            // With async false the caller stays blocked until the modal dialog is dismissed,
            // because Invoke waits for ShowDialog to return.
            if (form.InvokeRequired)
            {
                ShowDialogFormHandlerRecursive showDialogForm = ShowDialogForm;

                if (async)
                {
                    form.BeginInvoke(
                        showDialogForm,
                        new object[] { form }
                    );
                }
                else
                {
                    form.Invoke(
                        showDialogForm,
                        new object[] { form }
                    );
                }
            }
            else
            {
                // ShowDialog blocks this UI thread until the dialog closes, and its DialogResult
                // is discarded.
                form.ShowDialog();
            }
        }

        #endregion

        #region Show Dialog Form With Owner

        private delegate void ShowDialogFormHandlerRecursiveWithOwner(
            System.Windows.Forms.Form form,
            System.Windows.Forms.IWin32Window owner
        );

        /// <summary>
        /// Show dialog form from another thread, and manually specify form owner.
        /// </summary>
        /// <param name="form">The form to show.</param>
        /// <param name="owner">Owner of the current instance.</param>
        /// <param name="async">Value that indicates whether to invoke the delegate
        /// asynchronously (true) or synchronously (false)</param>
        public static void ShowDialogForm(
            System.Windows.Forms.Form form,
            System.Windows.Forms.IWin32Window owner,
            bool async
        )
        {
            // The owner travels with the form through the marshalled call, so the dialog opens
            // modal to that window.
            if (form.InvokeRequired)
            {
                ShowDialogFormHandlerRecursiveWithOwner showDialogForm = ShowDialogForm;

                if (async)
                {
                    form.BeginInvoke(
                        showDialogForm,
                        new object[] { form, owner }
                    );
                }
                else
                {
                    form.Invoke(
                        showDialogForm,
                        new object[] { form, owner }
                    );
                }
            }
            else
            {
                form.ShowDialog(owner);
            }
        }

        #endregion

        #region Hide Form

        private delegate void HideFormHandlerRecursive(
            System.Windows.Forms.Form form
        );

        /// <summary>
        /// Hide form from another thread.
        /// </summary>
        /// <param name="form">The form to hide.</param>
        /// <param name="async">Value that indicates whether to invoke the delegate
        /// asynchronously (true) or synchronously (false)</param>
        public static void HideForm(
            System.Windows.Forms.Form form,
            bool async
        )
        {
            // Hide only changes visibility on the form's thread; the form is not closed or
            // disposed.
            if (form.InvokeRequired)
            {
                HideFormHandlerRecursive hideForm = HideForm;

                if (async)
                {
                    form.BeginInvoke(
                        hideForm,
                        new object[] { form }
                    );
                }
                else
                {
                    form.Invoke(
                        hideForm,
                        new object[] { form }
                    );
                }
            }
            else
            {
                form.Hide();
            }
        }

        #endregion


        #region Generic

        /// <summary>
        /// Runs arbitrary delegates on a control's UI thread. Every public overload forwards to one
        /// of four private cores below.
        /// </summary>
        public class Generic
        {
            /// <summary>
            /// Invokes a method on a specified control (delegate with no return value and no parameters).
            /// </summary>
            /// <param name="control">Control with which to invoke the method.</param>
            /// <param name="method">The method to be invoked.</param>
            public static void InvokeMethod(
                System.Windows.Forms.Control control,
                ParameterizedInvokeHandler method
            )
            {
                // The empty array is not null, so across threads the delegate receives an empty
                // array.
                InvokeMethod(control, method, false, new object[] { });
            }

            /// <summary>
            /// Invokes a method on a specified control (delegate with no return value that takes parameters).
            /// </summary>
            /// <param name="control">Control with which to invoke the method.</param>
            /// <param name="method">The method to be invoked.</param>
            /// <param name="args">All arguments with which to invoke the method (beging
            /// with the first index).</param>
            public static void InvokeMethod(
                System.Windows.Forms.Control control,
                ParameterizedInvokeHandler method,
                params object[] args
            )
            {
                InvokeMethod(control, method, false, args);
            }

            /// <summary>
            /// Invokes a method asynchronously on a specified control
            /// (delegate with no return value and no parameters).
            /// </summary>
            /// <param name="control">Control with which to invoke the method.</param>
            /// <param name="method">The method to be invoked.</param>
            public static void BeginInvokeMethod(
                System.Windows.Forms.Control control,
                ParameterizedInvokeHandler method
            )
            {
                // The empty array, not null, is forwarded here, as in the synchronous overload.
                InvokeMethod(control, method, true, new object[] { });
            }

            /// <summary>
            /// Invokes a method asynchronously on a specified control
            /// (delegate with no return value that takes parameters).
            /// </summary>
            /// <param name="control">Control with which to invoke the method.</param>
            /// <param name="method">The method to be invoked.</param>
            /// <param name="args">All arguments with which to invoke the method (beging
            /// with the first index).</param>
            public static void BeginInvokeMethod(
                System.Windows.Forms.Control control,
                ParameterizedInvokeHandler method,
                params object[] args
            )
            {
                InvokeMethod(control, method, true, args);
            }

            /// <summary>
            /// Invokes a method on a specified control
            /// (generic type; delegate with return value and no parameters).
            /// </summary>
            /// <typeparam name="T">Generic type.</typeparam>
            /// <param name="control">Control with which to invoke the method.</param>
            /// <param name="method">The method to be invoked.</param>
            /// <returns>Parameterized type object.</returns>
            public static T InvokeMethod<T>(
                System.Windows.Forms.Control control,
                ParameterizedInvokeHandler<T> method
            )
            {
                // An empty args array, as in the non-generic overloads, so the delegate always gets
                // its one parameter.
                return InvokeMethod<T>(control, method, false, new object[] { });
            }

            /// <summary>
            /// Invokes a method on a specified control
            /// (generic type; delegate with return value that takes parameters).
            /// </summary>
            /// <typeparam name="T">Generic type.</typeparam>
            /// <param name="control">Control with which to invoke the method.</param>
            /// <param name="method">The method to be invoked.</param>
            /// <param name="args">All arguments with which to invoke the method (beging
            /// with the first index).</param>
            /// <returns>Parameterized type object.</returns>
            public static T InvokeMethod<T>(
                System.Windows.Forms.Control control,
                ParameterizedInvokeHandler<T> method,
                params object[] args
            )
            {
                return InvokeMethod<T>(control, method, false, args);
            }

            /// <summary>
            /// Invokes a method asynchronously on a specified control
            /// (generic type; delegate with return value and no parameters).
            /// </summary>
            /// <typeparam name="T">Generic type.</typeparam>
            /// <param name="control">Control with which to invoke the method.</param>
            /// <param name="method">The method to be invoked.</param>
            /// <returns>Parameterized type object.</returns>
            public static T BeginInvokeMethod<T>(
                System.Windows.Forms.Control control,
                ParameterizedInvokeHandler<T> method
            )
            {
                // Starts an asynchronous call, so T receives the BeginInvoke result where it can
                // hold it, or default(T), not the delegate's value, when a marshal is needed.
                return InvokeMethod<T>(control, method, true, new object[] { });
            }

            /// <summary>
            /// Invokes a method asynchronously on a specified control
            /// (generic type; delegate with return value that takes parameters).
            /// </summary>
            /// <typeparam name="T">Generic type.</typeparam>
            /// <param name="control">Control with which to invoke the method.</param>
            /// <param name="method">The method to be invoked.</param>
            /// <param name="args">All arguments with which to invoke the method (beging
            /// with the first index).</param>
            /// <returns>Parameterized type object.</returns>
            public static T BeginInvokeMethod<T>(
                System.Windows.Forms.Control control,
                ParameterizedInvokeHandler<T> method,
                params object[] args
            )
            {
                // Same caveat: off the UI thread the value returned is the IAsyncResult where T
                // can hold it, or default(T).
                return InvokeMethod<T>(control, method, true, args);
            }




            /// <summary>
            /// Invokes a method on a specified control (delegate with no return value and no parameters).
            /// </summary>
            /// <param name="control">Control with which to invoke the method.</param>
            /// <param name="method">The method to be invoked.</param>
            public static void InvokeMethod(
                System.Windows.Forms.Control control,
                InvokeHandler method
            )
            {
                InvokeMethod(control, method, false);
            }


            /// <summary>
            /// Invokes a method on a specified control
            /// (generic type; delegate with return value and no parameters).
            /// </summary>
            /// <typeparam name="T">Generic type.</typeparam>
            /// <param name="control">Control with which to invoke the method.</param>
            /// <param name="method">The method to be invoked.</param>
            /// <returns>Parameterized type object.</returns>
            public static T InvokeMethod<T>(
                System.Windows.Forms.Control control,
                InvokeHandler<T> method
            )
            {
                return InvokeMethod<T>(control, method, false);
            }


            /// <summary>
            /// Invokes a method asynchronously on a specified control
            /// (delegate with no return value and no parameters).
            /// </summary>
            /// <param name="control">Control with which to invoke the method.</param>
            /// <param name="method">The method to be invoked.</param>
            public static void BeginInvokeMethod(
                System.Windows.Forms.Control control,
                InvokeHandler method
            )
            {
                InvokeMethod(control, method, true);
            }

            /// <summary>
            /// Invokes a method asynchronously on a specified control
            /// (generic type; delegate with return value and no parameters).
            /// </summary>
            /// <typeparam name="T">Generic type.</typeparam>
            /// <param name="control">Control with which to invoke the method.</param>
            /// <param name="method">The method to be invoked.</param>
            /// <returns>Parameterized type object.</returns>
            public static T BeginInvokeMethod<T>(
                System.Windows.Forms.Control control,
                InvokeHandler<T> method
            )
            {
                // Off the UI thread T receives the IAsyncResult from BeginInvoke where it can hold
                // it, or default(T); on the UI thread it receives the delegate's actual result.
                return InvokeMethod<T>(control, method, true);
            }



            #region Private methods

            /// <summary>
            /// Core for a parameterised delegate with no result. A null or disposing control makes
            /// the call a silent no-op, so work posted during shutdown is dropped. A handle that is
            /// already disposed is not caught by this check.
            /// </summary>
            private static void InvokeMethod(
                System.Windows.Forms.Control control,
                ParameterizedInvokeHandler method,
                bool async,
                object[] args
            )
            {
                if (control == null || control.Disposing)
                {
                    return;
                }

                if (!control.InvokeRequired)
                {
                    // The delegate runs synchronously on the caller's thread whatever the async
                    // flag says, so with async true the caller can still be blocked.
                    method(args);
                }
                else
                {
                    if (args == null)
                    {
                        if (async)
                        {
                            // A null args array reaches the delegate with no arguments, unlike the
                            // direct call, which would pass null.
                            control.BeginInvoke(method);
                        }
                        else
                        {
                            control.Invoke(method);
                        }
                    }
                    else
                    {
                        if (async)
                        {
                            // The wrapping array makes the args array arrive as the single
                            // delegate parameter; without it Invoke would spread its elements
                            // across several parameters.
                            control.BeginInvoke(
                                method,
                                new object[] { args }
                            );
                        }
                        else
                        {
                            control.Invoke(
                                method,
                                new object[] { args }
                            );
                        }
                    }
                }
            }

            /// <summary>
            /// Generic core for a delegate that takes the argument array and returns a result. A
            /// null or disposing control yields default(T) without running the delegate.
            /// </summary>
            private static T InvokeMethod<T>(
                System.Windows.Forms.Control control,
                ParameterizedInvokeHandler<T> method,
                bool async,
                object[] args
            )
            {
                if (control == null || control.Disposing)
                {
                    return default(T);
                }

                if (!control.InvokeRequired)
                {
                    // On the owning thread the delegate gets args as given, which may be null when
                    // the no-argument overloads pass null.
                    return method(args);
                }
                else
                {
                    if (args == null)
                    {
                        if (async)
                        {
                            // A null args array reaches the delegate with no arguments.
                            // BeginInvoke returns an IAsyncResult, not the delegate's result, so T
                            // receives it where T can hold it and default(T) otherwise.
                            object pending = control.BeginInvoke(method);
                            return pending is T ? (T)pending : default(T);
                        }
                        else
                        {
                            return (T)control.Invoke(method);
                        }
                    }
                    else
                    {
                        if (async)
                        {
                            // The array is wrapped in another array so the delegate receives the
                            // whole array as its single parameter, not spread across several
                            // parameters. BeginInvoke's IAsyncResult is handed on as above.
                            object pending = control.BeginInvoke(
                                method,
                                new object[] { args }
                            );
                            return pending is T ? (T)pending : default(T);
                        }
                        else
                        {
                            // The same wrapping applies: Invoke passes the inner array to the
                            // delegate as one argument and returns its result.
                            return (T)control.Invoke(
                                method,
                                new object[] { args }
                            );
                        }
                    }
                }
            }

            /// <summary>
            /// Core for a parameterless delegate with no result. It follows the same null and
            /// disposing guard and the same thread check as the other cores.
            /// </summary>
            private static void InvokeMethod(
                System.Windows.Forms.Control control,
                InvokeHandler method,
                bool async
            )
            {
                if (control == null || control.Disposing)
                {
                    return;
                }

                if (!control.InvokeRequired)
                {
                    method();
                }
                else
                {
                    if (async)
                    {
                        control.BeginInvoke(method);
                    }
                    else
                    {
                        control.Invoke(method);
                    }
                }
            }

            /// <summary>
            /// Generic core for a parameterless delegate with a result. A null or disposing control
            /// yields default(T) without running the delegate.
            /// </summary>
            private static T InvokeMethod<T>(
                System.Windows.Forms.Control control,
                InvokeHandler<T> method,
                bool async
            )
            {
                if (control == null || control.Disposing)
                {
                    return default(T);
                }

                if (!control.InvokeRequired)
                {
                    // On the owning thread the delegate runs directly, so the async flag has no
                    // effect here.
                    return method();
                }
                else
                {
                    if (async)
                    {
                        // BeginInvoke returns an IAsyncResult, not the delegate's result, so T
                        // receives it where T can hold it and default(T) otherwise.
                        object pending = control.BeginInvoke(method);
                        return pending is T ? (T)pending : default(T);
                    }
                    else
                    {
                        // Invoke blocks until the delegate has run on the UI thread and returns
                        // its result boxed as object.
                        return (T)control.Invoke(method);
                    }
                }
            }

            #endregion
        }

        #endregion
    }
}
