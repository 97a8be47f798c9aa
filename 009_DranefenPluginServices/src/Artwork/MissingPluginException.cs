using System;

namespace Dranefen.PluginServices.Artwork {
	/// <summary>
	/// Exception thrown by <see cref="ArtworkStep"/> when the step's plugin does not exist.
	/// </summary>
	public class MissingPluginException : Exception {
		/// <summary>
		/// The message is fixed text, whatever the base constructor was given.
		/// </summary>
		public override string Message {
			get { return "The plugin is missing."; }
		}
	}
}
