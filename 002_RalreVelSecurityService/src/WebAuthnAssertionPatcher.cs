/*
 * Rewrites Base64Url text found in a WebAuthn assertion response into decoded byte arrays before
 * the response is used further. The public method names the credential fields on the outer
 * response and on its inner Response. The private helper reaches each field by reflection and
 * decodes it through MyBase64Url. A property is left untouched when it is absent, read-only, null,
 * empty, already binary, or fails to decode.
 */
using System;

namespace RalreVel.Security.Service
{
    /// <summary>
    /// WebAuthn Assertion 回應補丁器
    /// 將所有非 Byte[] 且為 object/Base64Url 格式的屬性轉換成 Byte[]
    /// </summary>
    public static class WebAuthnAssertionPatcher
    {
        /// <summary>
        /// 補丁 Assertion 回應，將所有不該為 object 的資料轉為 Byte[]
        /// </summary>
        public static void PatchResponseToByteArrays(Fido2NetLib.AuthenticatorAssertionRawResponse raw)
        {
            // A null response, or a null inner Response, is left as it is without error.
            if (raw == null) return;
            PatchStringPropertyToByteArray(raw, "Id");
            PatchStringPropertyToByteArray(raw, "RawId");
            if (raw.Response != null)
            {
                PatchStringPropertyToByteArray(raw.Response, "Id");
                PatchStringPropertyToByteArray(raw.Response, "AuthenticatorData");
                PatchStringPropertyToByteArray(raw.Response, "Signature");
                PatchStringPropertyToByteArray(raw.Response, "ClientDataJson");
                PatchStringPropertyToByteArray(raw.Response, "UserHandle");
            }
        }

        /// <summary>
        /// 如果屬性為 Base64Url string，將其轉為 Byte[]
        /// </summary>
        private static void PatchStringPropertyToByteArray(object target, string propertyName)
        {
            if (target == null) return;
            var prop = target.GetType().GetProperty(propertyName);
            // Properties are found by exact public name, so a name the type lacks is skipped
            // silently, as is one without a setter.
            if (prop == null) return;
            if (!prop.CanWrite) return;
            var val = prop.GetValue(target);
            // 只補丁 Base64Url 字串和 object 型別
            if (prop.PropertyType == typeof(byte[]))
            {
                // 已經是 byte[]，略過
                if (val is byte[]) return;
                // 若是 string，轉換
                if (val is string s && !string.IsNullOrEmpty(s))
                {
                    try
                    {
                        prop.SetValue(target, MyBase64Url.Decode(s));
                    }
                    catch { }
                }
            }
            else if (prop.PropertyType == typeof(object))
            {
                // 若值為 string，則補丁為 byte[]
                if (val is string s && !string.IsNullOrEmpty(s))
                {
                    // Decoding errors are swallowed, so a value with characters outside the
                    // Base64Url alphabet, or an impossible length, stays a string.
                    try
                    {
                        prop.SetValue(target, MyBase64Url.Decode(s));
                    }
                    catch { }
                }
            }
        }
    }
}
