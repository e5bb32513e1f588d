/*
 * Search result that adds the matching SecurityActorEntity rows, in Datas, to the search-criteria
 * result.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using RalreVel.Security.Entity;

namespace RalreVel.Security.Data
{
    [TypeScript]
    public class SecurityActorResultData : SearchCriteriaResultData
    {
        public SecurityActorEntity[] Datas { get; set; }
    }
}
