/*
 * Wraps a family-group manager row for display. It adds a user display name and an IsManager bool
 * that is derived from the entity's ManagerIndc text when the object is built from an entity. The
 * constants give the property names, plus the user_local_name column name.
 */
using RalreVel.Core.Authorization;
using RalreVel.Master.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.Master.Data
{
    /// <summary>
    /// 传输用家庭组管理员交叉表的显示用视图对象类
    /// </summary>
    [NotMapped]
    [TypeScript]
    public class FamilyGroupManagerDisplayData : FamilyGroupManagerEntity
    {
        #region 构造函数
        /// <summary>
        /// Leaves UserLocalName null and IsManager false.
        /// </summary>
        public FamilyGroupManagerDisplayData()
        {
            
        }
        /// <summary>
        /// Copies the inherited columns and then converts the indicator column to a bool.
        /// UserLocalName is not set by this constructor.
        /// </summary>
        public FamilyGroupManagerDisplayData(FamilyGroupManagerEntity entity)
        {
            CopyFrom(entity);
            // The test is an exact, case-sensitive match: "Y" gives true, while "y", "N" or null
            // give false. Because CopyFrom runs first, a null entity fails before this line if
            // CopyFrom rejects it, and otherwise fails here.
            IsManager = entity.ManagerIndc == "Y" ? true : false;
        }
        #endregion

        #region 字段变量名称

        /// <summary>
        /// 传输用家庭组管理员交叉表 关联属性名:UserLocalName
        /// </summary>
        public const string USER_LOCAL_NAME = "UserLocalName";

        /// <summary>
        /// 传输用家庭组管理员交叉表 数据库字段:user_local_name
        /// </summary>
        public const string DB_USER_LOCAL_NAME = "user_local_name";

        /// <summary>
        /// 传输用家庭组管理员交叉表 关联属性名:IsManager
        /// </summary>
        public const string IS_MANAGER = "IsManager";



        #endregion


        /// <summary>
        /// Neither constructor sets this property, so it stays null until assigned.
        /// </summary>
        public string UserLocalName {get; set;}

        /// <summary>
        /// Set only by the entity constructor. It is not kept in sync if ManagerIndc changes later.
        /// </summary>
        public bool IsManager { get; set; }
    }
}
