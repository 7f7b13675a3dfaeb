/*
 * Key names under which CommonPropertiesProvider stores the app version, the presentation software
 * type and that software's version.
 */
namespace PPTService.Collection
{
    internal static class CommonProperties
    {
        public const string AppVersion = "AppVersion";
        public const string OfficeVersion = "OfficeVersion";
        public const string OfficeOrWps = "OfficeOrWps";
    }
}
