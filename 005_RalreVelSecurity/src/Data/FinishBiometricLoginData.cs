/*
 * Bundles a username, assertion JSON and request-options JSON with a challenge id; only
 * ChallengeId starts as an empty string rather than null.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Data
{
    [TypeScript]
    public class FinishBiometricLoginData
    {
        public string Username { get; set; } = null;

        public string AssertionJson { get; set; } = null;

        public string RequestOptionsJson { get; set; } = null;

        public string ChallengeId { get; set; } = string.Empty;
    }
}
