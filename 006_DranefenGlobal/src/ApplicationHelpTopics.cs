namespace Dranefen.Global
{
    /// <summary>
    /// The help topics MainApplication.ShowHelp takes; GetHelpTopicsSectionString maps most of them
    /// to a section of the help file, the rest fall back to the full services section.
    /// </summary>
    public enum ApplicationHelpTopics
    {
        Introduction,
        View,
        Edit,
        Create,
        Share,
        EditFiltersArtwork,
        EditMeta,
        EditHistory,
        EditCanvasCrop,
        EditCanvasResize,
        EditCanvasRotate,
        ShareConnectToAccount,
        ShareExploreCategories,
        ShareSearchDatabase,
        ShareShowDetails,
        CreateStartProject,
        CreateManagePages,
        CreateManageLayers,
        CreatePreviewPanel,
        ViewLocal,
        ViewAlbums,
        ViewSearch,
        ViewShowroom,
        ViewSlideshow,
        ViewImageViewer,
        ApplicationPreferences,
        Rotate,
        Toolbox,
        PhotoFiltering,
        EditorCommands,
        PhotoEditor_ImageResize
    }
}
