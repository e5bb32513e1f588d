/*
 * Carries an integer DisplayMode and an ActorName string as public fields.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Linkup
{
    public class SecurityActorOperationLinkup
    {
      public int DisplayMode;
      public string ActorName;
    }
}
