// Stand-in for the touch panel's microcontroller (Sytazo.Mcu), a device that is not attached
// here: no panel is found, and the pen calls have no device to reach.
namespace Sytazo.Mcu
{
    public static class Mcu
    {
        public static bool FindMcu() => false;

        public static bool ForbiddenAndroidPen() => false;

        public static bool OpenAndroidPen() => false;
    }
}
