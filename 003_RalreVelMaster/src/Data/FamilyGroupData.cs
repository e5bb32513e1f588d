using RalreVel.Core.Authorization;
using RalreVel.Master.Entity;

namespace RalreVel.Master.Data
{
    /// <summary>
    /// 家庭组的数据结构类
    /// </summary>
    [TypeScript]
    public class FamilyGroupData
    {
        /// <summary>
        /// 是否经理菜单
        /// </summary>
        public const string IS_MANAGER = "IsManager";

        /// <summary>
        /// 家庭组
        /// </summary>
        public FamilyGroupEntity FamilyGroup { get; set; }

        /// <summary>
        /// 家庭组权限
        /// </summary>
        public FamilyGroupFolderDisplayData[] FamilyGroupFolders { get; set; }

        /// <summary>
        /// 家庭组管理员
        /// </summary>
        public FamilyGroupManagerDisplayData[] FamilyGroupManagers { get; set; }

        /// <summary>
        /// 家庭组加入申请
        /// </summary>
        public FamilyGroupManagerDisplayData[] FamilyGroupRequests { get; set; }

        /// <summary>
        /// 家庭组权限明细
        /// </summary>
        public FamilyGroupPermissionDisplayData[] FamilyGroupPermissions { get; set; }

        /// <summary>
        /// 是否经理菜单
        /// </summary>
        public bool IsManager { get; set; } = false;

        /// <summary>
        /// Defaults to false. Nothing in this class sets it.
        /// </summary>
        public bool IsOpen { get; set; } = false;

        /// <summary>
        /// Defaults to false, like IsOpen. The array properties above have no initializer and start
        /// null.
        /// </summary>
        public bool IsAdd { get; set; } = false;
    }
}
