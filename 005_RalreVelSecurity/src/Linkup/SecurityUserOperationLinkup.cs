/*
 * Carries an integer DisplayMode and a UserName string as public fields.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Linkup
{
    public class SecurityUserOperationLinkup
    {
      public int DisplayMode;
      public string UserName;
    }
}
