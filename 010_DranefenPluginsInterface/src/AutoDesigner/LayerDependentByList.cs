/*
 * Keeps the reverse side of dependencies. Its AddRange only records layers and never links back,
 * which stops base calls from recursing between two layers.
 */
namespace Dranefen.PluginsInterface.AutoDesigner {
	public partial class LayerDependentByList : LayerDependsOnList {

		/// <summary>
		/// A key missing from the container adds whatever the indexer returns.
		/// </summary>
		internal override void AddRange(LayersContainer container, params string[] strings) {
			if (container != null && strings != null) {
				foreach (string s in strings) {
					m_Dependencies.Add(container[s]);
				}
			}
		}

		internal override void AddRange(params Layer[] layers) {
			if (layers != null) {
				foreach (Layer layer in layers) {
					m_Dependencies.Add(layer);
				}
			}
		}
	}
}
