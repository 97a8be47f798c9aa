using System.Collections;
using Dranefen.Imaging;

namespace Dranefen.PluginsInterface.Artwork {
	/// <summary>
	/// Zawiera opis sposobu wygenerowania artworka
	/// </summary>
	public class ArtworkStepsContainer : IEnumerable {
		private bool layerBlockOpen;
		private ArrayList _Steps = new ArrayList();

		/// <summary>
		/// Dodaje krok do listy kroków powstawania artworka
		/// </summary>
		/// <param name="step">Krok, który ma być wykonywany po poprzednich</param>
		public void AddStep(ArtworkStepBase step) {
			_Steps.Add(step);
		}

		/// <summary>
		/// Only one layer block may be open at a time; nesting throws. The open block must be
		/// closed before ArtworkValid becomes true.
		/// </summary>
		public void BeginLayerBlock(InputSurface copyFrom) {
			if (layerBlockOpen)
				throw new System.Exception("It's not possible to have more then one layer open.");
			layerBlockOpen = true;
			_Steps.Add(new LayerStartStep(copyFrom));
		}

		/// <summary>
		/// Opens a block whose layer starts as a copy of the current image.
		/// </summary>
		public void BeginLayerBlock() {
			BeginLayerBlock(InputSurface.LastImage);
		}

		/// <summary>
		/// Closes the block blending into BelndingTargets.CurrentImage.
		/// </summary>
		public void EndLayerBlock(BlendingParameters blendParams) {
			EndLayerBlock(blendParams, BelndingTargets.CurrentImage);
		}

		/// <summary>
		/// Throws if no block is open, so every end step is preceded by a matching start step.
		/// </summary>
		public void EndLayerBlock(BlendingParameters blendParams, BelndingTargets target) {
			if (!layerBlockOpen) {
				throw new System.Exception("Cannot close the layer block when none has been opened.");
			}
			layerBlockOpen = false;
			_Steps.Add(new LayerEndStep(blendParams, target));
		}

		/// <summary>
		/// Adds a marker step; it does not check whether a layer block is open.
		/// </summary>
		public void SwitchActiveLayer() {
			_Steps.Add(new SwitchActiveLayer());
		}
		/// <summary>
		/// Gets a value indicating whether artwork is valid and can be processed.
		/// </summary>
		public bool ArtworkValid {
			get { return !layerBlockOpen; }
		}
		/// <summary>
		/// Zwraca liczbę kroków dotyczących artworka w kontenerze
		/// </summary>
		public int Count {
			get { return _Steps.Count; }
		}

		/// <summary>
		/// Zwraca enumerator pogramu
		/// </summary>
		/// <returns>Enumerator zwracający kolejne programy</returns>
		public IEnumerator GetEnumerator() {
			return _Steps.GetEnumerator();
		}


	}
}
