/*
 * Blocking wrappers over the server's PublishVideo routes, each sending through the injected
 * IServiceRequest and waiting for the deserialized reply. The key lookup and delete carry an
 * escaped key in the query. Search, print, insert, update and the detail insert send a JSON body.
 * Only the injected service is kept as state.
 */
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Master.Data;
using RalreVel.Master.SearchCriteria;

namespace RalreVel.Request.Master
{
    public class PublishVideoRequest : IRequest
    {
        private readonly IServiceRequest serviceRequest;

        public PublishVideoRequest(IServiceRequest serviceRequest)
        {
            this.serviceRequest = serviceRequest;
        }

        public PublishVideoData FindByKey(string key)
        {
            // Task.Run lets the async post run on the thread pool, so the blocking GetResult does
            // not wait on a context the post needs; exceptions come out unwrapped.
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishVideoData>(
                    "/PublishVideo/FindByKey?key=" + Uri.EscapeDataString(key))).GetAwaiter().GetResult();
        }

        public PublishVideoResultData FindBySearchCriteria(PublishVideoSearchCriteria criteria)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishVideoSearchCriteria, PublishVideoResultData>(
                    "/PublishVideo/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }

        public PublishVideoData FindPublishVideoDefault()
        {
            // No argument is sent, so the server alone picks which record is returned as the
            // default.
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishVideoData>(
                    "/PublishVideo/FindPublishVideoDefault")).GetAwaiter().GetResult();
        }

        public object PrintBySearchCriteria(PublishVideoSearchCriteria criteria)
        {
            // Print returns plain object, so callers must know what shape the server sends back.
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishVideoSearchCriteria, object>(
                    "/PublishVideo/PrintBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }

        public PublishVideoData Insert(PublishVideoData data)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishVideoData, PublishVideoData>(
                    "/PublishVideo/Insert", data)).GetAwaiter().GetResult();
        }

        public PublishVideoData Update(PublishVideoData data)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishVideoData, PublishVideoData>(
                    "/PublishVideo/Update", data)).GetAwaiter().GetResult();
        }

        public void Delete(string key)
        {
            Task.Run(() =>
                serviceRequest.PostAsync(
                    "/PublishVideo/Delete?key=" + Uri.EscapeDataString(key))).GetAwaiter().GetResult();
        }

        public void InsertPublishVideoDetail(PublishData publishData)
        {
            // The reply is read as object and thrown away; the method returns only after the post
            // completes.
            Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishData, object>(
                    "/PublishVideo/InsertPublishVideoDetail", publishData)).GetAwaiter().GetResult();
        }
    }
}
