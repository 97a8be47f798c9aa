using System;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Automation;

namespace Dranefen.PluginServices.Automation
{
	/// <summary>
	/// Controls a set of automation plugins.
	/// </summary>
	public sealed class AutomationPluginControllers: BasePluginControllers
	{
		/// <summary>
		/// These flags stay false when the list is empty or null, so each read of AllRules or
		/// AllVariables rescans the list until at least one controller is present.
		/// </summary>
		bool rulesLoaded = false, variablesLoaded = false;
		private AvailableRules allRules;
		private AvailableVariables allVariables;

		public AutomationPluginControllers() : base(typeof(AutomationPluginBase), "Automation")
		{
		}

		/// <summary>
		/// Gets the available plugin rules for a plugin indicated by its Guid.
		/// </summary>
		/// <param name="GUID">The Guid of the plugin.</param>
		/// <returns>The available plugin.</returns>
		public	AvailableRules	GetAvailablePluginRules(Guid GUID)
		{
			// If the Guid does not match an automation controller, the cast gives null and the
			// overload throws a NullReferenceException.
			return this.GetAvailablePluginRules(this[GUID] as AutomationPluginController);
		}

		/// <summary>
		/// Gets the available plugin rules for a plugin indicated by its controller.
		/// </summary>
		/// <param name="controller">The controller of the plugin.</param>
		/// <returns>The available plugin.</returns>
		public	AvailableRules	GetAvailablePluginRules(AutomationPluginController controller)
		{
			return controller.AvailablePluginRules;
		}

		
		/// <summary>
		/// Gets the available plugin variables for a plugin indicated by its Guid.
		/// </summary>
		/// <param name="GUID">The Guid of the plugin.</param>
		/// <returns>The available plugin.</returns>
		public	AvailableVariables	GetAvailablePluginVariables(Guid GUID)
		{
			return this.GetAvailablePluginVariables(this[GUID] as AutomationPluginController);
		}

		/// <summary>
		/// Gets the available plugin variables for a plugin indicated by its controller.
		/// </summary>
		/// <param name="controller">The controller of the plugin.</param>
		/// <returns>The available plugin.</returns>
		public	AvailableVariables	GetAvailablePluginVariables(AutomationPluginController controller)
		{
			return controller.AvailablePluginVariables;
		}

		/// <summary>
		/// Load all available plugin rules of each plugin.
		/// </summary>
		public	void	LoadAllAvailablePluginRules()
		{
			this.allRules = new AvailableRules();
			if (this.List != null)
			{
				if (this.List.Count > 0)
				{
					// Every entry in List must be an AutomationPluginController, or the foreach
					// cast throws an InvalidCastException.
					foreach(AutomationPluginController controller in this.List)
					{
						// The rules are combined through the + operator on AvailableRules,
						// starting from an empty set.
						this.allRules = this.allRules + controller.AvailablePluginRules;
					}
					this.rulesLoaded = true;
				}
			}
		}

		/// <summary>
		/// Loads all single file available variables of each plugin.
		/// </summary>
		public	void	LoadAllAvailableSingleFilePluginVariables()
		{
			this.allVariables = new AvailableVariables();
			if (this.List != null)
			{
				if (this.List.Count > 0)
				{
					foreach(AutomationPluginController controller in this.List)
					{
						// The variables are combined through the + operator on AvailableVariables,
						// in list order.
						this.allVariables = this.allVariables + controller.AvailablePluginVariables;
					}
					this.variablesLoaded = true;
				}
			}
		}

		/// <summary>
		/// Gets all available rules.
		/// </summary>
		public	AvailableRules	AllRules
		{
			get
			{
				if (!this.rulesLoaded)
				{
					this.LoadAllAvailablePluginRules();
				}

				return this.allRules;
			}
		}

		/// <summary>
		/// Gets all available variables.
		/// </summary>
		public	AvailableVariables	AllVariables
		{
			get
			{
				if (!this.variablesLoaded)
				{
					this.LoadAllAvailableSingleFilePluginVariables();
				}

				return this.allVariables;
			}
		}

		#region Protected Members
		/// <summary>
		/// Creates an automation based plugin.
		/// </summary>
		/// <param name="pluginType">The type of the plugin.</param>
		/// <returns>The controller of the newly created plugin.</returns>
		protected override BaseController CreateController(Type pluginType)
		{
			return new AutomationPluginController(pluginType);
		}
		#endregion
	}
}
