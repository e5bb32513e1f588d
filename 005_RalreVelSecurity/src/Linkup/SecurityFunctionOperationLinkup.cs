/*
 * Carries an integer DisplayMode and a FunctionName string as public fields.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Security.Linkup
{
    public class SecurityFunctionOperationLinkup
    {
      public int DisplayMode;
      public string FunctionName;
    }
}
