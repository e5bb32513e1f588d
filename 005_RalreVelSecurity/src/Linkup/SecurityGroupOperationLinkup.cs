/*
 * Carries an integer DisplayMode and a GroupName string as public fields.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Linkup
{
    public class SecurityGroupOperationLinkup
    {
      public int DisplayMode;
      public string GroupName;
    }
}
