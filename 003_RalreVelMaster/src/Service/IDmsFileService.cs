/*
 * Declares the document file operations: searching and printing files, deleted-file logs and
 * family files; creating, moving, restoring and deleting folders; uploading files; and getting
 * files or stream paths by file id. Folder lookups return select options. Family folders are
 * created and deleted through family group and family file rows.
 */
using RalreVel.Core.Service;
using RalreVel.Master.Entity;
using RalreVel.Master.Data;
using RalreVel.Master.SearchCriteria;

namespace RalreVel.Master.Service
{
    /// <summary>
    /// The fileId and key parameters show that files are keyed by long ids.
    /// </summary>
    public interface IDmsFileService : IServiceBase<DmsFileEntity, long, DmsFileSearchCriteria>
    {
        DmsFileResultData FindBySearchCriteria(DmsFileSearchCriteria criteria);
        object PrintBySearchCriteria(DmsFileSearchCriteria criteria);

        DmsFileEntity CreateDmsFile(DmsFileEntity dmsFile);
        string CreateDmsFolder(DmsFileEntity dmsFile);
        void RestoreDmsFile(long fileId);
        void UpdateDmsFolder(DmsFileEntity dmsFile);
        void MoveDmsFolder(DmsFileEntity dmsFile);
        /// <summary>
        /// The two overloads create family folders either from a family group and its folder rows
        /// or from a single family file view row.
        /// </summary>
        void CreateFamilyDmsFolder(FamilyGroupEntity familyGroup, FamilyGroupFolderEntity[] familyGroupFolders);
        void CreateFamilyDmsFolder(FamilyDmsFileViewEntity familyDmsFile);
        void DeleteFamilyDmsFolder(FamilyDmsFileViewEntity familyDmsFile);

        SelectOption[] FindDmsFolders();
        SelectOption[] FindDmsFolderDeleteLogs();
        DmsFolderData FindDmsFolderData();

        /// <summary>
        /// Neither upload method takes arguments or returns a value, so the upload content is not
        /// passed through these signatures.
        /// </summary>
        void UploadFile();
        void UploadDmsFile();
        string FindM3u8Path(long fileId);
        string FindSourceVideoPath(long fileId);

        string FindDeleteLogM3u8Path(long fileId);

        object DownloadFile(long fileId);
        object DownloadFilePreview(DmsFileEntity dmsFile);
        object DownloadFileCombine(string fileName);

        void DeleteLog(long key);
        DmsFileDeleteLogEntity FindDmsFileDeleteLogByKey(long key);
        DmsFileResultData FindDeleteLogBySearchCriteria(DmsFileSearchCriteria criteria);
        DmsFileResultData FindFamilyBySearchCriteria(DmsFileSearchCriteria criteria);
        DmsFileResultData FindDatasBySearchCriteria(DmsFileSearchCriteria criteria);

        SelectOption[] FindFamilyDmsFolders();
        SelectOption[] FindFamilyDmsFoldersByFamilyName(string familyName);
        void DeleteFolder(string folderName);
        int FindDmsFolderMapByFolderName(string folderName);
        string FindFolderNameParentByFolderName(string folderName);

        void CreateFamilyGroupFolder(FamilyGroupFolderEntity[] familyGroupFolders);
        void DeleteFamilyGroupFolder(FamilyGroupFolderEntity[] familyGroupFolders);
    }
}
