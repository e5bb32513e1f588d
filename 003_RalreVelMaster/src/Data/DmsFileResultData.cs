/*
 * Carries the response for a file list: uploaded files, delete-log entries, shared files and
 * preview strings, added to whatever SearchCriteriaResultData holds. Previews starts explicitly
 * null, and the other arrays stay unset until a caller fills them.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using RalreVel.Master.Entity;

namespace RalreVel.Master.Data
{
    /// <summary>
    /// 传输用可视化档案上传历史表的结果数据类
    /// </summary>
    [TypeScript]
    public class DmsFileResultData: SearchCriteriaResultData
    {
        /// <summary>
        /// 文件列表
        /// </summary>
        public DmsFileUploadViewDisplayData[] Datas { get; set; }

        /// <summary>
        /// 文件操作日志列表
        /// </summary>
        public DmsFileUploadDeleteLogViewDisplayData[] Logs { get; set; }
        /// <summary>
        /// 已共享的文件列表
        /// </summary>
        public FamilyDmsFileViewDisplayData[] Families { get; set; }
        /// <summary>
        /// 已预览的文件列表
        /// </summary>
        public string[]? Previews { get; set; } = null;

        /// <summary>
        /// Sets none of the arrays declared here, so Datas, Logs and Families are null until
        /// assigned.
        /// </summary>
        public DmsFileResultData() { }
    }
}
