/*
 * Lists permission names as constants whose values equal their field names, marked with the
 * TypeScript attribute from RalreVel.Core.Authorization.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Policy
{
    [TypeScript]
    public class SecurityPermissionPolicy
    {
        /// <summary>
        /// Being const, these values are copied into calling assemblies at compile time, so
        /// changing one requires recompiling those callers.
        /// </summary>
        public const string SecurityUser               = "SecurityUser";
        public const string SecurityMaster             = "SecurityMaster";
        public const string SecurityGeneratorNumber    = "SecurityGeneratorNumber";

        public const string SecurityPermission         = "SecurityPermission";
        public const string SecurityFunction           = "SecurityFunction";
        public const string SecurityGroup              = "SecurityGroup";
        public const string SecurityActor              = "SecurityActor";
        public const string Locale                     = "Locale";
        public const string SecurityUserPreference     = "SecurityUserPreference";
        public const string SecurityLock               = "SecurityLock";
        public const string SecurityHelpFunction       = "SecurityHelpFunction";
        public const string CanSeeAllUser              = "CanSeeAllUser";
    }
}
