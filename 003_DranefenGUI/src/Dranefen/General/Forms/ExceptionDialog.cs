/*
 * Shows an exception report and lets the user send it, skip it or view more detail. Clicking "Yes,
 * send it" starts a worker thread running SendException, which builds an ExceptionReporter from
 * Exception, ProdcutId, UniqueID and UniqueProcessID, so these must be set before the user clicks.
 * The worker switches to the progress panel and routes every control update through InvokeManager.
 * "No, don't send it" sets DialogResult to Abort and closes the form.
 */
namespace Dranefen.General.Forms {
	#region Using Clauses
	using System;
	using System.Text;
	using System.Drawing;
	using System.ComponentModel;
	using System.Threading;
	using System.Resources;
	using System.Security.Cryptography;
	using System.Windows.Forms;

	using Dranefen.General.IO;
	using Dranefen.General.Web;
	using Dranefen.GUI;

	using Button = Dranefen.GUI.Button;
	using Panel = System.Windows.Forms.Panel;
	#endregion

	/// <summary>
	/// Summary description for the ExceptionDialog form.
	/// </summary>
	public sealed partial class ExceptionDialog : SkinnedForm {
		#region Private Fields
		private bool mCanIgnore;
		private Exception mException;
		private Thread mThread;
		private string mLogFileName;
		private WebDataPoster mPoster;

		private IContainer components;
		private Button btnClose;
		private Button btnRefresh;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.Label lblTitle;
		private Button btnMoreInfo;
		private PanelsHost ph;
		private HostedPanel panel1;
		private HostedPanel panel2;
		private System.Windows.Forms.Label label1;
		private Button btnSave;
		private Panel panel4;
		private LoadingControl progressControl1;
		private string mUniqueID;
		private string mUniqueProcessID;
		private int mProdcutID;
		#endregion

		#region Constructor / Destructor
		/// <summary>
		/// Default Constructor
		/// </summary>
		public ExceptionDialog(bool canIgnore) :this() {
			// Chains to this() first so that btnClose exists before it is enabled or disabled
			// here.
			mCanIgnore=canIgnore;
			btnClose.Enabled=CanClose=canIgnore;
		}

		/// <summary>
		/// Builds the dialog's controls.
		/// </summary>
		public ExceptionDialog() {
			InitializeComponent();
		}

		/// <summary>
		/// Make sure we clean up core cuddly resources
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
    
		#region Properties
		/// <summary>
		/// Is the user exception purely unique or it's unique among all installations?
		/// </summary>
		public string UniqueID {
			get { return mUniqueID; }
			set { mUniqueID = value; }
		}

		/// <summary>
		/// Is the user exception purely unique or it's unique among all installations?
		/// </summary>
		public string UniqueProcessID {
			get { return mUniqueProcessID; }
			set { mUniqueProcessID = value; }
		}

		/// <summary>
		/// Get and set the product
		/// </summary>
		public int ProdcutId {
			get { return mProdcutID; }
			set { mProdcutID = value; }
		}
	
		/// <summary>
		/// Store the exception
		/// </summary>
		public Exception Exception {
			get { return mException; }
			set { mException=value; }
		}
		#endregion

		#region Protected Methods
		private void btnRefresh_Click(object sender, EventArgs e) {
			// A new thread starts only when none is running, so repeated clicks during a send
			// start no second report; a retry keeps the same thread alive, so the guard holds
			// through retries too.
			if(mThread == null || mThread.IsAlive == false) {
				mThread = new Thread(SendException);
				mThread.Priority = ThreadPriority.Normal;
				mThread.Start();
			}
		}

		/// <summary>
		/// Close the form
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnIgnore_Click(object sender, EventArgs e) {
			DialogResult=DialogResult.Abort;
			Close();
		}

		/// <summary>
		/// Set the view
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e) {
			// Overrides the designer's choice of panel2, so the explanatory text on panel1 shows
			// first rather than the progress view.
			ph.SelectedPanel=panel1;
			base.OnLoad (e);
		}

		/// <summary>
		/// Takes object[] to fit ParameterizedInvokeHandler; anything in args[0] that is not a
		/// HostedPanel becomes null.
		/// </summary>
		private void SetView(object[] args) {
			ph.SelectedPanel=args[0] as HostedPanel;
		}

