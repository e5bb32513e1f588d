/*
 * Wraps a family-group permission row for display. It adds two name fields, for a user and a
 * folder, that are not table columns, and constants for their property names and the matching
 * column names. Both constructors leave the two added names unset.
 */
using RalreVel.Core.Authorization;
using RalreVel.Master.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.Master.Data
{
    /// <summary>
    /// 传输用家庭组权限交叉表的显示用视图对象类
    /// </summary>
    [NotMapped]
    [TypeScript]
    public class FamilyGroupPermissionDisplayData : FamilyGroupPermissionEntity
    {
        #region 构造函数
        /// <summary>
        /// Leaves the inherited columns at their defaults and both added names null.
        /// </summary>
        public FamilyGroupPermissionDisplayData()
        {
            
        }
        /// <summary>
        /// Builds a display row from a loaded permission entity. Only the inherited columns are
        /// filled by this constructor.
        /// </summary>
        public FamilyGroupPermissionDisplayData(FamilyGroupPermissionEntity entity)
        {
            // Copying is handled by the entity type's CopyFrom. UserLocalName and FolderLocalName
            // are not touched here.
            CopyFrom(entity);
        }
        #endregion

        #region 字段变量名称

        /// <summary>
        /// 传输用家庭组权限交叉表 关联属性名:UserLocalName
        /// </summary>
        public const string USER_LOCAL_NAME = "UserLocalName";

        /// <summary>
        /// 传输用家庭组权限交叉表 数据库字段:user_local_name
        /// </summary>
        public const string DB_USER_LOCAL_NAME = "user_local_name";

        /// <summary>
        /// 传输用家庭组权限交叉表 关联属性名:FolderLocalName
        /// </summary>
        public const string FOLDER_LOCAL_NAME = "FolderLocalName";

        /// <summary>
        /// 传输用家庭组权限交叉表 数据库字段:folder_local_name
        /// </summary>
        public const string DB_FOLDER_LOCAL_NAME = "folder_local_name";

        #endregion


        /// <summary>
        /// Null until a caller assigns it. No constructor in this class fills it.
        /// </summary>
        public string UserLocalName {get; set;}

        /// <summary>
        /// Null until assigned, like UserLocalName.
        /// </summary>
        public string FolderLocalName {get; set;}

    }
}
