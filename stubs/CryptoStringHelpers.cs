// Stand-in for the protection runtime's string helper that the first commit was built with,
// which is not available. The runtime looks hidden strings up by number; this stand-in holds no
// strings and returns the number's decimal digits instead. ComputeHash does the real work: MD5.
using System.Globalization;
using System.Security.Cryptography;

namespace CodeHelpers
{
    internal static class CryptoStringHelpers
    {
        public static string GetString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }

        public static string DecryptString(int id) { return GetString(id); }

        public static string DecodeString(int id) { return GetString(id); }

        public static string fRZg6XjA0g(int id) { return GetString(id); }

        public static byte[] ComputeHash(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
                return md5.ComputeHash(data);
        }
    }
}
