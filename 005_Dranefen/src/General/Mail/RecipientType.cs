namespace Dranefen.General.Mail
{
    /// <summary>
    /// Kind of recipient; the values are the Simple MAPI recipient classes (MAPI_TO, MAPI_CC, MAPI_BCC).
    /// </summary>
    public enum RecipientType
    {
        To = 1,
        CC = 2,
        BCC = 3
    }
}
