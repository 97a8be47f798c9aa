using System;
using System.Collections.Generic;
using Dranefen.Imaging;

namespace Dranefen.PluginsInterface.AutoDesigner {
	/// <summary>
	/// Reprezentuje warstwę edytowanej poprzez auto-desigener recepty
	/// </summary>
	public class Layer {
		private event EventHandler configurationChanged;
		private BlendingParameters blendParams;
		private bool visible;
		private bool configurable;
		private LayerMeta metaData;
		private Item item;
		private ItemConfiguration configuration;
		private LayerDependsOnList dependencies;
		private LayerDependentByList dependentBy;
		private ItemConfiguration checkpointConfiguration;
		private bool checkpointSaved;

		/// <summary>
		/// Inicjuje nową warstwę przekazanymi parametrami
		/// </summary>
		/// <param name="metaData">Obiekt klasy LayerMeta, zawiera nazwę i opis wyświetlany dla tej warstwy w programie</param>
		/// <param name="item">Ov: Program/object executed for the layer
		/// <para>Pl: Program/obiekt wykonywany dla warstwy</para></param>
		/// <param name="configuration">Konfiguracja interpretowana przez obiekt item</param>
		/// <param name="configurable">Czy warstwa może być edytowana w designerze jako warstwa indywidualna. Warstwy zawsze widoczne &quot;na wierzchu&quot; powinny mieć tę właściwość ustawioną na false.</param>
		/// <param name="visible">Czy warstwa jest widoczna od razu</param>
		/// <param name="blendingParameters">Parametry mieszania warstwy</param>
		public Layer(LayerMeta metaData, Item item, 
			ItemConfiguration configuration,
			bool configurable, bool visible, 
			BlendingParameters blendingParameters, params Layer[] dependencies)
		{
			this.metaData = metaData;
			this.item = item;
			this.configuration = configuration;
			this.configurable = configurable;
			this.blendParams = blendingParameters;
			this.visible = visible;

			this.dependencies = new LayerDependsOnList(this);
			this.dependentBy = new LayerDependentByList(this);

			// Runs after both lists exist, because adding a dependency also registers this layer
			// in that layer's DependentBy list.
			this.dependencies.AddRange(dependencies);
		}

		/// <summary>
		/// Ov: Occurs when the configuration content instance is different then loaded one instance.
		/// <para>Pl: Występuje kiedy warstwa przekazana jako Item_configuration nie jest instancją, która była ustawiona wcześniej</para>
		/// </summary>
		public event EventHandler ItemConfigurationChanged {
			add { configurationChanged += value; }
			remove { configurationChanged -= value; }
		}

		private void OnItemConfigurationChanged(object sender, System.EventArgs e) {
			if (configurationChanged != null) {
				configurationChanged(sender, e);
			}
		}

		/// <summary>
		/// Ov: Gets [in designer mode] user defined output blending parameters
		/// <para>Pl: Pobiera [w trybie edytora] parametry wyjścia podane przez użytkownika</para>
		/// </summary>
		public BlendingParameters BlendingParameters {
			get { return blendParams; }
		}

		/// <summary>
		/// Ov: Gets or sets visibility state. Can be changed only in cooperation with the designer.
		/// <para>Pl: Pobiera i ustawia stan widoczności. Może być zmienione tylko we współpracy z designerem.</para>
		/// </summary>
		public bool Visible {
			get { return visible; }
			set { visible = value; }
		}

		/// <summary>
		/// Ov: Gets value indicating whether to show the layer configuration in designer tab or on the same tab as the item configuration. Setting this to true causes the layer sequence configuration to appear in a separated tab control
		/// <para>Pl: Mówi czy konfiguracje warstwy zostaną zawarte w zakładce konfiguracji warstw sekwencyjnych, czy też na tej samej zakładce co konfiguracja obiektu.</para>
		/// </summary>
		public bool Configurable {
			get { return configurable; }
		}

		/// <summary>
		/// Ov: Gets an object holding layer metadata - display name and description
		/// <para>Pl: Pobiera obiekt przechowujący metadane warstwy - nazwa wyświetlana i opis</para>
		/// </summary>
		public LayerMeta MetaData {
			get { return metaData; }
		}

		/// <summary>
		/// Ov: Gets an object specifying a program to run when performing manipulations on the layer
		/// <para>Pl: Pobiera obiekt specyfikujący program do uruchomienia przy wykonywaniu manipulacji na warstwie</para>
		/// </summary>
		public Item Item {
			get { return item; }
		}

		/// <summary>
		/// Ov: Gets a configuration for the layer item processing
		/// <para>Pl: Pobiera konfigurację przetwarzania obiektu podrzędnego warstwy</para>
		/// </summary>
		public ItemConfiguration Configuration {
			get { return configuration; }
			// Raises the event on every set, even when the same instance is assigned again.
			set { configuration = value; OnItemConfigurationChanged(this, System.EventArgs.Empty);}
		}

		/// <summary>
		/// Ov: Get the list of dependencies of the layer.
		/// <para>Pl: Pobiera listę zależności warstwy.</para>
		/// </summary>
		public LayerDependsOnList DependsOn {
			get {
				return dependencies;
			}
		}

		/// <summary>
		/// Ov: Get a list of dependent layers.
		/// <para>Pl: Pobiera listę zależności.</para>
		/// </summary>
		public LayerDependentByList DependentBy {
			get {
				return dependentBy;
			}
		}

		/// <summary>
		/// Ov: Value indicating if the layer is in checkpointed state.
		/// <para>Pl: Wartość wskazująca czy warstwa jest w zapisanym stanie.</para>
		/// </summary>
		public bool CheckpointSaved {
			get { return checkpointSaved; }
		}

		/// <summary>
		/// Ov: Sets checkpoint for the layer.
		/// <para>Pl: Metoda tworząca punkt kontrolny dla warstwy.</para>
		/// </summary>
		public void SetCheckpointConfiguration() {
			// Stores the reference, not a copy, so changes made inside the configuration object
			// are not undone by a restore.
			checkpointConfiguration = configuration;
			checkpointSaved = true;
		}

		/// <summary>
		/// Ov: Restores checkpoint if available and valid from layer.
		/// <para>Pl: Przywraca punkt kontrolny jeżeli dostępny i poprawnie ustawiony dla warstwy.</para>
		/// </summary>
		public bool RestoreCheckpointConfiguration() {
			// Returns true only when a different instance was put back; the checkpoint is consumed
			// either way.
			bool result = false;
			if (checkpointSaved) {
				// Reference comparison: the event fires only when the instance differs.
				if (configuration != checkpointConfiguration) {
					configuration = checkpointConfiguration;
					OnItemConfigurationChanged(this, System.EventArgs.Empty);
					result = true;
				}
			}
			checkpointSaved = false;
			return result;
		}

		/// <summary>
		/// Clears the checkpoint without restoring configuration from it.
		/// </summary>
		public void ClearCheckpointConfiguration() {
			// Unlike a restore, this never raises ItemConfigurationChanged.
			checkpointConfiguration = null;
			checkpointSaved = false;
		}
	}
}
