using RalreVel.Core.Authorization;
using RalreVel.Master.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.Master.Data
{
    /// <summary>
    /// 传输用家庭可视化档案交叉视图表的显示用视图对象类
    /// </summary>
    [NotMapped]
    [TypeScript]
    public class FamilyDmsFileViewDisplayData : FamilyDmsFileViewEntity
    {
        #region 构造函数
        /// <summary>
        /// Leaves the display-only fields, FileType included, null.
        /// </summary>
        public FamilyDmsFileViewDisplayData()
        {
            
        }
        /// <summary>
        /// Copies the view entity's columns. FileType, IsSelected, IsPlay, IsPause and FormattedPic
        /// are not derived and stay null.
        /// </summary>
        public FamilyDmsFileViewDisplayData(FamilyDmsFileViewEntity entity)
        {
            CopyFrom(entity);
        }
        #endregion

        #region 字段变量名称

        /// <summary>
        /// 传输用家庭可视化档案交叉视图表 关联属性名:IsSelected
        /// </summary>
        public const string IS_SELECTED = "IsSelected";

        /// <summary>
        /// 传输用家庭可视化档案交叉视图表 关联属性名:FileType
        /// </summary>
        public const string FILE_TYPE = "FileType";



        /// <summary>
        /// 传输用家庭可视化档案交叉视图表 关联属性名:IsPlay
        /// </summary>
        public const string IS_PLAY = "IsPlay";

        /// <summary>
        /// 传输用家庭可视化档案交叉视图表 关联属性名:IsPause
        /// </summary>
        public const string IS_PAUSE = "IsPause";

        #endregion


        /// <summary>
        /// 选择一笔 是否选择 
        /// </summary> 
        public bool? IsSelected { get; set; }

        /// <summary>
        /// 文件类型 
        /// </summary> 
        public String FileType { get; set; }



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
