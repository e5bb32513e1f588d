/*
 * Holds string constants in two groups, SECURITY_USER and SECURITY_HELP, each with related name
 * constants and a six-zero format string.
 */
namespace RalreVel.Security.Policy
{
    public class SecurityPrefixPolicy
    {
        public const string  SECURITY_USER           = "SECURITY_USER";
        public const string  SECURITY_USER_USER_NAME = "USER_NAME";
        /// <summary>
        /// As a .NET custom numeric format, "000000" pads to six digits, turning 42 into "000042".
        /// </summary>
        public const string  SECURITY_USER_FORMAT    = "000000";

        public const string  SECURITY_HELP                  = "SECURITY_HELP";
        public const string  SECURITY_HELP_FUNCTION_ID      = "HELP_FUNCTION_ID";
        public const string  SECURITY_HELP_STEP_ID          = "HELP_STEP_ID";
        public const string  SECURITY_HELP_FEATURE_GROUP_ID = "HELP_FEATURE_GROUP_ID";
        public const string  SECURITY_HELP_FEATURE_ID       = "HELP_FEATURE_ID";
        public const string  SECURITY_HELP_FUNCTION_FEATURE_ID       = "HELP_FUNCTION_FEATURE_ID";
        public const string  SECURITY_HELP_FORMAT           = "000000";

    }
}
