/*
 * Supplies the properties that accompany reported events: an id, the app version, and the detected
 * presentation software with its version. The constructor works out the id once, as the MD5 hex of
 * the first IP-enabled adapter's MAC address joined to the app name. FilterCommonProperties reads
 * the software fields from PptVersionManager again, so events carry whatever it last detected.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using Cvte.Net.WebServices.EventReport;

namespace PPTService.Collection
{
    internal class CommonPropertiesProvider : IEventCommonPropertiesProvider
    {
        private readonly IDictionary<string, object> _commonProperties;

        public CommonPropertiesProvider(string appName, string appVersion)
        {
            // If no adapter is IP-enabled, MacAddress is null and concatenation treats it as
            // empty, so the id is the MD5 of the app name alone.
            var tid = GetMd5Str(MacAddress + appName);

            _commonProperties = new Dictionary<string, object>(StringComparer.Ordinal)
            {
                ["$tid"] = tid,
                [CommonProperties.AppVersion] = appVersion,
                [CommonProperties.OfficeOrWps] = PptVersionManager.SoftwareType,
                [CommonProperties.OfficeVersion] = PptVersionManager.Version
            };
        }

        /// <summary>
        /// Returns the same dictionary on every call, so a caller's changes to it carry into later
        /// calls.
        /// </summary>
        public IDictionary<string, object> BuildCommonProperties()
        {
            return _commonProperties;
        }

        public IDictionary<string, object> FilterCommonProperties(IDictionary<string, object> commonProperties)
        {
            // Overwrites the captured values because UpdatePptApplicationInfo can change them
            // after the constructor ran.
            commonProperties[CommonProperties.OfficeOrWps] = PptVersionManager.SoftwareType;
            commonProperties[CommonProperties.OfficeVersion] = PptVersionManager.Version;
            return commonProperties;
        }

        public static string MacAddress
        {
            get
            {
                // Queries WMI and returns the upper-cased MAC of the first adapter whose IPEnabled
                // is true, or null when none is.
                using (var adapterClass = new ManagementClass("Win32_NetworkAdapterConfiguration"))
                using (var adapters = adapterClass.GetInstances())
                {
                    foreach (var adapter in adapters)
                    {
                        if ((bool) adapter["IPEnabled"])
                        {
                            using (adapter)
                            {
                                return adapter["MacAddress"].ToString().ToUpper();
                            }
                        }

                        adapter.Dispose();
                    }
                }

                return null;
            }
        }

        public static string GetMd5Str(string str)
        {
            // ASCII encoding turns any non-ASCII character into '?', so names that differ only in
            // such characters hash alike.
            byte[] bytes = new ASCIIEncoding().GetBytes(str);

            MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
            byte[] hash = md5Provider.ComputeHash(bytes);
            StringBuilder builder = new StringBuilder();
            foreach (byte item in hash)
            {
                // Each of the 16 hash bytes becomes two lowercase hex digits, e.g. 0x0A gives
                // "0a", for a 32-character string.
                builder.AppendFormat("{0:x2}", item);
            }

            return builder.ToString();
        }
    }
}
