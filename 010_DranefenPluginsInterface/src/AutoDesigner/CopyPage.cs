using System;

namespace Dranefen.PluginsInterface.AutoDesigner {
	/// <summary>
	/// Ov: A copy of an existing page (created by Imposition model from PageType)
	/// <para>Ov: Kopia strony stworzonej na podstawie PageType przez moduł imposycji</para>
	/// </summary>
	public sealed class CopyPage : Page {
		/// <summary>
		/// Shares its source's layers and forwards type, flip state and invalidation flag to it.
		/// </summary>
		private Page copyOf;

		/// <summary>
		/// Reads copyOf before the body runs, so a null copyOf throws NullReferenceException.
		/// </summary>
		public CopyPage(Page copyOf) : base (copyOf.Type, copyOf.Title, copyOf.Layers) {
			this.copyOf = copyOf;
		}

		public Page CopyOf {
			get { return copyOf; }
		}

		public override bool FlipHorizontally {
			get {
				return copyOf.FlipHorizontally;
			}
			// Writes through to the source page, so flipping a copy flips the original and every
			// other copy of it.
			set {
				copyOf.FlipHorizontally = value;
			}
		}
		public override bool FlipVertically {
			get {
				return copyOf.FlipVertically;
			}
			set {
				copyOf.FlipVertically = value;
			}
		}

		public override bool InvalidateOnConfigurationChange
		{
			get
			{
				return copyOf.InvalidateOnConfigurationChange;
			}
		}
		/// <summary>
		/// Ov: Gets a type defining the transformation identifier and display name
		/// <para>Pl: Pobiera typ definiujący identyfikator przekształcenia i nazwę wyświetlaną</para>
		/// </summary>
		public override PageType Type {
			get { return copyOf.Type; }
		}
	}
}
