/*
 * Defines one-letter user type codes and static checks on them; IsAuditor groups the I, S and K
 * codes, leaving N and any other value outside it. The constructor sets the policy's Name to the
 * class name after passing its arguments to LocalePolicy.
 */
using RalreVel.Core.Policy;
using RalreVel.Core.DependencyInjection.Policy;
using RalreVel.Core.DependencyInjection.Request;

namespace RalreVel.Security.Policy
{
    public class SecurityUserTypePolicy : LocalePolicy, IPolicy
    {
        public const string NORMAL_USERS  = "N";
        public const string ICTI_USERS    = "I";
        public const string SEDEX_USERS   = "S";
        public const string KOHLS_USERS   = "K";

        private readonly IContext context;
        private readonly ILocaleMessageManager localeMessageManager;

        public SecurityUserTypePolicy(IContext context, ILocaleMessageManager localeMessageManager) : base(context, localeMessageManager) 
        {
            this.context              = context;
            this.localeMessageManager = localeMessageManager;
            this.Name                 = typeof(SecurityUserTypePolicy).Name;
        }

        /// <summary>
        /// String == compares ordinally and case-sensitively, so "n" is not a normal user and null
        /// matches no code.
        /// </summary>
        public static bool IsNormalUser(string code)
        {
          return code == NORMAL_USERS ? true : false;
        }

        public static bool IsIctiUser(string code)
        {
          return code == ICTI_USERS ? true : false;
        }

        public static bool IsSedexUser(string code)
        {
          return code == SEDEX_USERS ? true : false;
        }

        public static bool IsKohlsUser(string code)
        {
          return code == KOHLS_USERS ? true : false;
        }

        /// <summary>
        /// IsAuditor("S") is true, while IsAuditor("N"), IsAuditor(null) and IsAuditor("X") are
        /// false.
        /// </summary>
        public static bool IsAuditor(string code)
        {
          if (IsIctiUser(code) || IsSedexUser(code) || IsKohlsUser(code))
            return true;
          else
            return false;
        }
    }
}
