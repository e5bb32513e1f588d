/*
 * Blocking wrappers over the server's PublishPhoto routes through the injected IServiceRequest.
 * Beyond key lookup, search, print, insert, update and delete, it reads detail entity arrays,
 * either all of them or filtered by a publish name carried in the query. It also posts PublishData
 * to two detail-insert routes, one of them by family group. No state is kept besides the injected
 * service.
 */
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;

namespace RalreVel.Request.Master
{
    public class PublishPhotoRequest : IRequest
    {
        private readonly IServiceRequest serviceRequest;

        public PublishPhotoRequest(IServiceRequest serviceRequest)
        {
            this.serviceRequest = serviceRequest;
        }

        public PublishPhotoData FindByKey(string key)
        {
            // Task.Run keeps the async post off the caller's context while GetResult blocks on it;
            // the key is escaped, and a null key throws before sending.
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishPhotoData>(
                    "/PublishPhoto/FindByKey?key=" + Uri.EscapeDataString(key))).GetAwaiter().GetResult();
        }

        public PublishPhotoResultData FindBySearchCriteria(PublishPhotoSearchCriteria criteria)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishPhotoSearchCriteria, PublishPhotoResultData>(
                    "/PublishPhoto/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }

        public object PrintBySearchCriteria(PublishPhotoSearchCriteria criteria)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishPhotoSearchCriteria, object>(
                    "/PublishPhoto/PrintBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }

        public PublishPhotoData Insert(PublishPhotoData data)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishPhotoData, PublishPhotoData>(
                    "/PublishPhoto/Insert", data)).GetAwaiter().GetResult();
        }

        public PublishPhotoData Update(PublishPhotoData data)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishPhotoData, PublishPhotoData>(
                    "/PublishPhoto/Update", data)).GetAwaiter().GetResult();
        }

        public void Delete(string key)
        {
            // Only the escaped key is sent, in the query, with no body and no reply read.
            Task.Run(() =>
                serviceRequest.PostAsync(
                    "/PublishPhoto/Delete?key=" + Uri.EscapeDataString(key))).GetAwaiter().GetResult();
        }

        public PublishPhotoDetailEntity[] FindPublishPhotoDetailByPublishName(string publishName)
        {
            // The name is escaped like the keys, e.g. "My Album" goes out as
            // publishName=My%20Album; a null name throws in Uri.EscapeDataString.
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishPhotoDetailEntity[]>(
                    "/PublishPhoto/FindPublishPhotoDetailByPublishName?publishName=" + Uri.EscapeDataString(publishName))).GetAwaiter().GetResult();
        }

        public PublishPhotoDetailEntity[] FindPublishPhotoDetail()
        {
            // Same result type as the filtered lookup above, but with no parameter at all.
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishPhotoDetailEntity[]>(
                    "/PublishPhoto/FindPublishPhotoDetail")).GetAwaiter().GetResult();
        }

        public void InsertPublishPhotoDetail(PublishData publishData)
        {
            Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishData, object>(
                    "/PublishPhoto/InsertPublishPhotoDetail", publishData)).GetAwaiter().GetResult();
        }

        public void InsertPublishPhotoDetailByFamilyGroup(PublishData publishData)
        {
            // Same body type and same discarded reply as InsertPublishPhotoDetail; only the route
            // differs, so the server decides how the two inserts behave.
            Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishData, object>(
                    "/PublishPhoto/InsertPublishPhotoDetailByFamilyGroup", publishData)).GetAwaiter().GetResult();
        }
    }
}
