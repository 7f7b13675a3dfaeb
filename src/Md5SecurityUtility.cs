using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PPTService
{
    public static class Md5SecurityUtility
    {
        /// <summary>
        /// The MD5 hash of the file's bytes as lowercase hex, so one content gives one key
        /// wherever the file lies.
        /// </summary>
        public static string GetMd5FromFile(string path)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(path))
            {
                var builder = new StringBuilder();
                foreach (var item in md5.ComputeHash(stream))
                {
                    builder.AppendFormat("{0:x2}", item);
                }
                return builder.ToString();
            }
        }
    }
}
