namespace PPTService
{
    /// <summary>
    /// How fast PptAnalyzer exports thumbnails in the background.
    /// </summary>
    public enum AnalyzeRate
    {
        Highest,
        Middle,
        Lowest
    }
}
