using System;
using Dranefen.PluginsInterface.Artwork;

namespace Dranefen.PluginServices.Artwork {
	/// <summary>
	/// Provides data for the <see cref="ArtworkStepManagerInstance.ArtworkStepSucceeded"/> and
	/// <see cref="ArtworkStepManagerInstance.ArtworkStepFailed"/> events.
	/// </summary>
	public sealed class ArtworkStepEventArgs : EventArgs {
		/// <param name="actionIndex">See <see cref="ActionIndex"/>.</param>
		/// <param name="step">See <see cref="Step"/>.</param>
		public ArtworkStepEventArgs(int actionIndex, ArtworkStepBase step) {
			this.step = step;
			this.actionIndex = actionIndex;
		}

		/// <summary>
		/// Gets the index of action that was called.
		/// </summary>
		public int ActionIndex {
			// The index is stored exactly as passed; no range check is made against the actions of
			// the step.
			get { return this.actionIndex; }
		}

		/// <summary>
		/// Gets the artwork step object.
		/// </summary>
		public ArtworkStepBase Step {
			get { return this.step; }
		}

		#region Private fields

		/// <summary>
		/// Both fields are set only by the constructor and have no setters, so the event data stays
		/// fixed once raised.
		/// </summary>
		private int actionIndex;
		private ArtworkStepBase step;

		#endregion
	}
}
