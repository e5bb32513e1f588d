/*
 * Search result that adds SecurityUserEntity rows, in Datas, to the search-criteria result.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using RalreVel.Security.Entity;

namespace RalreVel.Security.Data
{
    [TypeScript]
    public class SecurityUserResultData : SearchCriteriaResultData
    {

        public SecurityUserEntity[] Datas { get; set; }
    }
}
