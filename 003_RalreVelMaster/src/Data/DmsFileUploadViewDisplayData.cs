using RalreVel.Core.Authorization;
using RalreVel.Master.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.Master.Data
{
    /// <summary>
    /// 传输用可视化档案上传历史表的显示用视图对象类
    /// </summary>
    [NotMapped]
    [TypeScript]
    public class DmsFileUploadViewDisplayData : DmsFileUploadViewEntity
    {
        #region 构造函数
        /// <summary>
        /// Leaves IsSelected null and the display-only strings null.
        /// </summary>
        public DmsFileUploadViewDisplayData()
        {
            
        }
        /// <summary>
        /// Only the base view columns are copied. Play, pause, selection and FormattedPic must be
        /// filled by the caller.
        /// </summary>
        public DmsFileUploadViewDisplayData(DmsFileUploadViewEntity entity)
        {
            CopyFrom(entity);
        }
        #endregion

        #region 字段变量名称

        /// <summary>
        /// 传输用可视化档案上传历史表 关联属性名:IsSelected
        /// </summary>
        public const string IS_SELECTED = "IsSelected";

        /// <summary>
        /// 传输用可视化档案上传历史表 关联属性名:IsPlay
        /// </summary>
        public const string IS_PLAY = "IsPlay";

        /// <summary>
        /// 传输用可视化档案上传历史表 关联属性名:IsPause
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
