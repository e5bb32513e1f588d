/*
 * Carries an integer DisplayMode and a SecurityMasterEntity reference, not a name string, as
 * public fields.
 */
using RalreVel.Core.Authorization;
using RalreVel.Security.Entity;

namespace RalreVel.Security.Linkup
{
    public class SecurityMasterOperationLinkup
    {
      public int DisplayMode;
      public SecurityMasterEntity SecurityMaster;
    }
}
