/*
 * Search result for video publications, adding the matching entities in Datas to
 * SearchCriteriaResultData.
 */
using RalreVel.Master.Entity;
using RalreVel.Core.Service;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.Data
{
    [TypeScript]
    public class PublishVideoResultData : SearchCriteriaResultData
    {
        public PublishVideoEntity[] Datas { get; set; }
    }
}
