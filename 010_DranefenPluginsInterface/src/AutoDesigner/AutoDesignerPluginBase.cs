using System.Drawing;

namespace Dranefen.PluginsInterface.AutoDesigner {
	/// <summary>
	/// Base for auto-design plugins; caches page types lazily and drops the cache on
	/// FillDefaultPages when types are dynamic.
	/// </summary>
	public abstract class AutoDesignerPluginBase : ParameterizedPluginBase {
		protected AutoDesignerPluginBase(PluginConfiguration configuration) : base(configuration) {
		}

		/// <summary>
		/// Null until PageTypes is first read, and again after FillDefaultPages clears it for
		/// dynamic types.
		/// </summary>
		PageTypesCollection pageTypeCollection;

		/// <summary>
		/// Ov: Tworzy kolekcję obiektów klasy PageType reprezentujących rodzaje stron, jakie umożliwia generowanie ten moduł 
		/// <para>Ov: Creates an ArrayList of PageType objects, which represent types of pages the module can generate</para>
		/// </summary>
		/// <returns>En: Collection of PageType objects (PageTypesColletion). 
		/// <para>Pl: Kolekcja obiektów klasy PageType (PageTypesCollection)</para>
		/// </returns>
		public abstract PageTypesCollection GeneratePageTypes();

		/// <summary>
		/// Ov: Generuje pojedynczą stronę zawierającą grafiki wyznaczone recepturą.
		/// <para>Ov: Generates a unique page containing all the layers defined in the recipe.</para>
		/// </summary>
		public abstract Page GenerateCustomPage(PageType pageType);

		/// <summary>
		/// En: When overriden in plugin class allows become this function implemented to return the global parameters changed by 
		///     the plugin for other modules to know what has been changed.
		/// <para>Pl: Funkcja używana w celu zawiadomienia Dranefen z implementacji tej funkcji o parametrach globalnych wykorzystywanych
		///    przez plugin.</para>
		/// </summary>
		public abstract TemplateGlobalParameters TemplateGlobalParameters { get; }

		/// <summary>
		/// Ov: ressembles the rendenig of the transformation.
		/// <para>Ov: przypomina wygląd przekształcenia.</para>
		/// </summary>
		public abstract Bitmap PreviewImage { get; }

		/// <summary>
		/// Ov: Used during checkpointing to decide whether to reinit the PageTypes property.
		/// <para>Ov: Używane podczas obsługi checkpointa, aby podjąć decyzję czy plugin powinien zostać uznany za dynamiczny (IsTypesStatic=false)
		/// przy zapisie checkpointa, jeżeli wymagane jest aktualizowanie kolekcji PageTypes. 
		/// </para>
		/// </summary>
		public abstract bool IsTypesStatic { get; }

		/// <summary>
		/// Ov: Fills the default pages. When page types are not static, the PageTypes collection is regenerated on next access.
		/// <para>Ov: Wypełnia standardowe strony. Jeżeli rodzaje stron nie są statyczne, kolekcja PageTypes zostanie wygenerowana ponownie przy następnym odwołaniu.
		/// </para>
		/// </summary>
		public virtual void FillDefaultPages(PagesContainer pages, PluginParameters parameters) {
			// Static types keep the cached collection; dynamic types are cleared and nulled so the
			// next PageTypes read calls GeneratePageTypes again. Overrides should call this base
			// to keep that behaviour.
			if (!IsTypesStatic && pageTypeCollection != null) {
				pageTypeCollection.Clear();
				pageTypeCollection = null;
			}
		}

		/// <summary>
		/// Default returns the source configuration instance itself, not a clone, so edits to the
		/// result change the layer's configuration.
		/// </summary>
		public virtual ItemConfiguration GetPerProcessLayerConfiguration(Page ownerPage, Layer ownerLayer, PluginParameters templateParameters, ItemConfiguration sourceConfiguration, ProcessParameters processParams) {
			return sourceConfiguration;
		}

		/// <summary>
		/// Lazy: GeneratePageTypes runs on first access and after a reset; if it returns null it is
		/// called again on every read.
		/// </summary>
		public PageTypesCollection PageTypes {
			get {
				if (pageTypeCollection == null)
					pageTypeCollection = GeneratePageTypes();
				return pageTypeCollection;
			}
		}
	}
}
