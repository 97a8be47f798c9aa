using System;
using Dranefen.General;

namespace Dranefen.PluginsInterface
{
	public abstract class PluginBase
	{
		PluginConfiguration		m_Config;

		public PluginBase(PluginConfiguration configuration)
		{
			// Stored as given; null is accepted and Configuration then returns null.
			m_Config = configuration;
		}

		public PluginConfiguration Configuration
		{
			get
			{
				return m_Config;
			}
		}
		
        /// <summary>
        /// Gets the title of the plug-in.
        /// </summary>
        public abstract string Title { get; }

        /// <summary>
        /// Gets the description of the plug-in.
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// Gets the author of the plug-in.
        /// </summary>
        public abstract string Author { get; }

        /// <summary>
        /// Gets the version of the plug-in.
        /// </summary>
        public abstract Version Version { get; }

        /// <summary>
        /// Gets the release date of the plug-in.
        /// </summary>
        public abstract DateTime ReleaseDate { get; }

        /// <summary>
        /// Gets the website where this plug-in is hosted.
        /// </summary>
        public abstract string WebSite { get; }

        /// <summary>
        /// Empty defaults so subclasses override only the lifecycle steps they use.
        /// </summary>
        public virtual void Initialize()
        {
        }

		public virtual void Dispose()
		{
		}
	}
}
