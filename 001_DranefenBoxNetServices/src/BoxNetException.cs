/*
 * Turns a BoxNet status string into an exception whose Message is a text from Strings. The
 * constructor stores the raw status and runs one switch that picks the text. The same switch flags
 * the statuses e_not_for_premium, e_trial_expired and e_not_upload_capable_account, the only three
 * that set PossibleProAccountException. Statuses in the final group, and any status not listed,
 * leave the text null.
 */
using System;
using System.Windows.Forms;

namespace Dranefen.BoxNetServices {
	/// <summary>
	/// The base Exception constructor receives no message; Message is overridden instead to return
	/// the field the switch sets.
	/// </summary>
	public class BoxNetException : Exception {
		/// <summary>
		/// Null until SetFriendlyMessage finds a case that assigns it, and stays null for any other
		/// status.
		/// </summary>
		String message;

		/// <summary>
		/// rawMessage is the Status string from a reply, as BoxNetConnector passes it.
		/// </summary>
		public BoxNetException(String rawMessage) {
			this.RawMessage = rawMessage;
			this.SetFriendlyMessage();
		}

		/// <summary>
		/// Set by SetFriendlyMessage, true only in the three cases that assign it.
		/// </summary>
		public Boolean PossibleProAccountException { get; private set; }
		public String RawMessage { get; private set; }

		#region Private Methods

