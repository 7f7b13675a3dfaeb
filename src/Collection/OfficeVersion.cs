namespace PPTService.Collection
{
    /// <summary>
    /// Office release names whose ToString text PptVersionManager stores as the version, with
    /// Unknown when none is found.
    /// </summary>
    internal enum OfficeVersion
    {
        Unknown,
        Office2007,
        Office2010,
        Office2013,
        Office2016,
        Office2019,
    }
}
