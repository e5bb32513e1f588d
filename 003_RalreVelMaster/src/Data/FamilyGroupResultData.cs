/*
 * Carries a family-group search response: the group rows, plus optional user and favorite-folder
 * view rows, added to what SearchCriteriaResultData holds.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using RalreVel.Master.Entity;

namespace RalreVel.Master.Data
{
    /// <summary>
    /// 家庭组表的结果数据类
    /// </summary>
    [TypeScript]
    public class FamilyGroupResultData: SearchCriteriaResultData
    {
        /// <summary>
        /// 家庭组列表
        /// </summary>
        public FamilyGroupEntity[] Datas { get; set; }
        
        /// <summary>
        /// Declared nullable, so null here is a valid state.
        /// </summary>
        public FamilyGroupManagerUserViewEntity[]? Users { get; set; }

        /// <summary>
        /// Also nullable, so callers must check it before iterating.
        /// </summary>
        public FamilyFolderFavoriteViewEntity[]? Favorites { get; set; }

        /// <summary>
        /// Sets none of the three arrays, so all of them start as null.
        /// </summary>
        public FamilyGroupResultData() { }

    }
}
