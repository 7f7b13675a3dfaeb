/*
 * Holds the application key that FridayReporter passes to each EventReporter it creates.
 */
namespace PPTService.Collection
{
    public class CollectionConfig
    {
        public static string FridayKey => "YOUR_FRIDAY_APP_KEY";
    }
}
