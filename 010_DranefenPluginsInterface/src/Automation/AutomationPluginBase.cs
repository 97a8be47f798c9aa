/*
 * Defines the result, event-severity and edit-control enums of the automation system and the
 * abstract base that automation plugins derive from. A plugin executes rules against an
 * AutomationStream, turns variables into strings, and holds an IAutomationPlayer, whose
 * AddAutomationEvent takes the reporting plugin as its source. Each plugin implements its own
 * start and end hooks, for the whole session and for each file.
 */
using System;
using Dranefen.General;

namespace Dranefen.PluginsInterface.Automation
{
    public enum ExecutionResult
    {
        Success,
        Failure
    }

    public enum EventTypes
    {
        NotDefined,
        Information,
        Warning,
        Error
    }

    /// <summary>
    /// Member order fixes the numeric values, from NotDefined at 0 to BrowseableSaveFile at 15, so
    /// inserting or reordering members changes numbers that are already stored.
    /// </summary>
    [Serializable]
    public enum EditPlatforms
    {
        NotDefined,
        TextBoxWithVariables,
        TextBox,
        NumericUpDown,
        NumericInteger,
        NumericFloating,
        Values,
        Filename,
        Folder,
        Checkbox,
        RangedInteger,
        RangedDouble,
        RangedPercentage,
        MultiValue,
        BrowseableSingleFile,
        BrowseableSaveFile
    }

    public abstract class AutomationPluginBase : PluginBase
    {
        protected AutomationPluginBase(PluginConfiguration configuration) : base(configuration)
        {
        }

        public abstract ExecutionResult ExecuteSingleFileRule(AutomationStream affectedStream,
                                                              IReadableRule rule);

        public abstract string TranslateSingleFileVariable(AutomationStream affectedStream,
                                                           IReadableVariable variable);

        public abstract IAutomationPlayer AutomationPlayer { get; set; }

        public abstract void InitializeAutomationSession();
        public abstract void FinalizeAutomationSession();

        public abstract void InitalizeFileSession();
        public abstract void FinilizeFileSession();
    }
}
