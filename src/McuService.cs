/*
 * Exposes three static wrappers that pass straight through to Mcu and return its Boolean results
 * unchanged.
 */
using System;
using Sytazo.Mcu;

namespace PPTService
{
    public static class McuService
    {
        public static Boolean FindMcu()
        {
            return Mcu.FindMcu();
        }

        //安卓板擦笔
        public static Boolean ForbiddenAndroidPen()
        {
            return Mcu.ForbiddenAndroidPen();
        }
        public static Boolean OpenAndroidPen()
        {
            return Mcu.OpenAndroidPen();
        }
    }
}
