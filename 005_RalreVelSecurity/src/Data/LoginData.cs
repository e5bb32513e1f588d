/*
 * Carries login input as strings: user name, an agent user name, mobile, password, an
 * RsaUserPassword value, a Guid string and a culture.
 */
using RalreVel.Core.Authorization;
using System;

namespace RalreVel.Security.Data
{
    [TypeScript]
    public class LoginData
    {
        public string UserName { get; set; }

        public string AgentUserName { get; set; }

        public string UserMobile { get; set; }
        public string UserPassword { get; set; }
        public string RsaUserPassword { get; set; }

        public string Guid { get; set; }

        public string Culture { get; set; }
    }
}
