using System;

namespace PPTService
{
    public static class GarbageCollection
    {
        /// <summary>
        /// Frees released thumbnails and bitmaps at once rather than at the next automatic
        /// collection.
        /// </summary>
        public static void Collect()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
