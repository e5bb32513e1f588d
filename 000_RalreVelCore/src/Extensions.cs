using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using RalreVel.Core.Service;

namespace RalreVel
{
    public static class Extensions
    {
        /// <summary>
        /// A property name as its column name: "ActorName" and "actorName" give "actor_name".
        /// </summary>
        public static string StringToDbField(this string value)
        {
            if (string.IsNullOrEmpty(value)) return value;
            return Regex.Replace(value, "(?<=[a-z0-9])([A-Z])", "_$1").ToLowerInvariant();
        }

        /// <summary>
        /// True for the flag "Y" only.
        /// </summary>
        public static bool IsYes(this string value)
        {
            return value == "Y";
        }

        /// <summary>
        /// The lower-case hex MD5 of the text's UTF-8 bytes; passwords are stored this way.
        /// </summary>
        public static string GetMd5(this string value)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(value)));
        }

        public static string ToDelimiteredList(this string[] values, char separator)
        {
            return string.Join(separator, values);
        }

        /// <summary>
        /// Copies this object's properties into the target, as ObjectCopyHelper.Copy does.
        /// </summary>
        public static void Copy(this object source, object target)
        {
            ObjectCopyHelper.Copy(source, target);
        }
    }
}
