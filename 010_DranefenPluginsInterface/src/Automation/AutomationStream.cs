namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// The file an automation rule or variable is worked out for.
	/// </summary>
	public sealed class AutomationStream
	{
		private Dranefen.General.IReadonlyFilenameBuilder file;

		public AutomationStream(Dranefen.General.IReadonlyFilenameBuilder file)
		{
			this.file = file;
		}

		public Dranefen.General.IReadonlyFilenameBuilder File
		{
			get { return file; }
		}
	}
}
