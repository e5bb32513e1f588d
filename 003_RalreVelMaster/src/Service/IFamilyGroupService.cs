/*
 * Declares the family group operations: searching and printing groups, finding groups by manager
 * user or by folder favorites, and adding group permissions. It also inserts, updates and deletes
 * group managers and keeps folder favorites. The groups are keyed by string.
 */
using System.Transactions;

using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;

using RalreVel.Master.SearchCriteria;

namespace RalreVel.Master.Service
{
    public interface IFamilyGroupService : IServiceBase<FamilyGroupData, string, FamilyGroupSearchCriteria>
    {
        FamilyGroupResultData FindBySearchCriteria(FamilyGroupSearchCriteria criteria);
        object PrintBySearchCriteria(FamilyGroupSearchCriteria criteria);

        FamilyGroupResultData FindFamilyUserBySearchCriteria(FamilyGroupManagerUserSearchCriteria criteria);

        FamilyGroupResultData FamilyFolderFavoriteBySearchCriteria(FamilyGroupManagerUserSearchCriteria criteria);

        void InsertFamilyGroupPermission(FamilyGroupPermissionEntity[] permissions);

        void InsertFamilyGroupManager(FamilyGroupManagerEntity manager);
        void UpdateFamilyGroupManager(FamilyGroupManagerEntity manager);
        void DeleteFamilyGroupManager(FamilyGroupManagerEntity manager);

        /// <summary>
        /// Favorites are added and removed one folder name at a time, or removed in bulk from
        /// favorite rows.
        /// </summary>
        void InsertFamilyFolderFavorite(string folderName);
        void DeleteFamilyFolderFavorite(string folderName);
        void DeleteFamilyFolderFavorites(FamilyFolderFavoriteEntity[] familyFolderFavorites);
    }
}
