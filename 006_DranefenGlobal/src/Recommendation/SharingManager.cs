#region Using Directives

using System;
using System.Windows.Forms;
using Dranefen.Global.UsageStatistics;

#endregion

namespace Dranefen.Global.Recommendation
{
	/// <summary>
	/// Provides sharing control.
	/// </summary>
	public static class SharingManager
	{

		#region Enumerators

		/// <summary>
		/// Values representing sources of sharing.
		/// </summary>
		public enum Sources
		{
			/// <summary>
			/// The numeric value, not the name, goes into the sharing URL and the usage record:
			/// this sends 0 and SharingForm sends 1. Reordering or inserting members changes those
			/// values.
			/// </summary>
			SharingControl,
			SharingForm
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Opens the default web browsed at the sharing page.
		/// </summary>
		public static void Share(SocialNetworks socialNetwork, Sources source)
		{
			// get application version
			string version = Application.ProductVersion.ToString();

			// get product id
			int productId = UsageStatisticsManager.ProductID;

			// build url
			string url = string.Format("http://visions.example/social?target={0}&product={1}&version={2}&source={3}", socialNetwork.ToString().ToLower(), productId, version, ((int) source).ToString());

			// open default web browser with url
			General.Web.Services.OpenUrl(url);

			// record usage statistics
			Global.UsageStatistics.UsageStatisticsManager.AddUsageInformation(1, 9, 2, new UsageParameter("Social Network", socialNetwork.ToString()),
				new UsageParameter("Source", ((int) source).ToString()));
		}

		#endregion

	}
}
