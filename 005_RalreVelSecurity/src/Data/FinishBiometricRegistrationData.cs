/*
 * Pairs an attestation JSON string with its creation-options JSON; both start null.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Data
{
    [TypeScript]
    public class FinishBiometricRegistrationData
    {
        public string AttestationJson { get; set; } = null;

        public string CreationOptionsJson { get; set; } = null;
    }
}
