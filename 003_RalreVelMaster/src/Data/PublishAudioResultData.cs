/*
 * Search result for audio publications, adding the matching entities in Datas to
 * SearchCriteriaResultData.
 */
using RalreVel.Master.Entity;
using RalreVel.Core.Service;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.Data
{
    [TypeScript]
    public class PublishAudioResultData : SearchCriteriaResultData
    {
        public PublishAudioEntity[] Datas { get; set; }
    }
}
