/*
 * Search result for family persons, adding the matching person entities in Datas to
 * SearchCriteriaResultData.
 */
using RalreVel.Master.Entity;

using RalreVel.Core.Authorization;
using RalreVel.Core.Service;

namespace RalreVel.Master.Data
{
    [TypeScript]
    public class FamilyPersonResultData : SearchCriteriaResultData
    {
        public FamilyPersonEntity[] Datas { get; set; }
    }
}
