/*
 * Calls the BoxNet REST API by building a Command per action and posting it with every value
 * carried in the URL. The auth token is added to each command except the two that obtain it. The
 * XML reply is deserialized into a response type. Each public command compares the returned Status
 * with the one string that means success for that action and turns any other status into a
 * BoxNetException. Base addresses come from the BoxNetApiUrl and BoxNetWebUrl app settings, with
 * built-in defaults.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices {
	/// <summary>
	/// Holds the API key and auth token for the life of the object. The key is appended to every
	/// request URL; the token is added to every command sent with setAuthKey true.
	/// </summary>
	public class BoxNetConnector {
		public BoxNetConnector(String apiKey, String authToken) {
			this.ApiKey = apiKey;
			this.AuthToken = authToken;
			// The value goes to HttpWebRequest.Timeout, which counts milliseconds, so 30000 gives
			// each attempt 30 seconds.
			this.HttpTimeout = 30000;
		}

		/// <summary>
		/// When null, SendRequest leaves the request's default proxy in place.
		/// </summary>
		public WebProxy Proxy { get; private set; }
		public Int32 HttpTimeout { get; private set; }
		public String ApiKey { get; private set; }
		public String AuthToken { get; private set; }

		public String UserAgents {
			get {
				// The namespace name is sent as the user agent, e.g. "Dranefen.BoxNetServices".
				return GetType().Namespace;
			}
		}

		#region Private Methods

		private String SendCommand(Command command) {
			return this.SendCommand(command, true);
		}

		/// <summary>
		/// The token has to be added to the command before FormatUrl runs, because the URL is built
		/// from the command's string form; the token then travels inside that string.
		/// </summary>
		private String SendCommand(Command command, Boolean setAuthKey) {
			if (setAuthKey) {
				command.AddParameter("auth_token", this.AuthToken);
			}

			String url = FormatUrl(command);
			return SendRequest(url);
		}

		private Object SendCommandAndDeserialize(Command command, Type type) {
			return this.SendCommandAndDeserialize(command, true, type);
		}

		/// <summary>
		/// Chains sending and deserializing. A reply whose XML does not fit the type makes
		/// XmlSerializer throw InvalidOperationException, so the callers' as-casts receive an
		/// object of the requested type.
		/// </summary>
		private Object SendCommandAndDeserialize(Command command, Boolean setAuthKey, Type type) {
			return Deserialize(SendCommand(command, setAuthKey), type);
		}

		/// <summary>
		/// Builds the base address plus "rest?action=" and the action, then the command's parameter
		/// string, then api_key last. For example, action logout with key K yields base +
		/// "rest?action=logout&amp;" + parameters + "&amp;api_key=K".
		/// </summary>
		private String FormatUrl(Command command) {
			return String.Format((ConfigurationManager.AppSettings["BoxNetApiUrl"] ?? "https://www.box.net/api/1.0/") + "rest?action={0}&{1}&api_key={2}", command.Action, command.ToString(), this.ApiKey);
		}

		/// <summary>
		/// Posts with an empty body, because everything travels in the query string, and KeepAlive
		/// false gives each call its own connection. Each attempt, retries included, creates a new
		/// request. With the default of 3, attempts run with triesLeft 3, 2 and 1, and at 1 the
		/// exception propagates.
		/// </summary>
		private String SendRequest(String url, Int32 triesLeft = 3) {
			HttpWebRequest request = (WebRequest.Create(url) as HttpWebRequest);
			HttpWebResponse response = null;

			try {
				request.Method = "POST";
				request.ContentLength = 0;
				request.UserAgent = UserAgents;
				if (this.Proxy != null) {
					request.Proxy = this.Proxy;
				}
				request.Timeout = this.HttpTimeout;
				request.KeepAlive = false;

				// GetResponse throws WebException both for HTTP error codes and for network
				// failures; the catch below handles both.
				response = (HttpWebResponse) request.GetResponse();

				StreamReader reader = new StreamReader(response.GetResponseStream());
				String responseText = reader.ReadToEnd();

				return responseText;
			}
			catch (WebException ex) {
				// A closed connection is retried by calling this method again with the same URL,
				// up to three tries in all; every other web error is passed to the
				// caller.
				if (ex.Status == WebExceptionStatus.ConnectionClosed && triesLeft > 1) {
					//	Occassionally Box.Net states the connection is closed.  Try again.
					return SendRequest(url, triesLeft - 1);
				}
				else {
					throw ex;
				}
			}
			finally {
				// Closing the response here releases the connection whether the read succeeded,
				// threw, or a retry returned.
				if (response != null) {
					response.Close();
				}
			}
		}

		/// <summary>
		/// Deserializes a whole XML reply into an instance of the given type. DTD processing is
		/// prohibited and XmlResolver is null, so a document declaring a DTD throws instead of
		/// being expanded, and no external resources are fetched.
		/// </summary>
		internal static Object Deserialize(String xml, Type type) {
			XmlSerializer serializer = new XmlSerializer(type);
			StringReader reader = new StringReader(xml);
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			Object response;
			using (XmlReader xmlReader = XmlReader.Create(reader, settings)) {
				response = serializer.Deserialize(xmlReader);
			}
			reader.Close();
			return response;
		}

		#endregion

		#region Commands

		/// <summary>
		/// Builds the sign-in page address for a ticket from GetTicket: the API base plus "auth/"
		/// plus the ticket. No request is made.
		/// </summary>
		public String GetAuthUrl(String ticket) {
			return String.Format((ConfigurationManager.AppSettings["BoxNetApiUrl"] ?? "https://www.box.net/api/1.0/") + "auth/{0}", ticket);
		}

		/// <summary>
		/// The auth token is embedded in the path; file 42, for example, gives the base +
		/// "download/" + token + "/42".
		/// </summary>
		public String GetFileLink(Int64 fileId) {
			return String.Format((ConfigurationManager.AppSettings["BoxNetApiUrl"] ?? "https://www.box.net/api/1.0/") + "download/{0}/{1}", AuthToken, fileId.ToString(CultureInfo.InvariantCulture));
		}
		/// <summary>
		/// Uses the web base, not the API base, and inserts the folder id as given.
		/// </summary>
		public String GetPrivateFolderUrl(String folderId) {
			return String.Format((ConfigurationManager.AppSettings["BoxNetWebUrl"] ?? "http://www.box.net/") + "files/0/f/{0}", folderId);
		}

		//
		//	Ticket
		//
		public String GetTicket() {
			// Sent without an auth token, because the ticket is the first step toward getting one;
			// the ticket is returned on get_ticket_ok.
			Command command = new Command("get_ticket");
			GetTicketResponse response = (this.SendCommandAndDeserialize(command, false, typeof(GetTicketResponse)) as GetTicketResponse);

			if (response.Status == "get_ticket_ok") {
				return response.Ticket;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	AuthToken
		//
		public AuthToken GetAuthToken(String ticket) {
			// Also sent without an auth token. On success, the ticket, the token string and the
			// user from the reply are wrapped in an AuthToken.
			Command command = new Command("get_auth_token");
			command.AddParameter("ticket", ticket);
			GetAuthTokenResponse response = (this.SendCommandAndDeserialize(command, false, typeof(GetAuthTokenResponse)) as GetAuthTokenResponse);

			if (response.Status == "get_auth_token_ok") {
				return new AuthToken(ticket, response.AuthToken, response.User);
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Create Folder
		//
		public SoapFolder CreateFolder(String parentId, String name, Int64 share) {
			Command command = new Command("create_folder");
			// parentId is already a string, so ToString(CultureInfo) returns it unchanged. Numbers
			// such as share are sent as invariant digits, e.g. 1234 as "1234" with no group
			// separators.
			command.AddParameter("parent_id", parentId.ToString(CultureInfo.InvariantCulture));
			command.AddParameter("name", name);
			command.AddParameter("share", share.ToString(CultureInfo.InvariantCulture));
			CreateFolderResponse response = (this.SendCommandAndDeserialize(command, typeof(CreateFolderResponse)) as CreateFolderResponse);

			if (response.Status == "create_ok") {
				return response.Folder;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Get Account Tree
		//
		public FolderTree GetAccountTree(Int64 folderId, String[] parameters) {
			// parameters must be non-null and contain "onelevel"; otherwise NotSupportedException
			// is thrown before any request. Every entry, "onelevel" included, is added as a
			// repeated params[] value, so {"onelevel"} sends one params[] entry and the tree is
			// returned on listing_ok.
			Command command = new Command("get_account_tree");
			command.AddParameter("folder_id", folderId.ToString(CultureInfo.InvariantCulture));
			Boolean specifiedTreeType = true;
			foreach (String parameter in parameters) {
				if (parameter == "onelevel") {
					specifiedTreeType = false;
				}
				command.AddParameter("params[]", parameter);
			}

			if (specifiedTreeType) {
				throw new NotSupportedException(Strings.HighRisk_SpecificTreeTypeNotSupported);
			}
			else {
				GetAccountTreeResponse response = (this.SendCommandAndDeserialize(command, typeof(GetAccountTreeResponse)) as GetAccountTreeResponse);

				if (response.Status == "listing_ok") {
					return response.Tree;
				}
				else {
					throw new BoxNetException(response.Status);
				}
			}
		}

		//
		//	Export Tags
		//
		public Tag[] ExportTags(String sid) {
			Command command = new Command("export_tags");
			// Sends sid under the parameter name SID and returns the tags on export_tags_ok.
			command.AddParameter("SID", sid);
			ExportTagsResponse response = (this.SendCommandAndDeserialize(command, typeof(ExportTagsResponse)) as ExportTagsResponse);

			if (response.Status == "export_tags_ok") {
				return response.Tags;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Move
		//
		public Boolean Move(String target, Int64 targetId, Int64 destinationId) {
			// Returns true only on s_move_node. Like the other Boolean commands here, it either
			// returns true or throws, and never returns false.
			Command command = new Command("move");
			command.AddParameter("target", target);
			command.AddParameter("target_id", targetId.ToString(CultureInfo.InvariantCulture));
			command.AddParameter("destination_id", destinationId.ToString(CultureInfo.InvariantCulture));
			ResponseBase response = (this.SendCommandAndDeserialize(command, typeof(ResponseBase)) as ResponseBase);

			if (response.Status == "s_move_node") {
				return true;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Rename
		//
		public Boolean Rename(String target, Int64 targetId, String newName) {
			Command command = new Command("rename");
			command.AddParameter("target", target);
			command.AddParameter("target_id", targetId.ToString(CultureInfo.InvariantCulture));
			command.AddParameter("new_name", newName);
			ResponseBase response = (this.SendCommandAndDeserialize(command, typeof(ResponseBase)) as ResponseBase);

			if (response.Status == "s_node_renamed") {
				return true;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Delete
		//
		public Boolean Delete(String target, String targetId) {
			// targetId is a string here, so it is sent as given.
			Command command = new Command("delete");
			command.AddParameter("target", target);
			command.AddParameter("target_id", targetId.ToString(CultureInfo.InvariantCulture));
			ResponseBase response = (this.SendCommandAndDeserialize(command, typeof(ResponseBase)) as ResponseBase);

			if (response.Status == "s_node_deleted") {
				return true;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		#region Social Features

		//
		//	Share
		//
		public String PublicShare(String target, Int64 targetId, String password, String message, String[] emails) {
			// Each email adds a repeated emails[] parameter, and a null array adds none. On
			// s_shared, the public name from the reply is returned.
			Command command = new Command("public_share");
			command.AddParameter("target", target);
			command.AddParameter("target_id", targetId.ToString(CultureInfo.InvariantCulture));
			command.AddParameter("password", password);
			command.AddParameter("message", message);
			if (emails != null) {
				foreach (String email in emails) {
					command.AddParameter("emails[]", email);
				}
			}
			PublicShareResponse response = (this.SendCommandAndDeserialize(command, typeof(PublicShareResponse)) as PublicShareResponse);

			if (response.Status == "s_shared") {
				return response.PublicName;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Unshare
		//
		public Boolean PublicUnshare(String target, Int64 targetId) {
			Command command = new Command("public_unshare");
			command.AddParameter("target", target);
			command.AddParameter("target_id", targetId.ToString(CultureInfo.InvariantCulture));
			ResponseBase response = (this.SendCommandAndDeserialize(command, typeof(ResponseBase)) as ResponseBase);

			if (response.Status == "s_unshared") {
				return true;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Private Share
		//
		public Boolean PrivateShare(String target, Int64 targetId, String message, String[] emails, Boolean notify) {
			// notify is sent as "yes" or "no". Uses the same s_shared success status as
			// PublicShare but returns only true.
			Command command = new Command("private_share");
			command.AddParameter("target", target);
			command.AddParameter("target_id", targetId.ToString(CultureInfo.InvariantCulture));
			command.AddParameter("message", message);
			command.AddParameter("notify", notify ? "yes" : "no");
			if (emails != null) {
				foreach (String email in emails) {
					command.AddParameter("emails[]", email);
				}
			}
			ResponseBase response = (this.SendCommandAndDeserialize(command, typeof(ResponseBase)) as ResponseBase);

			if (response.Status == "s_shared") {
				return true;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Add To Public Upload
		//
		public Boolean AddToMyBox(Int64 fileId, String publicName, Int64 folderId, String[] tags) {
			// A null tags array adds no tags[] entries; otherwise each tag becomes its own entry.
			Command command = new Command("add_to_mybox");
			command.AddParameter("file_id", fileId.ToString(CultureInfo.InvariantCulture));
			command.AddParameter("public_name", publicName);
			command.AddParameter("folder_id", folderId.ToString(CultureInfo.InvariantCulture));
			if (tags != null) {
				foreach (String tag in tags) {
					command.AddParameter("tags[]", tag);
				}
			}
			ResponseBase response = (this.SendCommandAndDeserialize(command, typeof(ResponseBase)) as ResponseBase);

			if (response.Status == "addToMyBox_ok") {
				return true;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Add To Tag
		//
		public Boolean AddToTag(String[] tags, String target, Int64 targetId) {
			Command command = new Command("add_to_tag");
			command.AddParameter("target", target);
			command.AddParameter("target_id", targetId.ToString(CultureInfo.InvariantCulture));
			if (tags != null) {
				foreach (String tag in tags) {
					command.AddParameter("tags[]", tag);
				}
			}
			ResponseBase response = (this.SendCommandAndDeserialize(command, typeof(ResponseBase)) as ResponseBase);

			if (response.Status == "s_tags_updated") {
				return true;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Get File Info
		//
		public FileInformation GetFileInfo(Int64 fileId) {
			// Returns the Info part of the reply on s_get_file_info.
			Command command = new Command("get_file_info");
			command.AddParameter("file_id", fileId.ToString(CultureInfo.InvariantCulture));
			GetFileInfoResponse response = (this.SendCommandAndDeserialize(command, typeof(GetFileInfoResponse)) as GetFileInfoResponse);

			if (response.Status == "s_get_file_info") {
				return response.Info;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Set Description
		//	Description can be a file or an account.
		//
		public Boolean SetDescription(String target, String targetId, String description) {
			// target and targetId are passed through as strings; the success status is
			// s_update_description.
			Command command = new Command("set_description");
			command.AddParameter("target", target);
			command.AddParameter("target_id", targetId.ToString(CultureInfo.InvariantCulture));
			command.AddParameter("description", description);
			ResponseBase response = (this.SendCommandAndDeserialize(command, typeof(ResponseBase)) as ResponseBase);

			if (response.Status == "s_update_description") {
				return true;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Request Friends
		//
		public Boolean RequestFriends(String message, String[] emails, String[] parameters) {
			// Emails are optional, but parameters must be non-null and include "onelevel".
			// Otherwise NotSupportedException is thrown after the command is built and before
			// anything is sent. The reply is read as GetFriendsResponse and checked through its
			// ResponseBase status.
			Command command = new Command("request_friends");
			command.AddParameter("message", message);
			if (emails != null) {
				foreach (String email in emails) {
					command.AddParameter("emails[]", email);
				}
			}
			Boolean specifiedType = true;
			foreach (String parameter in parameters) {
				if (parameter == "onelevel") {
					specifiedType = false;
				}
				command.AddParameter("params[]", parameter);
			}
			if (specifiedType) {
				throw new NotSupportedException(Strings.HighRisk_SpecificTreeTypeNotSupported);
			}

			ResponseBase response = (this.SendCommandAndDeserialize(command, typeof(GetFriendsResponse)) as ResponseBase);

			if (response.Status == "request_friends_ok") {
				return true;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Get Friends
		//
		public Friend[] GetFriends(String[] parameters) {
			// Needs "onelevel" among the parameters, like GetAccountTree. On listing_ok, returns
			// the friends array held in the reply's FriendsContainer.
			Command command = new Command("get_friends");
			Boolean specifiedType = true;
			foreach (String parameter in parameters) {
				if (parameter == "onelevel") {
					specifiedType = false;
				}
				command.AddParameter("params[]", parameter);
			}
			if (specifiedType) {
				throw new NotSupportedException(Strings.HighRisk_SpecificTreeTypeNotSupported);
			}
			GetFriendsResponse response = (this.SendCommandAndDeserialize(command, typeof(GetFriendsResponse)) as GetFriendsResponse);

			if (response.Status == "listing_ok") {
				return response.FriendsContainer.Friends;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		#endregion

		#region Login and Registration

		//
		//	Logout
		//
		public Boolean Logout() {
			// Sent with the current auth token; returns true on logout_ok.
			Command command = new Command("logout");
			ResponseBase response = (this.SendCommandAndDeserialize(command, typeof(ResponseBase)) as ResponseBase);

			if (response.Status == "logout_ok") {
				return true;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Register New User
		//
		public NewUserInfo RegisterNewUser(String login, String password) {
			// Goes out with the stored auth token like the other commands. On new_user_auth_ok,
			// the reply's token and user are wrapped in a NewUserInfo.
			Command command = new Command("register_new_user");
			command.AddParameter("login", login);
			command.AddParameter("password", password);
			RegisterNewUserResponse response = (this.SendCommandAndDeserialize(command, typeof(RegisterNewUserResponse)) as RegisterNewUserResponse);

			if (response.Status == "new_user_auth_ok") {
				return new NewUserInfo(response.AuthToken, response.User);
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		//
		//	Verify Registration Email
		//
		public Boolean VerifyRegistrationEmail(String login) {
			// Returns true when the status is s_email_exists and throws for any other status.
			Command command = new Command("verify_registration_email");
			command.AddParameter("login", login);
			ResponseBase response = (this.SendCommandAndDeserialize(command, typeof(ResponseBase)) as ResponseBase);

			if (response.Status == "s_email_exists") {
				return true;
			}
			else {
				throw new BoxNetException(response.Status);
			}
		}

		#endregion

		#endregion
	}
}
