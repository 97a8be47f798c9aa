/*
 * Abstract base for filter plugins that turn a source Surface into a target Surface through
 * PreProcess, Process and PostProcess, which all take the same parameters and process arguments.
 * Only Process is given an IProcessedPartDetails. The flags tell the host about regions, threading
 * and whether a source copy is needed.
 */
namespace Dranefen.PluginsInterface.Filtering
{
    public abstract class FilteringPluginBase : PreviewEnabledPluginBase
    {
        protected FilteringPluginBase(PluginConfiguration configuration) : base(configuration)
        {
        }

        public abstract bool SupportsRegionFiltering { get; }
        public abstract bool RequiresRegion { get; }
        public abstract bool MultiThreaded { get; }

        public abstract bool RequiresSourceCopy { get; }
        
        public abstract void PreProcess(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs);
        public abstract void Process(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partDetails);
        public abstract void PostProcess(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs);
    }
}
