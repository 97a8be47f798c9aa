/*
 * Describes a built-in artwork plugin with no parameters, whose metadata comes from localized
 * strings. Generating the artwork adds two key-based steps, one for each of two localized filter
 * names, in a fixed order. Its settings dialog is an empty filter editor, and its default and
 * preview parameters are both null, matching that editor.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Artwork
{
	[Guid("189dc375-4a4c-44a1-9c2b-a3792579102e")]
	[Key("X-Ray")]
	public class XRayArtwork : CommonArtworkPlugin
	{
		DateTime releaseDate=new DateTime(2008,11,9);
		string webSite=@"http://www.plugins.example";
		
		/// <summary>
		/// The base configuration is named with the same localized string that Title returns.
		/// </summary>
		public XRayArtwork() : base(new ArtworkConfiguration(Localizer.Strings.XRay)) {}
		
		public override string Author {
			get { return Localizer.Strings.ProjectContributors; }
		}
		
		public override string Title {
			get { return Localizer.Strings.XRay; }
		}
		
		public override string Description {
			get { return Localizer.Strings.XRayDescription; }
		}
		
		/// <summary>
		/// The field is static, so every instance reports the same Version object.
		/// </summary>
		static readonly Version version=new Version(1,0,0,0);
		
		public override Version Version {
			get { return version; }
		}
		
		public override DateTime ReleaseDate {
			get { return releaseDate; }
		}
		
		public override string WebSite {
			get { return webSite; }
		}
		
		public override string Category {
			get { return Localizer.Strings.TypeBuiltin; }
		}
		
		public override string Type {
			get { return Localizer.Strings.Invert; }
		}
		
		/// <summary>
		/// The artwork and global parameters are not read, so the output does not depend on them.
		/// </summary>
		public override void GenerateArtworkSteps(ArtworkStepsContainer stepsContainer, PluginParameters artworkParameters, GlobalArtworkParams globalParams)
		{
			// Each step gets an empty key and null parameters, and the filter name is the only
			// thing that differs; AddStep is called first for this filter and then for the second.
			stepsContainer.AddStep(new KeyBasedArtworkStep(string.Empty,null,Localizer.Strings.XRayTempFilter));
			stepsContainer.AddStep(new KeyBasedArtworkStep(string.Empty, null, Localizer.Strings.XRayTempFilter2));
		}
		
		/// <summary>
		/// Null here matches the empty settings dialog, since there is nothing for the user to set.
		/// </summary>
		public override PluginParameters DefaultParameters {
			get { return null; }
		}
		
		public override PluginSettingsEditor CreateSettingsDialog()
		{
			return new EmptyFilterSettings();
		}
		
		public override PreviewImageTypes PreviewImageType {
			get { return PreviewImageTypes.Thumbnail; }
		}

		/// <summary>
		/// The preview uses a thumbnail image and, like the defaults, passes no parameters.
		/// </summary>
		public override PluginParameters PreviewParameters {
			get { return null; }
		}
	}
}
