/*
 * Extends the upload delete-log view entity with fields used only for display: a nullable
 * selection flag, play and pause state strings, and a formatted picture cell. [NotMapped] keeps
 * Entity Framework from treating the class as a mapped table. The constants hold the names of the
 * added properties as strings.
 */
using RalreVel.Core.Authorization;
using RalreVel.Master.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.Master.Data
{
    /// <summary>
    /// 传输用可视化档案上传垃圾箱日志历史表的显示用视图对象类
    /// </summary>
    [NotMapped]
    [TypeScript]
    public class DmsFileUploadDeleteLogViewDisplayData : DmsFileUploadDeleteLogViewEntity
    {
        #region 构造函数
        /// <summary>
        /// Leaves the inherited columns and the added fields at their defaults, so IsSelected
        /// starts as null rather than false.
        /// </summary>
        public DmsFileUploadDeleteLogViewDisplayData()
        {
            
        }
        /// <summary>
        /// Builds a display row from a loaded entity. This constructor sets none of the added
        /// fields, so IsSelected, IsPlay, IsPause and FormattedPic stay unset until a caller
        /// assigns them.
        /// </summary>
        public DmsFileUploadDeleteLogViewDisplayData(DmsFileUploadDeleteLogViewEntity entity)
        {
            // The copying is done by the CopyFrom inherited from the entity type, which takes the
            // base entity as its source.
            CopyFrom(entity);
        }
        #endregion

        #region 字段变量名称

        /// <summary>
        /// 传输用可视化档案上传垃圾箱日志历史表 关联属性名:IsSelected
        /// </summary>
        public const string IS_SELECTED = "IsSelected";

        /// <summary>
        /// 传输用可视化档案上传垃圾箱日志历史表 关联属性名:IsPlay
        /// </summary>
        public const string IS_PLAY = "IsPlay";

        /// <summary>
        /// 传输用可视化档案上传垃圾箱日志历史表 关联属性名:IsPause
        /// </summary>
        public const string IS_PAUSE = "IsPause";

        #endregion


        /// <summary>
        /// 选择一笔 是否选择 
        /// </summary> 
        public bool? IsSelected { get; set; }


        /// <summary>
        /// 播放状态 
        /// </summary> 
        public string IsPlay { get; set; }

        /// <summary>
        /// 暂停状态 
        /// </summary> 
        public string IsPause { get; set; }


        /// <summary>
        /// 格式化单元格 
        /// </summary> 
        public String FormattedPic { get; set; }

    }
}
