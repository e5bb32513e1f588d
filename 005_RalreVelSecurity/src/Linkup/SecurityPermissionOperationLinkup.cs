/*
 * Carries an integer DisplayMode and a PermissionName string as public fields.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Linkup
{
    public class SecurityPermissionOperationLinkup
    {
      public int DisplayMode;
      public string PermissionName;
    }
}
