using System.Threading;
using System.Windows.Forms;
using Dranefen.General;
using Xunit;

namespace Dranefen.Tests
{
    public class InvokeManagerTests
    {
        [Fact]
        public void SetsControlStateFromAWorkerThread()
        {
            Form form = null;
            TextBox box = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread ui = new Thread(delegate()
            {
                form = new Form();
                box = new TextBox();
                form.Controls.Add(box);
                form.Shown += delegate { shown.Set(); };
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.WaitOne(10000));

            InvokeManager.SetText(box, "from worker");
            InvokeManager.SetEnabled(box, false);
            string text = InvokeManager.Generic.InvokeMethod<string>(box, delegate(object[] args) { return box.Text; });
            bool enabled = (bool)form.Invoke(new InvokeHandler<bool>(delegate { return box.Enabled; }));

            Assert.Equal("from worker", text);
            Assert.False(enabled);

            // A posted call's result comes later, so a result type that can't hold the pending
            // call gets its default.
            int ran = 0;
            Assert.Equal(0, InvokeManager.Generic.BeginInvokeMethod<int>(box, new ParameterizedInvokeHandler<int>(delegate(object[] args) { return ++ran; }), 5));
            Assert.Equal(0, InvokeManager.Generic.BeginInvokeMethod<int>(box, new InvokeHandler<int>(delegate { return ++ran; })));
            form.Invoke(new InvokeHandler(delegate { }));
            Assert.Equal(2, ran);
            form.Invoke(new InvokeHandler(form.Close));
            ui.Join(5000);
        }
    }
}
