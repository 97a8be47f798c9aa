namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// The readable texts of the service's status codes (shown by BoxNetException) and of the
	/// connector's own refusals.
	/// </summary>
	internal static class Strings
	{
		internal const string HighRisk_GetTicketOk = "A sign-in ticket was issued.";
		internal const string HighRisk_GetAuthTokenOk = "The sign-in token was issued.";
		internal const string HighRisk_CreateFolderOk = "The folder was created.";
		internal const string HighRisk_ListingOk = "The folder listing was returned.";
		internal const string HighRisk_ExportTagsOk = "The tags were returned.";
		internal const string HighRisk_SMoveNode = "The item was moved.";
		internal const string HighRisk_SNodeRenamed = "The item was renamed.";
		internal const string HighRisk_SNodeDeleted = "The item was deleted.";
		internal const string HighRisk_SShared = "The item was shared.";
		internal const string HighRisk_SUnshared = "The item is no longer shared.";
		internal const string HighRisk_AddToMyBoxOk = "The file was added to your Box.";
		internal const string HighRisk_STagsUpdated = "The tags were updated.";
		internal const string HighRisk_SGetFileInfo = "The file information was returned.";
		internal const string HighRisk_SUpdateDescription = "The description was updated.";
		internal const string HighRisk_RequestFriendsOk = "The friend requests were sent.";
		internal const string HighRisk_GetFriendsOk = "The friends list was returned.";
		internal const string HighRisk_LogoutOk = "You have been signed out.";
		internal const string HighRisk_NewUserAuthOk = "The new account was registered and signed in.";
		internal const string HighRisk_SEmailExists = "This e-mail address is registered.";
		internal const string HighRisk_EInvalidApiKey = "The application key was refused by Box.net.";
		internal const string HighRisk_EAccountRestricted = "This account is restricted.";
		internal const string HighRisk_ENoAuthToken = "You are not signed in to Box.net.";
		internal const string HighRisk_EInvalidAuthToken = "Your Box.net sign-in is no longer valid. Please sign in again.";
		internal const string HighRisk_EWrongAuthToken = "The sign-in token does not belong to this account. Please sign in again.";
		internal const string HighRisk_ENoSuchTicket = "The sign-in ticket is unknown or has already been used. Please start the sign-in again.";
		internal const string HighRisk_EFailedAuth = "The sign-in was not completed. Sign in on the Box.net page first.";
		internal const string HighRisk_ECreateWrongParams = "The folder could not be created: the name or parent folder is invalid.";
		internal const string HighRisk_EListingWrongParams = "The folder could not be listed: the folder or listing type is invalid.";
		internal const string HighRisk_EExportTagsWrongParams = "The tags could not be read.";
		internal const string HighRisk_EFileNotFound = "The file was not found.";
		internal const string HighRisk_EFolderNotFound = "The folder was not found.";
		internal const string HighRisk_EFileVewerWrongFile = "The file cannot be viewed.";
		internal const string HighRisk_EMoveWrongParams = "The item could not be moved: the item or destination is invalid.";
		internal const string HighRisk_ENoMovePermissions = "You are not allowed to move this item there.";
		internal const string HighRisk_ERenameNodeNoRights = "You are not allowed to rename this item.";
		internal const string HighRisk_EDeleteWrongParams = "The item could not be deleted: the item is invalid.";
		internal const string HighRisk_EDeleteNodeNoRights = "You are not allowed to delete this item.";
		internal const string HighRisk_ECannotDeleteSourceFolder = "This folder cannot be deleted.";
		internal const string HighRisk_EPublicShareWrongParams = "The item could not be shared: the item is invalid.";
		internal const string HighRisk_ENotYourFile = "This file belongs to another account.";
		internal const string HighRisk_EInvalidEmail = "An e-mail address is invalid.";
		internal const string HighRisk_EWrongEmail = "The e-mail address is wrong.";
		internal const string HighRisk_ENotForPremium = "This feature needs a premium Box.net account.";
		internal const string HighRisk_EUnshareNotShared = "The item is not shared.";
		internal const string HighRisk_EPrivateShareWrongParams = "The item could not be shared: the item or the e-mail addresses are invalid.";
		internal const string HighRisk_EPrivateShareCannotShare = "The item cannot be shared.";
		internal const string HighRisk_ETrialExpired = "Your Box.net trial has expired.";
		internal const string HighRisk_ECannotShareToYourself = "The item cannot be shared with yourself or with this folder.";
		internal const string HighRisk_EAddToMyBoxWrongParams = "The file could not be added to your Box: the file or folder is invalid.";
		internal const string HighRisk_ETooManyFiles = "There are too many files.";
		internal const string HighRisk_ENotUploadCapableAccount = "This account cannot upload files.";
		internal const string HighRisk_EAddToTagsWrongParams = "The tags could not be added: the item is invalid.";
		internal const string HighRisk_EGetFileInfoWrongFile = "The file information could not be read: the file was not found.";
		internal const string HighRisk_ESetDescriptionWrongParams = "The description could not be set: the item is invalid.";
		internal const string HighRisk_ESetDescription = "The description could not be set.";
		internal const string HighRisk_ERequestFriendsWrongParams = "The friend requests could not be sent: no e-mail addresses were given.";
		internal const string HighRisk_ERequestFriendsInvalidEmails = "The friend requests could not be sent: an e-mail address is invalid.";
		internal const string HighRisk_EEmailMaxLimit = "Too many e-mail addresses were given.";
		internal const string HighRisk_EGetFriendsWrongParams = "The friends list could not be read.";
		internal const string HighRisk_EFileEncrypted = "The file is encrypted.";
		internal const string HighRisk_EFolderEncrypted = "The folder is encrypted.";
		internal const string HighRisk_EEmailNotRegistered = "This e-mail address is not registered.";
		internal const string HighRisk_ETooManyTags = "There are too many tags.";
		internal const string HighRisk_EXml = "The request could not be read by Box.net.";
		internal const string HighRisk_EParseEmail = "An e-mail address could not be read.";
		internal const string HighRisk_SpecificTreeTypeNotSupported = "Only one-level listings (\"onelevel\") are supported.";
	}
}
