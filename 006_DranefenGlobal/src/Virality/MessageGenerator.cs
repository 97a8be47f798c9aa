namespace Dranefen.Global.Virality
{
   using System;

   using Dranefen.General;
   using Dranefen.General.Web;

   /// <summary>
   /// Generates subject and body for a message.
   /// </summary>
   public class MessageGenerator
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="MessageGenerator"/> class. 
      /// </summary>
      public MessageGenerator()
      {
      }

      #endregion

      #region Event

      /// <summary>
      /// The MessageGenerated event.
      /// </summary>
      public event EventHandler<MessageGeneratedEventArgs> MessageGenerated;

      #endregion

      #region Foreground

      private void OnMessageGenerated(Object sender, MessageGeneratedEventArgs args)
      {
         if (MessageGenerated != null)
         {
            MessageGenerated(sender, args);
         }
      }

      #endregion

      #region Event

      /// <summary>
      /// The MessageGenerationFailed event.
      /// </summary>
      public event EventHandler<MessageGenerationFailedEventArgs> MessageGenerationFailed;

      #endregion

      #region Foreground

      private void OnMessageGenerationFailed(Object sender, MessageGenerationFailedEventArgs args)
      {
         if (MessageGenerationFailed != null)
         {
            MessageGenerationFailed(sender, args);
         }
      }

      #endregion

      #region Data Members

      private Boolean myIsError;
      private Boolean myIsSecondRequest;
      private readonly WebDataPoster myWebDataPoster = new WebDataPoster(
         string.Format(
               "{0}/{1}",
               MainApplication.ServicesBaseUrl,
               "WebComputing/SimpleMessageGenerator.aspx"),
         60000);

      #endregion

      #region Data Members

      private static readonly System.Security.SecureString ourSimpleMessageGeneratorAppId =
         Cryptography.StringToSecureString("YOUR_APP_ID");

      private static readonly System.Security.SecureString ourSimpleMessageGeneratorAppKey =
         Cryptography.StringToSecureString("YOUR_APP_KEY");

      private static readonly System.Security.SecureString ourSimpleMessageGeneratorKey =
         Cryptography.StringToSecureString("YOUR_SIGNATURE_KEY");

      #endregion

      #region Functionality

      /// <summary>
      /// Generates subject and body for a message.
      /// </summary>
      /// <param name="senderName">Specifies the name of the sender.</param>
      /// <param name="senderEmail">Specifies the email address of the sender.</param>
      /// <param name="message">Specifies the message that will be included to the generated message.</param>
      public void Generate(String senderName, String senderEmail, String message)
      {
         Generate(senderName, senderEmail, message, false);
      }

      /// <summary>
      /// Generates subject and body for a message.
      /// </summary>
      /// <param name="senderName">Specifies the name of the sender.</param>
      /// <param name="senderEmail">Specifies the email address of the sender.</param>
      /// <param name="message">Specifies the message that will be included to the generated message.</param>
      /// <param name="wait">Specifies whether the method should wait until the message generation has been completed.</param>
      public void Generate(String senderName, String senderEmail, String message, Boolean wait)
      {
         // Cleared for each new request. ProcessMessageError sets it so that a response arriving
         // after an error is ignored and only one failure is reported.
         myIsSecondRequest = false;

         // Checking and setting the flag under one lock means two concurrent calls cannot both
         // start. The second one gets code 998 and returns without posting.
         lock(this)
         {
            if (myIsError)
            {
               Int32 errorCode = 998;
               String errorMessage = "Cannot send a message while another request is running.";

               OnMessageGenerationFailed(this, new MessageGenerationFailedEventArgs(errorCode, errorMessage));

               return;
            }
            else
            {
               // While this flag is set, Abort will act and further Generate calls are refused.
               myIsError = true;
            }
         }

         Int32 code = -1;
         String status = null;
         
         // Only the sender name is validated. Code -1 means no validation error was found.
         if (String.IsNullOrEmpty(senderName))
         {
            code = 997;
            status = "Sender name cannot be empty.";
         }

         if (code != -1)
         {
            OnMessageGenerationFailed(this, new MessageGenerationFailedEventArgs(code, status));

            // Releases the busy flag; otherwise every later call would fail with 998.
            myIsError = false;

            return;
         }

         String requestData = "<SimpleMessageRequest>";
         // SecurityElement.Escape turns XML special characters into entities. A null senderEmail
         // escapes to null, which String.Format writes as an empty element.
         requestData += String.Format("<SenderName>{0}</SenderName><SenderEmail>{1}</SenderEmail>",
            System.Security.SecurityElement.Escape(senderName),
            System.Security.SecurityElement.Escape(senderEmail));
         requestData += "<SimpleMessageRequests>";
         // A null or empty message leaves the SimpleMessageRequests list empty instead of adding
         // an empty Message element.
         if (!String.IsNullOrEmpty(message))
         {
            requestData += String.Format("<SimpleMessageRequest><Message>{0}</Message></SimpleMessageRequest>", 
               System.Security.SecurityElement.Escape(message));
         }
         requestData += "</SimpleMessageRequests>";
         requestData += "</SimpleMessageRequest>";

         myWebDataPoster.AddParameter("RequestData", requestData);

         // A fresh 32-character token is used per request. The signature sent with it is the MD5
         // of "key:token", e.g. key "k" and token "abc" hash "k:abc".
         String accessToken = ValueGenerator.GenerateRandomString(32);

         myWebDataPoster.AddParameter("AccessToken", accessToken);
         myWebDataPoster.AddParameter("Signature", 
            CreateSignature(accessToken, Cryptography.SecureStringToString(ourSimpleMessageGeneratorKey)));

         // Detaching before attaching keeps exactly one subscription per handler, so repeated
         // Generate calls on the same instance do not raise the result events several times.
         myWebDataPoster.Error -= ProcessMessageError;
         myWebDataPoster.GotResponse -= ProcessMessageResponse;
         myWebDataPoster.Error += ProcessMessageError;
         myWebDataPoster.GotResponse += ProcessMessageResponse;

         if (wait == true)
         {
            myWebDataPoster.Send();
         }
         else
         {
            myWebDataPoster.BeginSend();
         }
      }

      /// <summary>
      /// Aborts the message generation if one is in progress.
      /// </summary>
      public void Abort()
      {
         lock (this)
         {
            // Only aborts when a request is marked as in progress.
            if (myIsError)
            {
               myWebDataPoster.Abort();
            }
         }
      }

      #endregion

      #region Message processing

      /// <summary>
      /// Processes the message response.
      /// </summary>
      /// <param name="sender">The sender of the event.</param> 
      /// <param name="args">The event arguments.</param>
      private void ProcessMessageResponse(Object sender, WebDataPoster.ResponseEventArgs args)
      {
         // The flag is cleared before any event is raised, so a MessageGenerated or
         // MessageGenerationFailed handler may start another Generate.
         myIsError = false;

         if (myIsSecondRequest)
         {
            return;
         }

         String response = args.Response;
         SimpleMessageResponse simpleMessageResponse = null;

         if (!String.IsNullOrEmpty(response))
         {
            try
            {
               System.Xml.Serialization.XmlSerializer serializer =
                  new System.Xml.Serialization.XmlSerializer(typeof(SimpleMessageResponse));
               
               System.IO.TextReader textReader = new System.IO.StringReader(response);

               simpleMessageResponse = serializer.Deserialize(textReader) as SimpleMessageResponse;
               serializer = null;
               textReader.Close();
            }
            catch
            {
               // Any deserialization exception is treated like an empty response rather than
               // escaping the event handler.
               simpleMessageResponse = null;
            }
         }

         if (simpleMessageResponse != null && simpleMessageResponse.Responses != null)
         {
            // The first failed entry that carries an Error is reported with the server's own code
            // and ends processing. Failed entries without an Error are skipped.
            foreach (UsageStatistics.StaisticsResponseBase response1 in simpleMessageResponse.Responses)
            {
               if (response1.Status == UsageStatistics.StaisticsResponseStatus.Failed &&
                  response1.Error != null)
               {
                  OnMessageGenerationFailed(this,
                     new MessageGenerationFailedEventArgs(response1.Error.Code, response1.Error.Message));

                  return;
               }
            }
         }

         // This is reached when the response was empty or could not be deserialized. Both cases
         // are reported with code 999.
         if (simpleMessageResponse == null)
         {
            OnMessageGenerationFailed(this, new MessageGenerationFailedEventArgs(999, "The message generator gave no readable answer."));
            return;
         }

         OnMessageGenerated(this, new MessageGeneratedEventArgs(simpleMessageResponse.Subject, simpleMessageResponse.Body));
      }

      /// <summary>
      /// Processes the message response error.
      /// </summary>
      /// <param name="sender">The sender of the event.</param> 
      /// <param name="args">The event arguments.</param>
      private void ProcessMessageError(Object sender, WebDataPoster.ExceptionEventArgs args)
      {
         myIsSecondRequest = true;

         OnMessageGenerationFailed(this,
            new MessageGenerationFailedEventArgs(999, args.Exception.Message));
      }

      #endregion

      #region Utility functionality

      /// <summary>
      /// Creates the signature for the request.
      /// </summary>
      /// <param name="accessToken">The access token.</param>
      /// <param name="key">The key.</param>
      /// <returns>The digital signature.</returns>
      private String CreateSignature(String accessToken, String key)
      {
         String baseString = String.Format("{0}:{1}", key, accessToken);

         return Cryptography.GetMD5HashFromASCIIString(baseString);
      }

      #endregion
   }
}
