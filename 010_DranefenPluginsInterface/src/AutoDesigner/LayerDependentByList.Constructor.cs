namespace Dranefen.PluginsInterface.AutoDesigner {
	public partial class LayerDependentByList {
		internal LayerDependentByList(Layer owner) : base(owner) {
		}
	}
}
