using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General.Controls;

namespace Dranefen.PluginsInterface.AutoDesigner {
	/// <summary>
	/// Base editor control that plugins derive from to edit a layer's configuration; all hooks
	/// default to no-ops.
	/// </summary>
	public class ItemConfigurationEditor : SynchronizedSettingsControl {
		/// <summary>
		/// Wykorzystywana w momencie inicjalizacji konfiguracji.
		/// </summary>
		private Layer loadedLayer;

		public ItemConfigurationEditor() {
			InitializeComponent();
		}
	   
		/// <summary>
		/// Ładuje warstwę, której konfiguracja będzie edytowana.
		/// </summary>
		public virtual void LoadItem(Layer fromLayer) {
			// Only stores the layer; derived editors should call this base so LoadedLayer is set.
			this.loadedLayer = fromLayer;
		}

		/// <summary>
		/// Wykorzystywana w momencie generowania nowej warstwy przy strukturze właściwej dla wtyczki
		/// </summary>
		public virtual ItemConfiguration GenerateItem() {
			// Default creates nothing; callers must handle null.
			return null;
		}

		/// <summary>
		/// Ov: Occurs when a layer has been dropped inside the designer over an object of the designer.
		/// <para>Pl: Metoda wywoływana, w momencie upuszczenia grafiki nad jakimś obiektem designera.</para>
		/// </summary>
		public virtual void ObjectDroppedOnLayer(DragEventArgs e) {
		}

		/// <summary>
		/// Ov: Informs about the start of dragging operation (with mouse operation).
		/// <para>Pl: Informuje o rozpoczęciu procedury przesuwania (operacja przeciągnij i upuść).</para>
		/// </summary>
		public virtual void LayerDragStart() {
		}

		/// <summary>
		/// Ov: Informs about dragging operation being performed.
		/// <para>Pl: Metoda informuje o procedurze przesuwania (operacja przeciągnij i upuść) - w niej umieszczony jest kod wywarzany na każdej pozycji kursora.</para>
		/// </summary>
		public virtual void LayerDragged(LayerDraggedEvent e) {
		}

		/// <summary>
		/// Ov: Informs about the end of dragging operation.
		/// <para>Pl: Informuje o zakończeniu procedury przesuwania (operacja przeciągnij i upuść).</para>
		/// </summary>
		public virtual void LayerDragEnd() {
		}

		/// <summary>
		/// Ov: Use this property to access the configuration loaded by LoadItem.
		/// <para>Pl: Użyj tej właściwości aby dostać się do konfiguracji załadowanej przez metodę LoadItem.</para>
		/// </summary>
		public Layer LoadedLayer {
			get { return loadedLayer; }
		}

		#region Component Designer generated code
		
		private IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose(); 
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}
