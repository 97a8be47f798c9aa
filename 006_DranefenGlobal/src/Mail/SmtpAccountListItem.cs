using Dranefen.General.Mail;

namespace Dranefen.Global.Mail
{
	/// <summary>
	/// A ListViewItem that represents an SmtpAccount
	/// </summary>
	public sealed class SmtpAccountListItem : System.Windows.Forms.ListViewItem
	{
		private SmtpAccount account;

		/// <summary>
		/// Initializes a new instance of the <see cref="SmtpAccountListItem"/> class with the
		/// specified <see cref="SmtpAccount"/> object.
		/// </summary>
		/// <param name="account"></param>
		public SmtpAccountListItem( SmtpAccount account )
		{
			// account and its Email must be non-null, since both are read here; the address fills
			// the first subitem, beside the name.
			this.account = account;
			this.Text = account.AccountName;
			this.SubItems.Add( account.Email.Address );
		}
	
		/// <summary>
		/// Gets the <see cref="SmtpAccount"/> that this object represents.
		/// </summary>
		public SmtpAccount SmtpAccount { get { return this.account; } }
	}
}
