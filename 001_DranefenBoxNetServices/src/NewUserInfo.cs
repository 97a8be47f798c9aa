using System;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// A newly registered account: its token and user, signed in without a ticket.
	/// </summary>
	public class NewUserInfo
	{
		public NewUserInfo(string authToken, User user)
		{
			AuthTokenString = authToken;
			User = user;
		}

		public string AuthTokenString { get; private set; }
		public User User { get; private set; }
	}
}
