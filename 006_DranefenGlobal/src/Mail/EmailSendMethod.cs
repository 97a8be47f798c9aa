namespace Dranefen.Global.Mail
{
    /// <summary>
    /// How ImageMailer sends pictures: through the mail program (Microsoft Outlook or another
    /// Simple MAPI client) or straight to an SMTP server with one of the user's accounts.
    /// </summary>
    public enum EmailSendMethod
    {
        MicrosoftOutlook,
        MAPI,
        SMTPServer
    }
}
