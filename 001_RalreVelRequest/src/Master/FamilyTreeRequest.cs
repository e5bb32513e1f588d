/*
 * Exposes the server's FamilyTree routes as blocking calls over the injected IServiceRequest.
 * Lookups by key or tree id put an escaped value in the query string. The person lookup and the
 * three permission calls instead pack their string arguments into an anonymous object sent as the
 * JSON body. Void methods discard the reply but still wait for it, so errors reach the caller.
 */
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Master.Data;
using RalreVel.Master.SearchCriteria;

namespace RalreVel.Request.Master
{
    public class FamilyTreeRequest : IRequest
    {
        private readonly IServiceRequest serviceRequest;

        public FamilyTreeRequest(IServiceRequest serviceRequest)
        {
            this.serviceRequest = serviceRequest;
        }

        public FamilyTreeData FindAllByTreeId(string treeId)
        {
            // Same blocking pattern as the other methods: Task.Run keeps the async post off the
            // caller's context while GetResult waits. A null treeId makes Uri.EscapeDataString
            // throw before anything is sent.
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<FamilyTreeData>(
                    "/FamilyTree/FindAllByTreeId?treeId=" + Uri.EscapeDataString(treeId))).GetAwaiter().GetResult();
        }

        public FamilyTreeData FindByKey(string key)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<FamilyTreeData>(
                    "/FamilyTree/FindByKey?key=" + Uri.EscapeDataString(key))).GetAwaiter().GetResult();
        }

        public FamilyTreeData FindByCurrentPerson(string key, string personId)
        {
            // The anonymous type's property names become the JSON field names, so renaming key or
            // personId changes what the server receives.
            var compositionData = new
            {
                key = key,
                personId = personId
            };

            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<object, FamilyTreeData>(
                    "/FamilyTree/FindByCurrentPerson", compositionData)).GetAwaiter().GetResult();
        }

        public FamilyTreeResultData FindBySearchCriteria(FamilyTreeSearchCriteria criteria)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<FamilyTreeSearchCriteria, FamilyTreeResultData>(
                    "/FamilyTree/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }

        public FamilyTreeData Insert(FamilyTreeData data)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<FamilyTreeData, FamilyTreeData>(
                    "/FamilyTree/Insert", data)).GetAwaiter().GetResult();
        }

        public void RequestFamilyTreePermission(string treeId, string currentPersonId)
        {
            // Only treeId and currentPersonId are sent; the approve and reject calls below add
            // userName and, for approval, managerIndc to the same shape.
            var compositionData = new
            {
                treeId = treeId,
                currentPersonId = currentPersonId
            };

            Task.Run(() =>
                serviceRequest.PostAsJsonAsync<object, object>(
                    "/FamilyTree/RequestFamilyTreePermission", compositionData)).GetAwaiter().GetResult();
        }

        public void ApproveFamilyTreePermission(string treeId, string currentPersonId, string userName, string managerIndc)
        {
            var compositionData = new
            {
                treeId = treeId,
                currentPersonId = currentPersonId,
                userName = userName,
                managerIndc = managerIndc
            };

            // The reply is read as object and discarded; blocking on it still means the request
            // has completed, or thrown, by the time this returns.
            Task.Run(() =>
                serviceRequest.PostAsJsonAsync<object, object>(
                    "/FamilyTree/ApproveFamilyTreePermission", compositionData)).GetAwaiter().GetResult();
        }

        public void RejectFamilyTreePermission(string treeId, string currentPersonId, string userName)
        {
            // Reject sends the same fields as approve except managerIndc.
            var compositionData = new
            {
                treeId = treeId,
                currentPersonId = currentPersonId,
                userName = userName
            };

            Task.Run(() =>
                serviceRequest.PostAsJsonAsync<object, object>(
                    "/FamilyTree/RejectFamilyTreePermission", compositionData)).GetAwaiter().GetResult();
        }

        public FamilyTreeData Update(FamilyTreeData data)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<FamilyTreeData, FamilyTreeData>(
                    "/FamilyTree/Update", data)).GetAwaiter().GetResult();
        }

        public void Delete(string key)
        {
              // Delete passes the key in the query with no body, while Deletes below posts the
              // whole array as JSON.
              Task.Run(() =>
                serviceRequest.PostAsync(
                    "/FamilyTree/Delete?key=" + Uri.EscapeDataString(key))).GetAwaiter().GetResult();
        }

        public void Deletes(string[] keys)
        {
            Task.Run(() =>
                serviceRequest.PostAsJsonAsync<string[], object>(
                    "/FamilyTree/Deletes", keys)).GetAwaiter().GetResult();
        }
    }
}
