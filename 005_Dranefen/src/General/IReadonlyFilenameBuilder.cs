namespace Dranefen.General
{
    /// <summary>
    /// Read-only view of a file name split into its folder, name and extension.
    /// </summary>
    public interface IReadonlyFilenameBuilder
    {
        string FullName { get; }
        string Directory { get; }
        string Name { get; }
        string NameWithoutExtension { get; }
        string Extension { get; }
    }
}
