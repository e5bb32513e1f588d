/*
 * Search result for photo publications; unlike the other result types, its rows are in Publishs,
 * not Datas.
 */
using RalreVel.Master.Entity;
using RalreVel.Core.Service;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.Data
{
    [TypeScript]
    public class PublishPhotoResultData : SearchCriteriaResultData
    {
        public PublishPhotoEntity[] Publishs { get; set; }
    }
}
