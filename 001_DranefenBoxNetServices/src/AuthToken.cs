using System;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// A granted sign-in: the ticket it was obtained with, the token string the commands send and
	/// the account it belongs to.
	/// </summary>
	public class AuthToken
	{
		public AuthToken(string ticket, string authToken, User user)
		{
			Ticket = ticket;
			AuthTokenString = authToken;
			User = user;
		}

		public string Ticket { get; private set; }
		public string AuthTokenString { get; private set; }
		public User User { get; private set; }
	}
}
