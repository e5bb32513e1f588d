/*
 * Describes a user profile: a JwtInfo token, user type, user names and mobile, plus a
 * SecurityUserPermissionInfo; every property starts null.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Data
{
    [TypeScript]
    public class LoginProfile
    {
        public JwtInfo Token { get; set; } = null;

        public string UserType { get; set; } = null;

        public string Username { get; set; } = null;

        public string UserLocalName { get; set; } = null;

        public string UserEngName { get; set; } = null;

        public string UserMobile { get; set; } = null;

        public SecurityUserPermissionInfo PermissionInfo { get; set; } = null;
    }
}
