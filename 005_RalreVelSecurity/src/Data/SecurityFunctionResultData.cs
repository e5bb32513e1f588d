/*
 * Search result carrying function display rows and function-map entities, both null until set;
 * BOOTUP is a string constant exposed by the class.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using RalreVel.Security.Entity;

namespace RalreVel.Security.Data
{
    [TypeScript]
    public class SecurityFunctionResultData : SearchCriteriaResultData
    {
        public const string BOOTUP = "BOOTUP";
        public SecurityFunctionDisplayData[] SecurityFunctionDisplayDatas { get; set; } = null;

        public SecurityFunctionMapEntity[] SecurityFunctionMaps { get; set; } = null;
    }

}
