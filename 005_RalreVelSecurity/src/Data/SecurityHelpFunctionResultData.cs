/*
 * Search result carrying help-function rows in Datas and help-feature rows in Features, both null
 * until assigned.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using RalreVel.Security.Entity;

namespace RalreVel.Security.Data
{
    [TypeScript]
    public class SecurityHelpFunctionResultData : SearchCriteriaResultData
    {
        public SecurityHelpFunctionEntity[] Datas { get; set; } = null;

        public SecurityHelpFeatureEntity[] Features { get; set; } = null;
    }
}
