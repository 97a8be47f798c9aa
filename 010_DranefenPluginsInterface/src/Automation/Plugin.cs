/*
 * Rule types, the writable rule contract and the kinds of edit control for variables of the
 * automation system.
 */
using System;

namespace Dranefen.PluginsInterface.Automation
{
    [Serializable]
    public enum RuleType
    {
        Undefined,
        Action,
        Condition,
        Option,
    }

    public interface IRule : IRuleMeta
    {
        RuleProperties Properties { get; set; }
    }

    public interface IRuleMeta
    {
        Guid SourcePluginGUID { get; set; }
        RuleType Type { get; set; }
        string Category { get; set; }
        string SubCategory { get; set; }

        string Method { get; set; }
    }

    /// <summary>
    /// Numbered apart from EditPlatforms: TextBox is 1 here and 2 there, and RangedDouble comes
    /// before RangedInteger. Converting between the two enums by cast therefore picks a different
    /// member.
    /// </summary>
    [Serializable]
    public enum VariableEditPlatforms
    {
        NotDefined,
        TextBox,
        NumericUpDown,
        NumericInteger,
        NumericFloating,
        Values,
        Filename,
        Folder,
        Checkbox,
        RangedDouble,
        RangedInteger,
        RangedPercentage,
        MultiValue,
        BrowseableFile,
        BrowseableSaveFile
    }
}
