/*
 * Declares video publication operations keyed by string: searching, printing, getting a default
 * publication, and adding a detail row from a file id and a publish name.
 */
using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;

namespace RalreVel.Master.Service
{
    public interface IPublishVideoService : IServiceBase<PublishVideoData, string, PublishVideoSearchCriteria>
    {
        PublishVideoResultData FindBySearchCriteria(PublishVideoSearchCriteria criteria);
        object PrintBySearchCriteria(PublishVideoSearchCriteria criteria);

        PublishVideoData FindPublishVideoDefault();
        void InsertPublishVideoDetail(PublishData publishData);
    }
}
