/*
 * Read-only views of an automation rule: its identifying metadata, and its properties looked up by
 * string. They mirror IRuleMeta and IRule, which expose the same data with setters.
 */
using System;
using Dranefen.PluginsInterface;

namespace Dranefen.PluginsInterface.Automation
{
    public interface IReadableRuleProperty
    {
        string Name { get; }
        string Value { get; }
    }

    public interface IReadableRuleProperties
    {
        bool SkipAdvancedProperties { get; }

        string GetPropertyValue(string type);
        int Count { get; }
    }

    public interface IReadableRuleMeta
    {
        Guid SourcePluginGUID { get; }
        RuleType Type { get; }
        string Category { get; }
        string SubCategory { get; }
        
        string Method { get; }
    }

    public interface IReadableRule : IReadableRuleMeta
    {
        IReadableRuleProperties Properties { get; }
    }
}
