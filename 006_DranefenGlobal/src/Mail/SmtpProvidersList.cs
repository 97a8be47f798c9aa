/*
 * Lets the user search a remote list of SMTP providers by keyword and pick one. A click on the
 * search button aborts any pending request, clears the list and posts the keyword to the services
 * page through WebDataPoster. The reply or error may arrive on another thread and is marshalled
 * back to the UI thread by Invoke. The XML reply is deserialized into SmtpProviders and filtered
 * again by name. Each match becomes a SmtpProviderDetails row whose selection is raised again as
 * this control's ProviderSelected, and either the result panel or the no-result panel is then
 * shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Security;
using System.Xml.Serialization;
using Dranefen.General;
using Dranefen.General.Web;
using Dranefen.General.Mail;
using Dranefen.GUI;
using Panel = System.Windows.Forms.Panel;

namespace Dranefen.Global.Mail
{
	public class SmtpProvidersList : UserControl
	{
		/// <summary>
		/// Raised with this control as sender when a row in the result list is picked; the event
		/// args carry the chosen provider.
		/// </summary>
		public event EventHandler <SmtpProviderEventArgs> ProviderSelected;
		private void OnProviderSelected (object sender, SmtpProviderEventArgs e)
		{
			if (this.ProviderSelected != null)
				this.ProviderSelected (sender, e);
		}

		private WebDataPoster wdp;
		private IContainer components;
		private TextBox txtKeyword;
		private Label lblKeyword;
		private Dranefen.GUI.GroupBox groupBox1;
		private ControlsList lstProviders;
		private PanelsHost panelsHost1;
		private HostedPanel noResultPanel;
		private HostedPanel resultPanel;
		private Label lblNoResults;
		private Dranefen.GUI.Button btnSearch;
		private Panel panel1;

		private static readonly SecureString KEY_1 = Cryptography.StringToSecureString ("KEY_1_PLACEHOLDER");
		private static readonly SecureString KEY_2 = Cryptography.StringToSecureString ("KEY_2_PLACEHOLDER");
		/// <summary>
		/// Built once when the type is first used, so a later change to ServicesBaseUrl does not
		/// affect this address.
		/// </summary>
		private static readonly string url = String.Format ("{0}{1}", MainApplication.ServicesBaseUrl, "/SmtpProviders.aspx");

		public SmtpProvidersList ()
		{
			this.InitializeComponent ();
			this.InitializeWebPoster ();
		}

		private void InitializeWebPoster ()
		{
			// One poster is reused for every search; its handlers are attached once here, so each
			// search only resets its parameters and sends again.
			wdp = new WebDataPoster (url);
			wdp.StartSending += delegate (object s, EventArgs e)
				{
				};
			wdp.GotResponse += new EventHandler <WebDataPoster.ResponseEventArgs> (this.FtpProvider_GotResponse);
			wdp.Error += new EventHandler <WebDataPoster.ExceptionEventArgs> (wdp_Error);
		}

		/// <summary>
		/// Any running request is aborted before the parameters are cleared and the new keyword is
		/// sent. The AppStarting cursor set here is put back to Default in SetFtpProviders.
		/// </summary>
		private void OnSearchStart (object sender, EventArgs e)
		{
			if (this.wdp != null)
				this.wdp.Abort ();
			this.Cursor = Cursors.AppStarting;

			this.lstProviders.Controls.Clear ();
			this.wdp.ClearParameters ();
			this.wdp.AddParameter ("keyword", this.txtKeyword.Text);
			this.wdp.BeginSend ();
		}

		void wdp_Error (object sender, WebDataPoster.ExceptionEventArgs e)
		{
			// An abort (a new search, or Dispose) is no failure of the search, and the control
			// may be gone.
			WebException we = e.Exception as WebException;
			if (we != null && we.Status == WebExceptionStatus.RequestCanceled)
				return;
			if (this.InvokeRequired)
			{
				// Invoke is synchronous: the poster's thread waits while this same method runs
				// again on the UI thread, where InvokeRequired is false and the normal path is
				// taken.
				this.Invoke (new EventHandler <WebDataPoster.ExceptionEventArgs> (this.wdp_Error), new object [2] { sender, e });
				return;
			}
			// Any failure other than a cancellation leaves the list empty and shows the no-result
			// panel, the same as an empty reply.
			this.SetFtpProviders (null);
		}

		void FtpProvider_GotResponse (object sender, WebDataPoster.ResponseEventArgs e)
		{
			// Same marshalling as in wdp_Error, so all control changes below happen on the UI
			// thread.
			if (this.InvokeRequired)
			{
				this.Invoke (new EventHandler <WebDataPoster.ResponseEventArgs> (this.FtpProvider_GotResponse), new object [2] { sender, e });
				return;
			}
			string response = e.Response;
			SmtpProviders list = null;

			// A null or empty reply skips parsing, leaves list null, and ends on the no-result
			// panel.
			if (!String.IsNullOrEmpty (response))
			{
				XmlSerializer serializer = null;
				StringReader reader = null;
				// XmlSerializer reports malformed or unexpected XML as InvalidOperationException,
				// so a bad reply is treated as no results rather than escaping to the caller.
				try
				{
					serializer = new XmlSerializer (typeof (SmtpProviders));
					reader = new StringReader (response);
					list = serializer.Deserialize (reader) as SmtpProviders;
				}
				catch (InvalidOperationException)
				{
					list = null;
				}
				finally
				{
					// Runs whether or not parsing failed, so the reader is closed on both paths.
					if (reader != null)
						reader.Close ();
					serializer = null;
				}
			}
			this.SetFtpProviders (list);
		}

		/// <summary>
		/// This is the common end point of the response and error paths. A null list, a null
		/// Providers collection and zero providers all select noResultPanel.
		/// </summary>
		private void SetFtpProviders (SmtpProviders list)
		{
			this.lstProviders.Controls.Clear ();
			if (list == null || list.Providers == null || list.Providers.Count == 0)
			{
				this.panelsHost1.SelectedPanel = this.noResultPanel;
			}
			else
			{
				int numInserted = 0;
				foreach (SmtpProvider p in list.Providers)
				{
					// The keyword and the name are both lowercased. For example, "mail" keeps a
					// provider named "Example Mail", and an empty box keeps every provider. The
					// box is read when the reply arrives, not when the request was sent, so text
					// edited meanwhile changes the filter.
					if (!String.IsNullOrEmpty (this.txtKeyword.Text) && !p.Name.ToLower ().Contains (this.txtKeyword.Text.ToLower ()))
						continue;
					SmtpProviderDetails details = new SmtpProviderDetails (p);
					// The row's own sender is replaced by this control, and a fresh args object
					// carries the same provider, so subscribers only ever see SmtpProvidersList as
					// the source.
					details.ProviderSelected += delegate (object o, SmtpProviderEventArgs e)
						{
							this.OnProviderSelected (this, new SmtpProviderEventArgs (e.Provider));
						};
					this.lstProviders.Controls.Add (details);
					numInserted++;
				}
				// If the server returned providers but none pass the name filter, the no-result
				// panel is shown as for an empty reply.
				if (numInserted > 0)
				{
					this.panelsHost1.SelectedPanel = this.resultPanel;
				}else
				{
					this.panelsHost1.SelectedPanel = this.noResultPanel;
				}
			}
			// Reached after both a reply and a failure that was not a cancellation, so the wait
			// cursor from OnSearchStart ends here.
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Aborting the poster here keeps a pending request from answering into a disposed control;
		/// the resulting cancellation is dropped in wdp_Error.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				if (this.wdp != null)
					this.wdp.Abort ();
			}
			if (disposing && this.components != null)
				this.components.Dispose ();
			base.Dispose (disposing);
		}

		/// <summary>
		/// This lays out a 300×400 control with a 53-pixel search bar on top and the group box
		/// below. The panels host switches between the label-only no-result page and the scrolling
		/// provider list.
		/// </summary>
		private void InitializeComponent ()
		{
			this.txtKeyword = new TextBox ();
			this.lblKeyword = new Label ();
			this.btnSearch = new Dranefen.GUI.Button ();
			this.groupBox1 = new Dranefen.GUI.GroupBox ();
			this.panelsHost1 = new PanelsHost ();
			this.noResultPanel = new HostedPanel ();
			this.lblNoResults = new Label ();
			this.resultPanel = new HostedPanel ();
			this.lstProviders = new ControlsList ();
			this.panel1 = new Panel ();
			this.groupBox1.SuspendLayout ();
			this.panelsHost1.SuspendLayout ();
			this.noResultPanel.SuspendLayout ();
			this.resultPanel.SuspendLayout ();
			this.panel1.SuspendLayout ();
			this.SuspendLayout ();
			// 
			// txtKeyword
			// 
			this.txtKeyword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtKeyword.Location = new Point (7, 25);
			this.txtKeyword.Name = "txtKeyword";
			this.txtKeyword.Size = new Size (204, 20);
			this.txtKeyword.TabIndex = 0;
			// 
			// lblKeyword
			// 
			this.lblKeyword.AutoSize = true;
			this.lblKeyword.Location = new Point (4, 9);
			this.lblKeyword.Name = "lblKeyword";
			this.lblKeyword.Size = new Size (242, 13);
			this.lblKeyword.TabIndex = 1;
			this.lblKeyword.Text = "";
			// 
			// btnSearch
			// 
			this.btnSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnSearch.Image = null;
			this.btnSearch.Location = new Point (215, 24);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new Size (80, 22);
			this.btnSearch.SkinPath = "";
			this.btnSearch.TabIndex = 1;
			this.btnSearch.Text = "";
			this.btnSearch.TextAlign = ContentAlignment.MiddleCenter;
			// This button click is the only place in this code that starts a search.
			this.btnSearch.Click += new EventHandler (this.OnSearchStart);
			// 
			// groupBox1
			// 
			this.groupBox1.CaptionColor = Color.Black;
			this.groupBox1.Controls.Add (this.panelsHost1);
			this.groupBox1.Dock = DockStyle.Fill;
			this.groupBox1.Location = new Point (0, 53);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size (300, 347);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.Text = "";
			// 
			// panelsHost1
			// 
			this.panelsHost1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panelsHost1.Controls.Add (this.noResultPanel);
			this.panelsHost1.Controls.Add (this.resultPanel);
			this.panelsHost1.Location = new Point (13, 17);
			this.panelsHost1.Name = "panelsHost1";
			this.panelsHost1.SelectedIndex = 0;
			// Before any search, the no-result page is shown.
			this.panelsHost1.SelectedPanel = this.noResultPanel;
			this.panelsHost1.Size = new Size (274, 319);
			this.panelsHost1.TabIndex = 1;
			// 
			// noResultPanel
			// 
			this.noResultPanel.Controls.Add (this.lblNoResults);
			this.noResultPanel.Image = null;
			this.noResultPanel.Location = new Point (0, 0);
			this.noResultPanel.Name = "noResultPanel";
			this.noResultPanel.Size = new Size (274, 319);
			this.noResultPanel.TabFontColor = Color.Empty;
			this.noResultPanel.Text = "";
			// 
			// lblNoResults
			// 
			this.lblNoResults.Dock = DockStyle.Fill;
			this.lblNoResults.Location = new Point (0, 0);
			this.lblNoResults.Name = "lblNoResults";
			this.lblNoResults.Size = new Size (274, 319);
			this.lblNoResults.TabIndex = 0;
			this.lblNoResults.Text = "";
			this.lblNoResults.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// resultPanel
			// 
			this.resultPanel.Controls.Add (this.lstProviders);
			this.resultPanel.Image = null;
			this.resultPanel.Location = new Point (0, 0);
			this.resultPanel.Name = "resultPanel";
			this.resultPanel.Size = new Size (274, 319);
			this.resultPanel.TabFontColor = Color.Empty;
			this.resultPanel.Text = "";
			// 
			// lstProviders
			// 
			this.lstProviders.AutoScroll = true;
			this.lstProviders.Dock = DockStyle.Fill;
			this.lstProviders.Location = new Point (0, 0);
			this.lstProviders.MouseWheelOn = true;
			this.lstProviders.Name = "lstProviders";
			this.lstProviders.Size = new Size (274, 319);
			this.lstProviders.TabIndex = 0;
			this.lstProviders.VerticalSpacing = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add (this.txtKeyword);
			this.panel1.Controls.Add (this.lblKeyword);
			this.panel1.Controls.Add (this.btnSearch);
			this.panel1.Dock = DockStyle.Top;
			this.panel1.Location = new Point (0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size (300, 53);
			this.panel1.TabIndex = 4;
			// 
			// SmtpProvidersList
			// 
			this.AutoScaleDimensions = new SizeF (6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			// WinForms docks the last-added child first. panel1 therefore takes the top 53 pixels,
			// and groupBox1 fills what remains. Swapping these two Add calls would let the group
			// box fill the whole control under the search bar.
			this.Controls.Add (this.groupBox1);
			this.Controls.Add (this.panel1);
			this.Name = "SmtpProvidersList";
			this.Size = new Size (300, 400);
			this.groupBox1.ResumeLayout (false);
			this.panelsHost1.ResumeLayout (false);
			this.noResultPanel.ResumeLayout (false);
			this.resultPanel.ResumeLayout (false);
			this.panel1.ResumeLayout (false);
			this.panel1.PerformLayout ();
			this.ResumeLayout (false);
		}
	}
}