		/// <summary>
		/// Runs on the worker thread. A failed send asks the user whether to retry, and a Yes makes
		/// the finally block call this method again, so each retry adds one stack level and the
		/// send button stays disabled until a send succeeds or the user answers No.
		/// </summary>
		private void SendException() {
			object[] args=new object[1];
			ExceptionReporter reporter = new ExceptionReporter(mException, ProdcutId, UniqueID, UniqueProcessID);
			bool tryAgain=false;
			// Disable the send button while sending
			InvokeManager.SetEnabled(btnRefresh, false);
			InvokeManager.SetText(label1, "Sending email exception report...");
			args[0]=panel2;
			InvokeManager.Generic.InvokeMethod(this, new ParameterizedInvokeHandler(SetView), args);
			try {
				reporter.Send();
			} catch(Exception ex) {
				InvokeManager.SetText(label1,"Failed to send an email, shoot!");
				if(MsgBox.Show("Failed to send the exception report due to a " + ex.Message + " exception condition.\n\nWould you like to try again?","Oops!", MessageBoxButtons.YesNo, MessageBoxIcon.Error, this) == DialogResultType.Yes)
					tryAgain = true;
			} finally {
				// Reached after a successful send or a declined retry: the view returns to panel1,
				// the button is re-enabled and InvokeManager.CloseForm is called.
				if(!tryAgain) {
					InvokeManager.Generic.InvokeMethod(this, new ParameterizedInvokeHandler(SetView), new object[] { panel1 });
					InvokeManager.SetEnabled(btnRefresh, true);
					InvokeManager.CloseForm(this);
				} else
					SendException();
			}
		}
		#endregion

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ExceptionDialog));
			btnClose = new Button();
			btnRefresh = new Button();
			lblText = new System.Windows.Forms.Label();
			lblTitle = new System.Windows.Forms.Label();
			btnMoreInfo = new Button();
			ph = new PanelsHost();
			panel1 = new HostedPanel();
			panel2 = new HostedPanel();
			label1 = new System.Windows.Forms.Label();
			progressControl1 = new LoadingControl();
			btnSave = new Button();
			panel4 = new Panel();
			ContainerPanel.SuspendLayout();
			ph.SuspendLayout();
			panel1.SuspendLayout();
			panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(progressControl1)).BeginInit();
			panel4.SuspendLayout();
			SuspendLayout();
			// 
			// ContainerPanel
			// 
			ContainerPanel.Controls.Add(ph);
			ContainerPanel.Controls.Add(panel4);
			ContainerPanel.Size = new System.Drawing.Size(434, 106);
			// 
			// btnClose
			// 
			btnClose.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			btnClose.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			btnClose.BaseColor = System.Drawing.Color.FromArgb(((System.Byte)(20)), ((System.Byte)(20)), ((System.Byte)(20)));
			btnClose.DialogResult = DialogResult.Cancel;
			btnClose.Image = null;
			btnClose.Location = new System.Drawing.Point(7, 59);
			btnClose.Name = "btnClose";
			btnClose.Size = new System.Drawing.Size(113, 22);
			btnClose.SkinPath = "Buttons\\MediumGenericBtn.SDF";
			btnClose.TabIndex = 2;
			btnClose.Text = "Close this error";
			btnClose.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// btnRefresh
			// 
			btnRefresh.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			btnRefresh.BaseColor = System.Drawing.Color.FromArgb(((System.Byte)(20)), ((System.Byte)(20)), ((System.Byte)(20)));
			btnRefresh.Image = null;
			btnRefresh.Location = new System.Drawing.Point(7, 3);
			btnRefresh.Name = "btnRefresh";
			btnRefresh.Size = new System.Drawing.Size(113, 22);
			btnRefresh.SkinPath = "Buttons\\MediumGenericBtn.SDF";
			btnRefresh.TabIndex = 0;
			btnRefresh.Text = "Yes, send it";
			btnRefresh.TextAlign = ContentAlignment.MiddleCenter;
			btnRefresh.Click += new System.EventHandler(btnRefresh_Click);
			// 
			// lblText
			// 
			lblText.Dock = System.Windows.Forms.DockStyle.Fill;
			lblText.Location = new System.Drawing.Point(0, 18);
			lblText.Name = "lblText";
			lblText.Size = new System.Drawing.Size(311, 88);
			lblText.TabIndex = 3;
			lblText.Text = resources.GetString("lblText.Text");
			// 
			// lblTitle
			// 
			lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
			lblTitle.Font = new System.Drawing.Font("Arial", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblTitle.Location = new System.Drawing.Point(0, 0);
			lblTitle.Name = "lblTitle";
			lblTitle.Size = new System.Drawing.Size(311, 18);
			lblTitle.TabIndex = 2;
			lblTitle.Text = "Exception Report";
			// 
			// btnMoreInfo
			// 
			btnMoreInfo.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			btnMoreInfo.BaseColor = System.Drawing.Color.FromArgb(((System.Byte)(20)), ((System.Byte)(20)), ((System.Byte)(20)));
			btnMoreInfo.Image = null;
			btnMoreInfo.Location = new System.Drawing.Point(7, 26);
			btnMoreInfo.Name = "btnMoreInfo";
			btnMoreInfo.Size = new System.Drawing.Size(113, 22);
			btnMoreInfo.SkinPath = "Buttons\\MediumGenericBtn.SDF";
			btnMoreInfo.TabIndex = 1;
			btnMoreInfo.Text = "More info...";
			btnMoreInfo.TextAlign = ContentAlignment.MiddleCenter;
			btnMoreInfo.Click += new System.EventHandler((object sender, System.EventArgs e) => {
			                                             		ExceptionInformation ei = new ExceptionInformation(mLogFileName, mException);
			                                             		try {
			                                             			ei.ShowDialog(this);
			                                             		} finally {
			                                             			ei.Dispose();
			                                             		}
			                                             		return;
			                                             	});
			// 
			// ph
			// 
			ph.Controls.Add(panel1);
			ph.Controls.Add(panel2);
			ph.Dock = System.Windows.Forms.DockStyle.Fill;
			ph.Location = new System.Drawing.Point(0, 0);
			ph.Name = "ph";
			ph.SelectedIndex = 1;
			ph.SelectedPanel = panel2;
			ph.Size = new System.Drawing.Size(311, 106);
			ph.TabIndex = 5;
			// 
			// panel1
			// 
			panel1.Controls.Add(lblText);
			panel1.Controls.Add(lblTitle);
			panel1.Image = null;
			panel1.Location = new System.Drawing.Point(0, 0);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(311, 106);
			panel1.TabFontColor = System.Drawing.Color.Empty;
			panel1.Text = "panel1";
			// 
			// panel2
			// 
			panel2.Controls.Add(progressControl1);
			panel2.Controls.Add(label1);
			panel2.Image = null;
			panel2.Location = new System.Drawing.Point(0, 0);
			panel2.Name = "panel2";
			panel2.Size = new System.Drawing.Size(311, 106);
			panel2.TabFontColor = System.Drawing.Color.Empty;
			panel2.Text = "panel2";
			// 
			// label1
			// 
			label1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			label1.Location = new System.Drawing.Point(27, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(284, 106);
			label1.TabIndex = 0;
			label1.Text = "The exception report was successfully sent to Dranefen.";
			label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// progressControl1
			// 
			progressControl1.Location = new System.Drawing.Point(5, 45);
			progressControl1.Name = "progressControl1";
			progressControl1.Size = new System.Drawing.Size(16, 16);
			progressControl1.TabIndex = 1;
			progressControl1.Text = "loadingControl1";
			// 
			// btnSave
			// 
			btnSave.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			btnSave.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			btnSave.BaseColor = System.Drawing.Color.FromArgb(((System.Byte)(20)), ((System.Byte)(20)), ((System.Byte)(20)));
			btnSave.Image = null;
			btnSave.Location = new System.Drawing.Point(7, 82);
			btnSave.Name = "btnSave";
			btnSave.Size = new System.Drawing.Size(113, 22);
			btnSave.SkinPath = "Buttons\\MediumGenericBtn.SDF";
			btnSave.TabIndex = 3;
			btnSave.Text = "No, don\'t send it";
			btnSave.TextAlign = ContentAlignment.MiddleCenter;
			btnSave.Click += new System.EventHandler(btnIgnore_Click);
			// 
			// panel4
			// 
			panel4.Controls.Add(btnRefresh);
			panel4.Controls.Add(btnClose);
			panel4.Controls.Add(btnMoreInfo);
			panel4.Controls.Add(btnSave);
			panel4.Dock = System.Windows.Forms.DockStyle.Right;
			panel4.Location = new System.Drawing.Point(311, 0);
			panel4.Name = "panel4";
			panel4.Size = new System.Drawing.Size(123, 106);
			panel4.TabIndex = 0;
			// 
			// ExceptionDialog
			// 
			CanSize = false;
			ClientSize = new System.Drawing.Size(444, 138);
			Name = "ExceptionDialog";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "Exception Report";
			TopMost = true;
			ContainerPanel.ResumeLayout(false);
			ph.ResumeLayout(false);
			panel1.ResumeLayout(false);
			panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(progressControl1)).EndInit();
			panel4.ResumeLayout(false);
			panel4.PerformLayout();
			ResumeLayout(false);
		}
		#endregion
	}
}
