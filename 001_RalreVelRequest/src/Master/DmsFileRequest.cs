/*
 * Turns each document-file and folder operation into a blocking HTTP POST through the injected
 * service request, with one method per endpoint under "/DmsFile". Every method runs the async call
 * inside Task.Run, which starts it on a thread-pool thread with no synchronization context, and
 * then blocks with GetAwaiter().GetResult(). That call rethrows the original exception rather than
 * an AggregateException. Scalar arguments go into the query string, numbers as they are and
 * strings through Uri.EscapeDataString. Entities, criteria and arrays go as the JSON body. The
 * class keeps no state between calls apart from the injected service request.
 */
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;
using System.Threading.Tasks;

namespace RalreVel.Request.Master
{
    public class DmsFileRequest : IRequest
    {
        /// <summary>
        /// Shared by every method and set only by the constructor, which does not check it. A null
        /// service request therefore first fails inside a Task.Run lambda, and GetResult rethrows
        /// that failure to the caller.
        /// </summary>
        private readonly IServiceRequest serviceRequest;
        public DmsFileRequest(IServiceRequest serviceRequest)
        {
            this.serviceRequest = serviceRequest;
        }
        /// <summary>
        /// The key is concatenated as a plain number, so FindByKey(42) posts to
        /// "/DmsFile/FindByKey?key=42" with no body. The single type argument names only the result
        /// type.
        /// </summary>
        public DmsFileEntity FindByKey(long key)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<DmsFileEntity>("/DmsFile/FindByKey" + "?key=" + key)).GetAwaiter().GetResult();
        }
        /// <summary>
        /// The criteria object is the JSON body and the server's reply is read as
        /// DmsFileResultData. The three search methods below work the same way and differ only in
        /// endpoint.
        /// </summary>
        public DmsFileResultData FindBySearchCriteria(DmsFileSearchCriteria criteria)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<DmsFileSearchCriteria, DmsFileResultData>("/DmsFile/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }
        public DmsFileResultData FindDatasBySearchCriteria(DmsFileSearchCriteria criteria)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<DmsFileSearchCriteria, DmsFileResultData>("/DmsFile/FindDatasBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }
        public DmsFileResultData FindDeleteLogBySearchCriteria(DmsFileSearchCriteria criteria)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<DmsFileSearchCriteria, DmsFileResultData>("/DmsFile/FindDeleteLogBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }
        public DmsFileResultData FindFamilyBySearchCriteria(DmsFileSearchCriteria criteria)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<DmsFileSearchCriteria, DmsFileResultData>("/DmsFile/FindFamilyBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }
        public DmsFileDeleteLogEntity FindDmsFileDeleteLogByKey(long key)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<DmsFileDeleteLogEntity>("/DmsFile/FindDmsFileDeleteLogByKey" + "?key=" + key)).GetAwaiter().GetResult();
        }
        /// <summary>
        /// The reply is read into object, so the caller receives whatever the JSON reader builds
        /// for an untyped target, not a typed result.
        /// </summary>
        public object PrintBySearchCriteria(DmsFileSearchCriteria criteria)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<DmsFileSearchCriteria, object>("/DmsFile/PrintBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }
        public DmsFileEntity Insert(DmsFileEntity data)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<DmsFileEntity, DmsFileEntity>("/DmsFile/Insert", data)).GetAwaiter().GetResult();
        }
        public DmsFileEntity Update(DmsFileEntity data)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<DmsFileEntity, DmsFileEntity>("/DmsFile/Update", data)).GetAwaiter().GetResult();
        }
        /// <summary>
        /// PostAsync sends no body and returns nothing here. Blocking still makes the caller wait
        /// until the server has finished and surfaces any failure. RestoreDmsFile and DeleteLog
        /// follow the same pattern.
        /// </summary>
        public void Delete(long key)
        {
            Task.Run(() => serviceRequest.PostAsync("/DmsFile/Delete" + "?key=" + key)).GetAwaiter().GetResult();
        }
        public void RestoreDmsFile(long key)
        {
            Task.Run(() => serviceRequest.PostAsync("/DmsFile/RestoreDmsFile" + "?key=" + key)).GetAwaiter().GetResult();
        }
        public void DeleteLog(long key)
        {
            Task.Run(() => serviceRequest.PostAsync("/DmsFile/DeleteLog" + "?key=" + key)).GetAwaiter().GetResult();
        }
        /// <summary>
        /// Posts the entity as JSON and returns the server's reply read as a string.
        /// </summary>
        public string CreateDmsFolder(DmsFileEntity dmsFile)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<DmsFileEntity, string>("/DmsFile/CreateDmsFolder", dmsFile)).GetAwaiter().GetResult();
        }
        /// <summary>
        /// The reply is read as object and then discarded. The call still blocks, so the caller
        /// only continues after the server has handled the folder change.
        /// </summary>
        public void DeleteFamilyDmsFolder(FamilyDmsFileViewEntity familyDmsFile)
        {
            Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyDmsFileViewEntity, object>("/DmsFile/DeleteFamilyDmsFolder", familyDmsFile)).GetAwaiter().GetResult();
        }
        public void CreateFamilyDmsFolder(FamilyDmsFileViewEntity familyDmsFile)
        {
            Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyDmsFileViewEntity, object>("/DmsFile/CreateFamilyDmsFolder", familyDmsFile)).GetAwaiter().GetResult();
        }
        public void UpdateDmsFolder(DmsFileEntity dmsFile)
        {
            Task.Run(() => serviceRequest.PostAsJsonAsync<DmsFileEntity, object>("/DmsFile/UpdateDmsFolder", dmsFile)).GetAwaiter().GetResult();
        }
        public SelectOption[] FindDmsFolders()
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<SelectOption[]>("/DmsFile/FindDmsFolders")).GetAwaiter().GetResult();
        }
        public SelectOption[] FindDmsFolderDeleteLogs()
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<SelectOption[]>("/DmsFile/FindDmsFolderDeleteLogs")).GetAwaiter().GetResult();
        }
        public DmsFolderData FindDmsFolderData()
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<DmsFolderData>("/DmsFile/FindDmsFolderData")).GetAwaiter().GetResult();
        }
        public void MoveDmsFolder(DmsFileEntity dmsFile)
        {
            Task.Run(() => serviceRequest.PostAsJsonAsync<DmsFileEntity, object>("/DmsFile/MoveDmsFolder", dmsFile)).GetAwaiter().GetResult();
        }
        /// <summary>
        /// Takes no arguments and sends neither a body nor a query, so this method adds no caller
        /// data to the request. UploadDmsFile is identical apart from its endpoint.
        /// </summary>
        public void UploadFile()
        {
            Task.Run(() => serviceRequest.PostAsync("/DmsFile/UploadFile")).GetAwaiter().GetResult();
        }
        public void UploadDmsFile()
        {
            Task.Run(() => serviceRequest.PostAsync("/DmsFile/UploadDmsFile")).GetAwaiter().GetResult();
        }
        /// <summary>
        /// The id is appended as it is, so FindM3u8Path(7) posts to
        /// "/DmsFile/FindM3u8Path?fileId=7". The reply is read as a string.
        /// </summary>
        public string FindM3u8Path(long fileId)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<string>("/DmsFile/FindM3u8Path" + "?fileId=" + fileId)).GetAwaiter().GetResult();
        }
        public string FindSourceVideoPath(long fileId)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<string>("/DmsFile/FindSourceVideoPath" + "?fileId=" + fileId)).GetAwaiter().GetResult();
        }
        public string FindDeleteLogM3u8Path(long fileId)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<string>("/DmsFile/FindDeleteLogM3u8Path" + "?fileId=" + fileId)).GetAwaiter().GetResult();
        }
        public object DownloadFile(long fileId)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<object>("/DmsFile/DownloadFile" + "?fileId=" + fileId)).GetAwaiter().GetResult();
        }
        public object DownloadFilePreview(DmsFileEntity dmsFile)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<DmsFileEntity, object>("/DmsFile/DownloadFilePreview", dmsFile)).GetAwaiter().GetResult();
        }
        /// <summary>
        /// The name is escaped, so "a b&amp;c.mp4" becomes "a%20b%26c.mp4" and the '&amp;' cannot
        /// split the query. A null name makes EscapeDataString throw ArgumentNullException inside
        /// the lambda, and GetResult rethrows it.
        /// </summary>
        public object DownloadFileCombine(string fileName)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<object>("/DmsFile/DownloadFileCombine" + "?fileName=" + Uri.EscapeDataString(fileName))).GetAwaiter().GetResult();
        }
        public SelectOption[] FindFamilyDmsFolders()
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<SelectOption[]>("/DmsFile/FindFamilyDmsFolders")).GetAwaiter().GetResult();
        }
        public SelectOption[] FindFamilyDmsFoldersByFamilyName(string familyName)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<SelectOption[]>("/DmsFile/FindFamilyDmsFoldersByFamilyName" + "?familyName=" + Uri.EscapeDataString(familyName))).GetAwaiter().GetResult();
        }
        /// <summary>
        /// The reply is read as an int rather than an object or entity.
        /// </summary>
        public int FindDmsFolderMapByFolderName(string folderName)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<int>("/DmsFile/FindDmsFolderMapByFolderName" + "?folderName=" + Uri.EscapeDataString(folderName))).GetAwaiter().GetResult();
        }
        public string FindFolderNameParentByFolderName(string folderName)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<string>("/DmsFile/FindFolderNameParentByFolderName" + "?folderName=" + Uri.EscapeDataString(folderName))).GetAwaiter().GetResult();
        }
        /// <summary>
        /// The whole array is sent as one JSON body. An empty array is still posted, because
        /// nothing here checks its length. DeleteFamilyGroupFolder is built the same way.
        /// </summary>
        public void CreateFamilyGroupFolder(FamilyGroupFolderEntity[] familyGroupFolder)
        {
            Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyGroupFolderEntity[], object>("/DmsFile/CreateFamilyGroupFolder", familyGroupFolder)).GetAwaiter().GetResult();
        }
        public void DeleteFamilyGroupFolder(FamilyGroupFolderEntity[] familyGroupFolder)
        {
            Task.Run(() => serviceRequest.PostAsJsonAsync<FamilyGroupFolderEntity[], object>("/DmsFile/DeleteFamilyGroupFolder", familyGroupFolder)).GetAwaiter().GetResult();
        }
    }
}
