/*
 * Plugin configuration that also keeps a dialog state. The state is stored as a string-array
 * parameter under DIALOG_STATE and converted through DialogState on each read and write.
 */
using Dranefen.General;
using Dranefen.General.Controls;

namespace Dranefen.PluginsInterface
{
    public class StateEnabledPluginConfiguration : PluginConfiguration
    {
        public StateEnabledPluginConfiguration()
        {
        }

        public StateEnabledPluginConfiguration(string name) : base(name)
        {
        }

        public override void LoadDefaults()
        {
            base.LoadDefaults();
            // Added after the base defaults, so a new configuration starts with an empty dialog
            // state.
            Parameters.SetDefaultParameter(Strings.DIALOG_STATE, new string[0]);
        }

        public DialogState DialogState
        {
            get { return DialogState.FromStateString(Parameters.GetParameterValues(Strings.DIALOG_STATE)); }
            set { Parameters.SetParameter(Strings.DIALOG_STATE, DialogState.ToStateString(value)); }
        }
    }
}
