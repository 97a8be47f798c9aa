namespace Dranefen.Global.Virality
{
    /// <summary>
    /// Texts of the recommendation form.
    /// </summary>
    internal static class Strings
    {
        internal const string DefaultRecommendationMessage = "Hi! I use this photo editor and think you will like it too.";
        internal const string ErrorGeneratingMessage = "The message could not be generated.\n{0}";
        internal const string ErrorGeneratingMessageCaption = "Recommendation";
        internal const string ErrorSendingEmail = "The recommendation could not be sent.\n{0}";
        internal const string ErrorSendingEmailCaption = "Recommendation";
        internal const string YourMessageHaveBeenSend = "Your recommendation has been sent.";
        internal const string InformationMessageCaption = "Information";
        internal const string UnknownSender = "A friend";
        internal const string SenderInfoHide = "Hide sender info";
        internal const string SenderInfoShow = "Show sender info";
    }
}
