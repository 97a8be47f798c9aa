/*
 * One node of a rule graph, holding a rule and separate next nodes for success and failure.
 */
using Dranefen.PluginsInterface;

namespace Dranefen.PluginsInterface.Automation
{
    public interface IRuleNode
    {
        RuleBase Data { get; set; }

        IRuleNode OnSuccessNode { get; }
        IRuleNode OnFailureNode { get; }

        bool IsStartPoint { get; }
    }
}
