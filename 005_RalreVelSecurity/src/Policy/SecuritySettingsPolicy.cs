/*
 * Names three configuration keys under the SecuritySettings section: RsaPublicKey, RsaPrivateKey
 * and DescKey.
 */
namespace RalreVel.Security.Policy
{
    public class SecuritySettingsPolicy
    {
        public const string  SecuritySettings_RsaPublicKey  = "SecuritySettings:RsaPublicKey";
        public const string  SecuritySettings_RsaPrivateKey = "SecuritySettings:RsaPrivateKey";
        public const string  SecuritySettings_DescKey       = "SecuritySettings:DescKey";
    }
}
