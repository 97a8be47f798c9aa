using Dranefen.PluginServices.Filtering;
using Dranefen.PluginsInterface.Artwork;

namespace Dranefen.PluginServices.Artwork {
	/// <summary>
	/// Provides data for the <see cref="ArtworkStepManagerInstance.ArtworkStepProgressChanged"/> event.
	/// Reports the progress of a artwork step action with total progress percent.
	/// </summary>
	public sealed class ArtworkStepProgressEventArgs : ProgressEventArgs {
		/// <param name="actionIndex">See <see cref="ActionIndex"/>.</param>
		/// <param name="step">See <see cref="Step"/>.</param>
		public ArtworkStepProgressEventArgs(int actionIndex, ArtworkStepBase step, long currentByte, long totalBytes) : 
			base(currentByte, totalBytes)
   {
			// Byte counts go to the base progress type; this class adds only the index and step,
			// and never checks that currentByte is within totalBytes.
			this.step = step;
			this.actionIndex = actionIndex;
		}

		/// <summary>
		/// Gets current action index.
		/// </summary>
		public int ActionIndex {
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
		/// Set once in the constructor with no setters, so every handler of one progress report
		/// sees the same index and step.
		/// </summary>
		private int actionIndex;
		private ArtworkStepBase step;

		#endregion
	}
}
