namespace Dranefen.PluginsInterface.AutoDesigner {
	/// <summary>
	/// Ov: Base class for common AutoDesignerPlugins
	/// <para>Pl: Bazowa klasa dla wspólnych wspólnych wtyczek generujących</para>
	/// </summary>
	public abstract class CommonAutoDesignerPlugin : AutoDesignerPluginBase {
		protected CommonAutoDesignerPlugin(PluginConfiguration configuration) : base(configuration) {
		}

		#region AutoDesignerPluginBase Members

		/// <summary>
		/// Common plugins are always browsable, have null default parameters and static page types,
		/// so their page-type cache is never reset.
		/// </summary>
		public override bool Browsable {
			get { return true; }
		}

		public override PluginParameters DefaultParameters {
			get { return null; }
		}
		public override bool IsTypesStatic {
			get { return true; }
		}
		#endregion
	}

}
