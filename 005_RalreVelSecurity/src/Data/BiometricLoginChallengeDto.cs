/*
 * Holds a request-options JSON string, null by default, and a challenge id, empty by default.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Data
{
    [TypeScript]
    public class BiometricLoginChallengeDto
    {
        public string RequestOptionsJson { get; set; } = null;

        public string ChallengeId { get; set; } = string.Empty;
    }
}
