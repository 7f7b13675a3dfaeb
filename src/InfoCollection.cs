/*
 * Every member forwards straight to Myou.MyouService with its arguments unchanged, so this static
 * class keeps no state of its own. IsEnabled and BufferSize read and write that service's values
 * directly. Init adds two fixed arguments of its own.
 */
using System.Collections.Generic;

namespace PPTService
{
    public static class InfoCollection
    {
        /// <summary>
        /// There is no backing field, so a change made through MyouService directly shows up here
        /// at once.
        /// </summary>
        public static bool IsEnabled
        {
            get { return Myou.MyouService.IsEnabled; }
            set { Myou.MyouService.IsEnabled = value; }
        }

        /// <summary>
        /// No range check happens here, so whatever limits apply are left to MyouService.
        /// </summary>
        public static int BufferSize
        {
            get { return Myou.MyouService.BufferSize; }
            set { Myou.MyouService.BufferSize = value; }
        }

        /// <summary>
        ///  初始化大屏统计信息
        /// </summary>
        /// <param name="appName">产品名</param>
        /// <param name="version">版本</param>
        /// <param name="appKey">统计的唯一密钥</param>
        public static void Init(string appName, string version, string appKey)
        {
            // The last two arguments are fixed to an empty string and true, so callers of this
            // wrapper cannot choose them.
            Myou.MyouService.Init(appName, version, appKey, "", true);
        }

        /// <summary>
        /// 上报信息
        /// </summary>
        public static void PostNow()
        {
            Myou.MyouService.PostNow();
        }

        /// <summary>
        /// 投递本地缓存数据
        /// </summary>
        public static void PostCacheDataAsync()
        {
            Myou.MyouService.PostCacheDataAsync();
        }

        public static void PostEventAsync(string eventID)
        {
            Myou.MyouService.PostEventAsync(eventID);
        }

        /// <summary>
        /// A literal null as the second argument matches both this overload and the IDictionary
        /// one, so it needs a cast to compile.
        /// </summary>
        public static void PostEventAsync(string eventId, string eventValue)
        {
            Myou.MyouService.PostEventAsync(eventId, eventValue);
        }

        /// <summary>
        /// 添加自定义信息，会立马投递至远端
        /// 如果联网失败，则存储至本地
        /// 注意eventParams会被放置到fields属性里面
        /// </summary>
        public static void PostEventAsync(string eventId, IDictionary<string, string> eventParams)
        {
            Myou.MyouService.PostEventAsync(eventId, eventParams);
        }

        /// <summary>
        /// 投放错误信息
        /// </summary>
        public static void PostErrorMessage(string error)
        {
            Myou.MyouService.PostErrorMessage(error);
        }

        /// <summary>
        /// 手动保存本地事件缓存
        /// </summary>
        public static void SaveBufferToCacheFile(string eventID)
        {
            Myou.MyouService.SaveBufferToCacheFile(eventID);
        }
    }
}
