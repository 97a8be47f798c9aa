using System;
using System.Drawing;
using Dranefen.PluginsInterface.AutoDesigner;

namespace Dranefen.PluginServices.AutoDesigner {
	/// <summary>
	/// Provides data for the <see cref="IAutoDesignerPluginManager.Done"/> event.
	/// </summary>
	public class AutoDesignerProcessEventArgs : System.EventArgs {
		/// <summary>
		/// Maps each page to its rendered bitmap; handlers own the bitmaps once they receive them.
		/// </summary>
		private System.Collections.Generic.Dictionary<Page, Bitmap> result;

		/// <param name="result">See <see cref="Result"/>.</param>
		public AutoDesignerProcessEventArgs(System.Collections.Generic.Dictionary<Page, Bitmap> result) {
			this.result = result;
		}

		/// <summary>
		/// Gets the overview object(s).
		/// </summary>
		public System.Collections.Generic.Dictionary<Page, Bitmap> Result {
			// The same dictionary passed to the constructor is returned, so changes by one handler
			// are seen by later handlers.
			get { return this.result; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="IAutoDesignerPluginManager.Failed"/> event.
	/// </summary>
	public sealed class AutoDesignerProcessFailedEventArgs : System.EventArgs {
		/// <param name="exception">See <see cref="Exception"/>.</param>
		public AutoDesignerProcessFailedEventArgs(Exception exception) {
			this.exception = exception;
		}

		/// <summary>
		/// Gets the exception occurred at the step.
		/// </summary>
		public Exception Exception {
			get { return this.exception; }
		}

		/// <summary>
		/// Set only in the constructor, so all handlers see the same exception.
		/// </summary>
		private Exception exception;
	}
}
