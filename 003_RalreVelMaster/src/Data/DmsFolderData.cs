/*
 * Pairs folder rows with folder-to-family-group map rows in one transfer object. Nothing in this
 * class links the two arrays to each other.
 */
using RalreVel.Core.Authorization;
using RalreVel.Master.Entity;

namespace RalreVel.Master.Data
{
    /// <summary>
    /// 传输用可视化档案文件夹表的数据视图类
    /// </summary>
    [TypeScript]
    public class DmsFolderData
    {
        /// <summary>
        /// 档案文件夹列表
        /// </summary>
        public DmsFolderEntity[] DmsFolders { get; set; }

        /// <summary>
        /// 文件夹与家庭组对应表列表
        /// </summary>
        public DmsFolderMapEntity[] DmsFoldersMaps { get; set; }

        /// <summary>
        /// Both arrays start as null.
        /// </summary>
        public DmsFolderData() { }
    }
}
