/*
 * Holds the string SecurityUserBaseActor and the login error count 5 as constants, with the class
 * marked by the TypeScript attribute.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Policy
{
    [TypeScript]
    public class SecurityUserPolicy
    {
        public const string SECURITY_USER_BASE_ACTOR   = "SecurityUserBaseActor";
        public const int    ERROR_LOGIN_COUNT          = 5;
    }
}
