/*
 * Search result for family trees, adding the matching tree view rows in Datas to
 * SearchCriteriaResultData.
 */
using RalreVel.Master.Entity;

using RalreVel.Core.Authorization;
using RalreVel.Core.Service;

namespace RalreVel.Master.Data
{
    [TypeScript]
    public class FamilyTreeResultData : SearchCriteriaResultData
    {
        public FamilyTreeViewEntity[] Datas { get; set; }
    }
}
