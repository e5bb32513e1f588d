/*
 * Exposes the family-group endpoints under "/FamilyGroup" as synchronous methods. Each call runs
 * the service request's async POST on the thread pool through Task.Run and blocks for the reply
 * with GetAwaiter().GetResult(). String keys and folder names travel escaped in the query string,
 * while group data, managers, permissions and favourite lists travel as JSON bodies. Methods
 * returning void still wait, so a failed call throws before the caller moves on.
 */
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;
using System.Threading.Tasks;

namespace RalreVel.Request.Master
{
    public class FamilyGroupRequest : IRequest
    {
        private readonly IServiceRequest serviceRequest;
        public FamilyGroupRequest(IServiceRequest serviceRequest)
        {
            this.serviceRequest = serviceRequest;
        }
        /// <summary>
        /// The key is a string and is escaped, so "a/b" is sent as "key=a%2Fb". A null key throws
        /// ArgumentNullException inside the lambda, and GetResult rethrows it.
        /// </summary>
        public FamilyGroupData FindByKey(string key)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyGroupData>("/FamilyGroup/FindByKey" + "?key=" + Uri.EscapeDataString(key))).GetAwaiter().GetResult();
        }
        public FamilyGroupResultData FindBySearchCriteria(FamilyGroupSearchCriteria criteria)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyGroupSearchCriteria, FamilyGroupResultData>("/FamilyGroup/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }
        /// <summary>
        /// Takes the manager-user criteria type, not FamilyGroupSearchCriteria. It shares that type
        /// with FamilyFolderFavoriteBySearchCriteria, yet both still return FamilyGroupResultData.
        /// </summary>
        public FamilyGroupResultData FindFamilyUserBySearchCriteria(FamilyGroupManagerUserSearchCriteria criteria)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyGroupManagerUserSearchCriteria, FamilyGroupResultData>("/FamilyGroup/FindFamilyUserBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }
        public FamilyGroupResultData FamilyFolderFavoriteBySearchCriteria(FamilyGroupManagerUserSearchCriteria criteria)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyGroupManagerUserSearchCriteria, FamilyGroupResultData>("/FamilyGroup/FamilyFolderFavoriteBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }
        public object PrintBySearchCriteria(FamilyGroupSearchCriteria criteria)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyGroupSearchCriteria, object>("/FamilyGroup/PrintBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }
        /// <summary>
        /// Posts the whole FamilyGroupData and returns the server's reply in the same shape. Update
        /// does the same against its own endpoint.
        /// </summary>
        public FamilyGroupData Insert(FamilyGroupData data)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyGroupData, FamilyGroupData>("/FamilyGroup/Insert", data)).GetAwaiter().GetResult();
        }
        public FamilyGroupData Update(FamilyGroupData data)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyGroupData, FamilyGroupData>("/FamilyGroup/Update", data)).GetAwaiter().GetResult();
        }
        public void Delete(string key)
        {
            Task.Run(() => serviceRequest.PostAsync("/FamilyGroup/Delete" + "?key=" + Uri.EscapeDataString(key))).GetAwaiter().GetResult();
        }
        /// <summary>
        /// The server's reply is read as object and thrown away. Only completion and any exception
        /// reach the caller.
        /// </summary>
        public void InsertFamilyGroupManager(FamilyGroupManagerEntity manager)
        {
            Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyGroupManagerEntity, object>("/FamilyGroup/InsertFamilyGroupManager", manager)).GetAwaiter().GetResult();
        }
        /// <summary>
        /// All permissions are sent in one JSON array body rather than one request per entry.
        /// </summary>
        public void InsertFamilyGroupPermission(FamilyGroupPermissionEntity[] permissions)
        {
            Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyGroupPermissionEntity[], object>("/FamilyGroup/InsertFamilyGroupPermission", permissions)).GetAwaiter().GetResult();
        }
        public void UpdateFamilyGroupManager(FamilyGroupManagerEntity manager)
        {
            Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyGroupManagerEntity, object>("/FamilyGroup/UpdateFamilyGroupManager", manager)).GetAwaiter().GetResult();
        }
        public void DeleteFamilyGroupManager(FamilyGroupManagerEntity manager)
        {
            Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyGroupManagerEntity, object>("/FamilyGroup/DeleteFamilyGroupManager", manager)).GetAwaiter().GetResult();
        }
        /// <summary>
        /// The folder name is the only data sent and goes escaped in the query with no body.
        /// DeleteFamilyFolderFavorite mirrors this call.
        /// </summary>
        public void InsertFamilyFolderFavorite(string folderName)
        {
            Task.Run(() => serviceRequest.PostAsync("/FamilyGroup/InsertFamilyFolderFavorite" + "?folderName=" + Uri.EscapeDataString(folderName))).GetAwaiter().GetResult();
        }
        public void DeleteFamilyFolderFavorite(string folderName)
        {
            Task.Run(() => serviceRequest.PostAsync("/FamilyGroup/DeleteFamilyFolderFavorite" + "?folderName=" + Uri.EscapeDataString(folderName))).GetAwaiter().GetResult();
        }
        /// <summary>
        /// Removes several favourites in one request, with the entity array as the JSON body
        /// instead of a query value.
        /// </summary>
        public void DeleteFamilyFolderFavorites(FamilyFolderFavoriteEntity[] familyFolderFavorites)
        {
            Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyFolderFavoriteEntity[], object>("/FamilyGroup/DeleteFamilyFolderFavorites", familyFolderFavorites)).GetAwaiter().GetResult();
        }
    }
}
