/*
 * Returns one credential id string, which starts as an empty string.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Data
{
    [TypeScript]
    public class BiometricRegistrationResultDto
    {
        public string CredentialIdBase64Url { get; set; } = string.Empty;
    }
}
