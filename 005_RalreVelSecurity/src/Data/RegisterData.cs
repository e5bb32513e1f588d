/*
 * Carries registration input as strings: user name, mobile, password and its confirmation, an
 * RsaUserPassword value, and an Agree flag held as a string.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Data
{
    [TypeScript]
    public class RegisterData
    {
        public string UserName { get; set; }

        public string UserMobile { get; set; }
        public string UserPassword { get; set; }
        public string ConfirmUserPassword { get; set; }
        public string RsaUserPassword { get; set; }
        public string Agree { get; set; }
    }
}
