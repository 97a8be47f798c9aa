/*
 * Describes one page: its PageType, a title whose setter raises TitleChanged, flip flags, an
 * invalidation flag and the LayersContainer of its layers. Clone copies the layers in two passes.
 * First, each Layer is rebuilt with a cloned configuration and an empty dependency list. Then each
 * new layer's dependencies are pointed at the new layers with matching keys. As a result, the
 * copy's dependencies refer to its own layers, while metadata, items and blending parameters are
 * shared with the source.
 */
using System;
using System.Collections.Generic;

namespace Dranefen.PluginsInterface.AutoDesigner
{
	/// <summary>
	/// Page is a collection of layers
	/// </summary>
	public partial class Page
	{
		/// <summary>
		/// Is root page empty
		/// </summary>
		public static readonly Page Empty = new Page();

		public event EventHandler TitleChanged;
		/// <summary>
		/// The Title setter raises this with the page itself and EventArgs.Empty, even when the new
		/// title equals the old one.
		/// </summary>
		protected virtual void OnTitleChanged(object sender, EventArgs e)
		{
			if( TitleChanged != null )
				TitleChanged(sender, e);
		}

		public Page(PageType type, string title, bool flipHorizontally, bool flipVertically, LayersContainer layers, bool invalidateOnConfigurationChange)
		{
			_title = title;
			_type = type;
			_layers = layers;
			_flipHorizontally = flipHorizontally;
			_flipVertically = flipVertically;
			_invalidateOnConfigurationChange = invalidateOnConfigurationChange;
		}

		private LayersContainer _layers;
		private string _title;
		private bool _flipHorizontally;
		private bool _flipVertically;
		private bool _invalidateOnConfigurationChange;
		private PageType _type;

        public LayersContainer Layers
		{
			get{ return _layers; }
		}

		public string Title
		{
			get{ return _title; }
			set { 
				_title = value;
				OnTitleChanged(this, EventArgs.Empty);
			}
		}

		public virtual bool FlipHorizontally
		{
			get { return _flipHorizontally; }
			set { _flipHorizontally = value; }
		}

		public virtual bool FlipVertically
		{
			get { return _flipVertically; }
			set { _flipVertically = value; }
		}

		public virtual bool InvalidateOnConfigurationChange
		{
			get { return _invalidateOnConfigurationChange; }
		}

		public virtual PageType Type
		{ 
			get { return _type; }
		}

		public override string ToString()
		{
			return _title;
		}

		/// <summary>
		/// Clones a page.
		/// </summary>
		public Page Clone()
		{
			// First pass: dependencies are left empty because a dependency may name a layer that
			// has not been copied yet.
			LayersContainer layers = new LayersContainer();
			foreach(KeyValuePair<string, Layer> kvp in this.Layers) {

				Layer toClone = kvp.Value;
				ItemConfiguration newConfiguration = null;
				ItemConfiguration oldConfiguration = toClone.Configuration;
				
				// A layer without a configuration keeps null in the copy.
				if( oldConfiguration != null)
					newConfiguration = oldConfiguration.Clone();

			    Layer newLayer = new Layer(toClone.MetaData, toClone.Item, newConfiguration, toClone.Configurable, toClone.Visible, toClone.BlendingParameters, new Layer[0]);

				layers.Add(newLayer);
			}

			// Second pass: each copied layer finds its source layer by the same key. A source
			// dependency whose key is missing from this page would throw KeyNotFoundException at
			// the lookup.
			foreach(KeyValuePair<string, Layer> kvp in layers) {
				Layer clonedLayer = this.Layers[kvp.Key];
				Layer newlayer = kvp.Value;
				foreach(Layer dependantLayer in clonedLayer.DependsOn) {
					newlayer.DependsOn.AddRange(layers[dependantLayer.MetaData.Key]);
				}
			}

			// A page titled "Cover" clones to "Cover 2", and a null title yields " 2".
			return new Page(_type, string.Format("{0} 2", _title), _flipHorizontally,
				_flipVertically, layers, _invalidateOnConfigurationChange);
		}
	}
}
