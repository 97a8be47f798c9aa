namespace Dranefen.Global
{
    public partial class JPEGQualityParamsPanel
    {
        private sealed partial class QualityProfileEntry
        {
            /// <summary>A profile without a hint (the Custom entry).</summary>
            public QualityProfileEntry(long quality, string name)
                : this(quality, name, null)
            {
            }

            public QualityProfileEntry(long quality, string name, string hint)
            {
                this.Quality = quality;
                this.Name = name;
                this.Hint = hint;
            }
        }
    }
}
