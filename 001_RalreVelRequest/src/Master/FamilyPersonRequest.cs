/*
 * Wraps the server's FamilyPerson routes as synchronous calls: each method hands a route and,
 * where needed, a JSON body to the injected IServiceRequest and blocks until the reply is
 * deserialized into the declared type. Only the injected service is kept, so calls need no
 * particular order.
 */
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;

namespace RalreVel.Request.Master
{
    public class FamilyPersonRequest : IRequest
    {
        private readonly IServiceRequest serviceRequest;

        public FamilyPersonRequest(IServiceRequest serviceRequest)
        {
            this.serviceRequest = serviceRequest;
        }

        public FamilyPersonEntity[] FindAll()
        {
            // Task.Run moves the async post onto a thread-pool thread, so its awaits do not need
            // the caller's synchronization context while this thread blocks;
            // GetAwaiter().GetResult() rethrows the original exception instead of an
            // AggregateException.
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<FamilyPersonEntity[]>(
                    "/FamilyPerson/FindAll")).GetAwaiter().GetResult();
        }

        public FamilyPersonData FindByKey(string key)
        {
            // The key is escaped so reserved characters stay inside the query value, e.g. "a&b"
            // goes out as key=a%26b; a null key makes Uri.EscapeDataString throw before any
            // request is sent.
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<FamilyPersonData>(
                    "/FamilyPerson/FindByKey?key=" + Uri.EscapeDataString(key))).GetAwaiter().GetResult();
        }

        public FamilyPersonResultData FindBySearchCriteria(FamilyPersonSearchCriteria criteria)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<FamilyPersonSearchCriteria, FamilyPersonResultData>(
                    "/FamilyPerson/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }

        public object PrintBySearchCriteria(FamilyPersonSearchCriteria criteria)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<FamilyPersonSearchCriteria, object>(
                    "/FamilyPerson/PrintBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }

        public FamilyPersonData Insert(FamilyPersonData data)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<FamilyPersonData, FamilyPersonData>(
                    "/FamilyPerson/Insert", data)).GetAwaiter().GetResult();
        }

        public FamilyPersonData Update(FamilyPersonData data)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<FamilyPersonData, FamilyPersonData>(
                    "/FamilyPerson/Update", data)).GetAwaiter().GetResult();
        }

        public void Delete(string key)
        {
            // Nothing is read back, but the call still blocks, so a failure surfaces here before
            // the method returns.
            Task.Run(() =>
                serviceRequest.PostAsync(
                    "/FamilyPerson/Delete?key=" + Uri.EscapeDataString(key))).GetAwaiter().GetResult();
        }

        public void Deletes(string[] keys)
        {
            // Unlike Delete, the keys travel as a JSON array in the body, not in the query; the
            // reply is read as object and dropped.
            Task.Run(() =>
                serviceRequest.PostAsJsonAsync<string[], object>(
                    "/FamilyPerson/Deletes", keys)).GetAwaiter().GetResult();
        }
    }
}
