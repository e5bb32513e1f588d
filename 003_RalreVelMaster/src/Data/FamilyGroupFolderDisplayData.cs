/*
 * Wraps a shared-folder row for display and adds IsSharePermission. Because of [NotMapped], that
 * flag is not a table column, so it is never loaded with the row and a caller must set it.
 */
using RalreVel.Core.Authorization;
using RalreVel.Master.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.Master.Data
{
    /// <summary>
    /// 传输用家庭组共享文件夹表的显示用视图对象类
    /// </summary>
    [NotMapped]
    [TypeScript]
    public class FamilyGroupFolderDisplayData : FamilyGroupFolderEntity
    {
        #region 构造函数
        /// <summary>
        /// IsSharePermission is a non-nullable bool, so here it starts as false.
        /// </summary>
        public FamilyGroupFolderDisplayData()
        {
            
        }
        /// <summary>
        /// Copies the entity through the inherited CopyFrom but leaves IsSharePermission false. The
        /// permission has to be assigned after construction.
        /// </summary>
        public FamilyGroupFolderDisplayData(FamilyGroupFolderEntity entity)
        {
            CopyFrom(entity);
        }
        #endregion

        #region 字段变量名称

        /// <summary>
        /// 传输用家庭组共享文件夹表 关联属性名:IsSharePermission
        /// </summary>
        public const string IS_SHARE_PERMISSION = "IsSharePermission";

        #endregion


        /// <summary>
        /// 是否有共享权限 
        /// </summary> 
        public bool IsSharePermission {get; set;}

    }
}
