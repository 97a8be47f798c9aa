using System.Drawing;

namespace Dranefen.PluginsInterface.Artwork {
	/// <summary>
	/// Zawiera parametry globalne dotyczące potrzebne do wygenerownia grafiki
	/// </summary>
	public sealed class GlobalArtworkParams {
		private Size sourceImageSize;
		private double scaleFactor;

		/// <summary>
		/// Inicjuje nowy obiekt GlobalArtworkParams
		/// </summary>
		/// <param name="sourceImageSize">Aktualny rozmiar bazowego obrazka na którym będzie generowany artwork</param>
		/// <param name="scalingFactor">Skala w jakiej zostały wygenerowane graficzne parametry artworka. np. jak dla grafiki strony A4LL ma być ustawione 50%, bo grafiki 
		/// zostały przygotowane dla rozmiaru targetowego A4.</param>
		public GlobalArtworkParams(System.Drawing.Size sourceImageSize, double scalingFactor) {
			// Stored as given with no range check; 0.5 means parameters were prepared at half the
			// target size.
			this.scaleFactor = scalingFactor;
			this.sourceImageSize = sourceImageSize;
		}

		/// <summary>
		/// Pobiera aktualny rozmiar bazowego obrazka na którym będzie generowany artwork
		/// </summary>
		public Size SourceImageSize {
			get { return sourceImageSize; }
		}

		/// <summary>
		/// Pobiera skalę w jakiej zostały wygenerowane graficzne parametry artworka. np. jak dla grafiki strony A4LL ma być ustawione 50%, bo grafiki 
		/// zostały przygotowane dla rozmiaru targetowego A4.
		/// </summary>
		public double ScalingFactor {
			get { return scaleFactor; }
		}
	}
}
