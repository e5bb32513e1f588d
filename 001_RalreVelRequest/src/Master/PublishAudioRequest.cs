/*
 * Blocking wrappers over the server's PublishAudio routes, each sending through the injected
 * IServiceRequest and waiting for the deserialized reply. The key lookup and delete carry an
 * escaped key in the query. Search, print, insert, update and the detail insert send a JSON body.
 * The class holds only the injected service.
 */
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Master.Data;
using RalreVel.Master.SearchCriteria;

namespace RalreVel.Request.Master
{
    public class PublishAudioRequest : IRequest
    {
        private readonly IServiceRequest serviceRequest;

        public PublishAudioRequest(IServiceRequest serviceRequest)
        {
            this.serviceRequest = serviceRequest;
        }

        public PublishAudioData FindByKey(string key)
        {
            // Task.Run lets the async post run on the thread pool, so the blocking GetResult does
            // not wait on a context the post needs; exceptions come out unwrapped.
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishAudioData>(
                    "/PublishAudio/FindByKey?key=" + Uri.EscapeDataString(key))).GetAwaiter().GetResult();
        }

        public PublishAudioResultData FindBySearchCriteria(PublishAudioSearchCriteria criteria)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishAudioSearchCriteria, PublishAudioResultData>(
                    "/PublishAudio/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }

        public PublishAudioData FindPublishAudioDefault()
        {
            // No argument is sent, so the server alone picks which record is returned as the
            // default.
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishAudioData>(
                    "/PublishAudio/FindPublishAudioDefault")).GetAwaiter().GetResult();
        }

        public object PrintBySearchCriteria(PublishAudioSearchCriteria criteria)
        {
            // Print returns plain object, so callers must know what shape the server sends back.
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishAudioSearchCriteria, object>(
                    "/PublishAudio/PrintBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }

        public PublishAudioData Insert(PublishAudioData data)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishAudioData, PublishAudioData>(
                    "/PublishAudio/Insert", data)).GetAwaiter().GetResult();
        }

        public PublishAudioData Update(PublishAudioData data)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishAudioData, PublishAudioData>(
                    "/PublishAudio/Update", data)).GetAwaiter().GetResult();
        }

        public void Delete(string key)
        {
            Task.Run(() =>
                serviceRequest.PostAsync(
                    "/PublishAudio/Delete?key=" + Uri.EscapeDataString(key))).GetAwaiter().GetResult();
        }

        public void InsertPublishAudioDetail(PublishData publishData)
        {
            // The reply is read as object and thrown away; the method returns only after the post
            // completes.
            Task.Run(() =>
                serviceRequest.PostAsJsonAsync<PublishData, object>(
                    "/PublishAudio/InsertPublishAudioDetail", publishData)).GetAwaiter().GetResult();
        }
    }
}
