namespace Dranefen.PluginsInterface.Artwork
{
    public enum InputSurface
    {
        OriginalImage,
        LastLayer,
        LastImage,
    }

    /// <summary>
    /// The type name is used as it stands, so renaming it would break every implementer.
    /// </summary>
    public enum BelndingTargets
    {
        None,
        CurrentImage,
        PreviousLayer
    }

    public abstract class ArtworkPluginBase : PreviewEnabledPluginBase
    {
        /// <summary>
        /// Steps are added to the container that is passed in, and this method returns nothing.
        /// </summary>
        public abstract void GenerateArtworkSteps(
            ArtworkStepsContainer stepsContainer,
            PluginParameters artworkParameters,
            GlobalArtworkParams globalParams);
    }
}
