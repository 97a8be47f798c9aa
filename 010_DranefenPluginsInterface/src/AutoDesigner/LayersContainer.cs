/*
 * Stores a page's layers in a dictionary keyed by each layer's LayerMeta.Key, and enumerates them
 * as key and layer pairs. The shorter Add overloads fill in defaults before a Layer is built: no
 * configuration, not configurable, visible, no blending parameters and null dependencies.
 * Page.Clone enumerates one container and looks layers up by key in another to rebuild
 * dependencies.
 */
using System.Collections.Generic;
using Dranefen.Imaging;
using System.Collections;

namespace Dranefen.PluginsInterface.AutoDesigner
{
	public class LayersContainer : IEnumerable<KeyValuePair<string, Layer>> 
	{
		private Dictionary<string, Layer> _layers = new Dictionary<string, Layer>();

		public LayersContainer()
		{ }

		public void Add(LayerMeta layerMetaData, Item metaData)
		{ Add(layerMetaData, metaData, null, false); }

		public void Add(LayerMeta layerMetaData, Item metaData, ItemConfiguration item)
		{ Add(layerMetaData, metaData, item, false); }

		public void Add(LayerMeta layerMetaData, Item metaData, ItemConfiguration item, bool configurable)
		{
			// Dictionary.Add throws ArgumentException for a key already present and
			// ArgumentNullException for a null key, so each layer needs a distinct, non-null key.
			_layers.Add(layerMetaData.Key, new Layer(layerMetaData, metaData, item, configurable, true, null, null));
		}

		public void Add(LayerMeta layerMetaData, Item metaData, ItemConfiguration item, bool configurable, BlendingParameters blendingParams)
		{ Add(layerMetaData, metaData, item, configurable, true, blendingParams, null); }

		/// <summary>
		/// With no trailing arguments the params array arrives empty, whereas the shorter overloads
		/// pass null for it explicitly.
		/// </summary>
		public void Add(LayerMeta layerMetaData, Item metaData, ItemConfiguration item, bool configurable, bool visible, BlendingParameters blendingParams, params Layer[] dependencies)
		{
			_layers.Add(layerMetaData.Key, new Layer(layerMetaData, metaData, item, configurable, visible, blendingParams, dependencies));
		}

		/// <summary>
		/// The layer is filed under its own MetaData.Key, so the same duplicate-key rule applies.
		/// </summary>
		public void Add(Layer layer)
		{
			_layers.Add(layer.MetaData.Key, layer);
		}

		#region IEnumerable<KeyValuePair<string,Layer>> Members

		public IEnumerator<KeyValuePair<string, Layer>> GetEnumerator()
		{
			return _layers.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _layers.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <value>The count.</value>
		public int Count
		{
			get { return _layers.Count; }
		}

		/// <summary>
		/// Gets the <see cref="Dranefen.PluginsInterface.AutoDesigner.Layer"/> with the specified key.
		/// </summary>
		public Layer this[string key]
		{
			// An unknown key throws KeyNotFoundException.
			get { return _layers[key]; }
		}
	}
}
