namespace Dranefen.PluginsInterface.Artwork
{
    /// <summary>
    /// What a layer block starts from: the image as it was before the artwork, the layer the last
    /// block left, or the image as the steps so far have made it.
    /// </summary>
    public enum InputSurface
    {
        OriginalImage,
        LastLayer,
        LastImage,

        Original = OriginalImage,
        SourceSurface = OriginalImage,
        HistoryImage = OriginalImage,
        SavedImage = LastLayer,
        CurrentSurface = LastImage,
        IndependentSurface = LastImage,
    }

    /// <summary>
    /// The type name is used as it stands, so renaming it would break every implementer.
    /// </summary>
    [System.Flags]
    public enum BelndingTargets
    {
        None,
        CurrentImage,
        PreviousLayer,

        Current = CurrentImage,
        Foreground = CurrentImage,
        CopiedLayer = CurrentImage,
        SavedImage = PreviousLayer,
        ForegroundAndSavedImages = CurrentImage | PreviousLayer
    }

    public abstract class ArtworkPluginBase : PreviewEnabledPluginBase
    {
        protected ArtworkPluginBase(PluginConfiguration configuration) : base(configuration)
        {
        }

        /// <summary>
        /// Steps are added to the container that is passed in, and this method returns nothing.
        /// </summary>
        public abstract void GenerateArtworkSteps(
            ArtworkStepsContainer stepsContainer,
            PluginParameters artworkParameters,
            GlobalArtworkParams globalParams);
    }
}
