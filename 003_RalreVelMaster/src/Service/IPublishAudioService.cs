/*
 * Declares audio publication operations keyed by string: searching, printing, getting a default
 * publication, and adding a detail row from a file id and a publish name.
 */
using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;

namespace RalreVel.Master.Service
{
    public interface IPublishAudioService : IServiceBase<PublishAudioData, string, PublishAudioSearchCriteria>
    {
        PublishAudioResultData FindBySearchCriteria(PublishAudioSearchCriteria criteria);
        object PrintBySearchCriteria(PublishAudioSearchCriteria criteria);

        PublishAudioData FindPublishAudioDefault();
        void InsertPublishAudioDetail(PublishData publishData);
    }
}
