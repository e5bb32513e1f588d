/*
 * Declares photo publication operations keyed by string: searching and printing, adding detail
 * rows from a file id and a publish name either directly or by family group, and reading detail
 * rows, either all of them or by publish name.
 */
using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;

namespace RalreVel.Master.Service
{
    public interface IPublishPhotoService : IServiceBase<PublishPhotoData, string, PublishPhotoSearchCriteria>
    {
        PublishPhotoResultData FindBySearchCriteria(PublishPhotoSearchCriteria criteria);
        object PrintBySearchCriteria(PublishPhotoSearchCriteria criteria);

         void InsertPublishPhotoDetail(PublishData publishData);
         void InsertPublishPhotoDetailByFamilyGroup(PublishData publishData);
        PublishPhotoDetailEntity[] FindPublishPhotoDetail();
        PublishPhotoDetailEntity[] FindPublishPhotoDetailByPublishName(string publishName);
    }
}