		/// <summary>
		/// Resets the flag to false first, then at most one case runs. The switch compares exact,
		/// case-sensitive strings, so "E_FILE_NOT_FOUND" matches nothing and leaves the message
		/// null.
		/// </summary>
		private void SetFriendlyMessage() {
			this.PossibleProAccountException = false;

			switch (this.RawMessage) {
				#region Commands

				// Success statuses get texts too. A connector command throws on any status other
				// than its own success string, so another command's success status can arrive
				// here.
				case "get_ticket_ok": {
					this.message = Strings.HighRisk_GetTicketOk;
					break;
				}

				case "get_auth_token_ok": {
					this.message = Strings.HighRisk_GetAuthTokenOk;
					break;
				}

				case "create_ok": {
					this.message = Strings.HighRisk_CreateFolderOk;
					break;
				}

				case "listing_ok": {
					this.message = Strings.HighRisk_ListingOk;
					break;
				}

				case "export_tags_ok": {
					this.message = Strings.HighRisk_ExportTagsOk;
					break;
				}

				case "s_move_node": {
					this.message = Strings.HighRisk_SMoveNode;
					break;
				}

				case "s_node_renamed": {
					this.message = Strings.HighRisk_SNodeRenamed;
					break;
				}

				case "s_node_deleted": {
					this.message = Strings.HighRisk_SNodeDeleted;
					break;
				}

				case "s_shared": {
					this.message = Strings.HighRisk_SShared;
					break;
				}

				case "s_unshared": {
					this.message = Strings.HighRisk_SUnshared;
					break;
				}

				case "addToMyBox_ok": {
					this.message = Strings.HighRisk_AddToMyBoxOk;
					break;
				}

				case "s_tags_updated": {
					this.message = Strings.HighRisk_STagsUpdated;
					break;
				}

				case "s_get_file_info": {
					this.message = Strings.HighRisk_SGetFileInfo;
					break;
				}

				case "s_update_description": {
					this.message = Strings.HighRisk_SUpdateDescription;
					break;
				}

				case "request_friends_ok": {
					this.message = Strings.HighRisk_RequestFriendsOk;
					break;
				}

				case "get_friends_ok": {
					this.message = Strings.HighRisk_GetFriendsOk;
					break;
				}

				case "logout_ok": {
					this.message = Strings.HighRisk_LogoutOk;
					break;
				}

				case "new_user_auth_ok": {
					this.message = Strings.HighRisk_NewUserAuthOk;
					break;
				}

				case "s_email_exists": {
					this.message = Strings.HighRisk_SEmailExists;
					break;
				}

				#endregion

				#region Errors

				// Error statuses start here; each maps to its own text unless it is grouped with
				// others.
				case "e_invalid_api_key": {
					this.message = Strings.HighRisk_EInvalidApiKey;
					break;
				}

				case "e_account_restricted": {
					this.message = Strings.HighRisk_EAccountRestricted;
					break;
				}

				case "e_no_auth_token": {
					this.message = Strings.HighRisk_ENoAuthToken;
					break;
				}

				case "e_invalid_auth_token": {
					this.message = Strings.HighRisk_EInvalidAuthToken;
					break;
				}

				case "e_wrong_auth_token": {
					this.message = Strings.HighRisk_EWrongAuthToken;
					break;
				}

				case "e_no_such_ticket": {
					this.message = Strings.HighRisk_ENoSuchTicket;
					break;
				}

				case "e_failed_auth": {
					this.message = Strings.HighRisk_EFailedAuth;
					break;
				}

				case "e_create_wrong_params": {
					this.message = Strings.HighRisk_ECreateWrongParams;
					break;
				}

				// Both listing parameter errors share one text, so only RawMessage tells them
				// apart.
				case "e_listing_wrong_params_folder_id": {
					this.message = Strings.HighRisk_EListingWrongParams;
					break;
				}

				case "e_listing_wrong_params_type": {
					this.message = Strings.HighRisk_EListingWrongParams;
					break;
				}

				case "e_export_tags_wrong_params": {
					this.message = Strings.HighRisk_EExportTagsWrongParams;
					break;
				}

				case "e_file_not_found": {
					this.message = Strings.HighRisk_EFileNotFound;
					break;
				}

				case "e_folder_not_found": {
					this.message = Strings.HighRisk_EFolderNotFound;
					break;
				}

				case "e_file_vewer_wrong_file": {
					this.message = Strings.HighRisk_EFileVewerWrongFile;
					break;
				}

				case "e_move_wrong_params": {
					this.message = Strings.HighRisk_EMoveWrongParams;
					break;
				}

				case "e_no_move_permissions": {
					this.message = Strings.HighRisk_ENoMovePermissions;
					break;
				}

				case "e_rename_node_no_rights": {
					this.message = Strings.HighRisk_ERenameNodeNoRights;
					break;
				}

				case "e_delete_wrong_params": {
					this.message = Strings.HighRisk_EDeleteWrongParams;
					break;
				}

				case "e_delete_node_no_rights": {
					this.message = Strings.HighRisk_EDeleteNodeNoRights;
					break;
				}

				case "e_cannot_delete_source_folder": {
					this.message = Strings.HighRisk_ECannotDeleteSourceFolder;
					break;
				}

				case "e_public_share_wrong_params": {
					this.message = Strings.HighRisk_EPublicShareWrongParams;
					break;
				}

				case "e_not_your_file": {
					this.message = Strings.HighRisk_ENotYourFile;
					break;
				}

				case "e_invalid_email": {
					this.message = Strings.HighRisk_EInvalidEmail;
					break;
				}

				case "e_wrong_email": {
					this.message = Strings.HighRisk_EWrongEmail;
					break;
				}

				case "e_not_for_premium": {
					this.message = Strings.HighRisk_ENotForPremium;
					// One of the three cases that mark the status as a possible account-level
					// restriction.
					PossibleProAccountException = true;
					break;
				}

				case "e_unshare_not_shared": {
					this.message = Strings.HighRisk_EUnshareNotShared;
					break;
				}

				case "e_private_share_wrong_params": {
					this.message = Strings.HighRisk_EPrivateShareWrongParams;
					break;
				}

				case "e_private_share_cannot_share": {
					this.message = Strings.HighRisk_EPrivateShareCannotShare;
					break;
				}

				case "e_trial_expired": {
					this.message = Strings.HighRisk_ETrialExpired;
					PossibleProAccountException = true;
					break;
				}

				// Three share-target errors fall through to a single text.
				case "e_cannot_share_to_yourself":
				case "e_cannot_share_to_shared_folder":
				case "e_cannot_share_to_master_folder": {
					this.message = Strings.HighRisk_ECannotShareToYourself;
					break;
				}

				case "e_add_to_mybox_wrong_params": {
					this.message = Strings.HighRisk_EAddToMyBoxWrongParams;
					break;
				}

				case "e_too_many_files": {
					this.message = Strings.HighRisk_ETooManyFiles;
					break;
				}

				case "e_not_upload_capable_account": {
					this.message = Strings.HighRisk_ENotUploadCapableAccount;
					PossibleProAccountException = true;
					break;
				}

				case "e_add_to_tags_wrong_params": {
					this.message = Strings.HighRisk_EAddToTagsWrongParams;
					break;
				}

				case "e_get_file_info_wrong_file": {
					this.message = Strings.HighRisk_EGetFileInfoWrongFile;
					break;
				}

				case "e_set_description_wrong_params": {
					this.message = Strings.HighRisk_ESetDescriptionWrongParams;
					break;
				}

				case "e_set_description": {
					this.message = Strings.HighRisk_ESetDescription;
					break;
				}

				case "e_request_friends_wrong_params": {
					this.message = Strings.HighRisk_ERequestFriendsWrongParams;
					break;
				}

				case "e_request_friends_invalid_emails": {
					this.message = Strings.HighRisk_ERequestFriendsInvalidEmails;
					break;
				}

				case "e_email_max_limit": {
					this.message = Strings.HighRisk_EEmailMaxLimit;
					break;
				}

				case "e_get_friends_wrong_params": {
					this.message = Strings.HighRisk_EGetFriendsWrongParams;
					break;
				}

				case "e_file_encrypted": {
					this.message = Strings.HighRisk_EFileEncrypted;
					break;
				}

				case "e_folder_encrypted": {
					this.message = Strings.HighRisk_EFolderEncrypted;
					break;
				}

				case "e_email_not_registered": {
					this.message = Strings.HighRisk_EEmailNotRegistered;
					break;
				}

				case "e_too_many_tags": {
					this.message = Strings.HighRisk_ETooManyTags;
					break;
				}

				case "e_xml": {
					this.message = Strings.HighRisk_EXml;
					break;
				}

				case "e_parse_email": {
					this.message = Strings.HighRisk_EParseEmail;
					break;
				}

				// These statuses match a case but set nothing, so Message returns null just as for
				// an unlisted status. RawMessage still holds the status.
				case "e_empty_email":
				case "e_no_email":
				case "e_no_password":
				case "application_restricted":
				case "restricted_auth_token":
				case "e_no_link":
				case "e_mass_signup":
				case "e_user_flagged":
				case "e_restricted_share_token":
				case "no_action":
				case "egress_capacity":
				case "no_stable_authkey":
				case "no_password":
				case "update_capabilities":
				case "folder_encrypted":
				case "file_encrypted":
				case "e_xml_data":
				case "repetitive_auth_token":
				case "repetitive_private_data":
				case "username_already_taken":
				case "too_many_login_attempts": {
					//	Do Nothing.
					break;
				}

				#endregion
			}
		}

		#endregion

		/// <summary>
		/// Returns the text chosen in the constructor rather than a message stored by the base
		/// class, and null when no case supplied one.
		/// </summary>
		public override String Message {
			get {
				return this.message;
			}
		}
	}
}
