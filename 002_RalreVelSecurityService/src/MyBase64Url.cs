/*
 * Converts between byte arrays and the URL-safe Base64 alphabet, in which '+' and '/' become '-'
 * and '_' and trailing '=' padding is dropped.
 */
using System;

namespace RalreVel.Security.Service
{
    public static class MyBase64Url
    {
        /// <summary>
        /// 將 Base64Url 字串解碼為 byte[]
        /// </summary>
        public static byte[] Decode(string input)
        {
            // Null or empty input gives null, not an empty array, so Encode of an empty array,
            // which yields "", does not round-trip.
            if (string.IsNullOrEmpty(input)) return null;
            input = input.Replace('-', '+').Replace('_', '/');
            // Padding is restored from the length. For example, "AQ" (length 2) becomes "AQ==" and
            // a length-7 string gets one '='. A remainder of 1 is left unpadded, and
            // FromBase64String rejects it.
            switch (input.Length % 4)
            {
                case 2: input += "=="; break;
                case 3: input += "="; break;
            }
            return Convert.FromBase64String(input);
        }

        /// <summary>
        /// 將 byte[] 編碼為 Base64Url 字串
        /// </summary>
        public static string Encode(byte[] data)
        {
            if (data == null) return null;
            return Convert.ToBase64String(data)
                .Replace('+', '-')
                .Replace('/', '_')
                .TrimEnd('=');
        }
    }
}
