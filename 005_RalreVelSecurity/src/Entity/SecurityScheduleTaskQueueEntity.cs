/*
 * Maps rows of the security_schedule_task_queue table, whose queue_id key is generated by the
 * database, and builds provider-specific SELECT, COUNT and paged SELECT text for that table.
 * GetInstance records a provider name. Each of the three overridden query methods tests that name,
 * sends MySQL and SQL Server requests to separate string builders, and rejects any other provider
 * with NotSupportedException. All queries share the DB_NAME_FIELDS column list, which also screens
 * the paging sort column; the sort defaults to queue_id. CopyFrom splits the columns into task
 * data and four audit columns so a caller can copy one group or both, and Clone uses it to make a
 * full copy that keeps the provider.
 */
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace RalreVel.Security.Entity
{
    /// <summary>
    /// 实体类 SecurityScheduleTaskQueueEntity 。
    /// </summary>
    [Core.Authorization.TypeScript]
    [Table("security_schedule_task_queue")]
    public class SecurityScheduleTaskQueueEntity : ViewEntityBase
    {
        /// <summary>
        /// The parameterless constructor leaves ProviderName null, so the provider-dependent query
        /// methods need an instance from GetInstance instead.
        /// </summary>
        public SecurityScheduleTaskQueueEntity()
        {

        }

        #region property

        /// <summary>
        /// ■数据库注释：
        /// 建立人員
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
        /// <summary>
        /// ■数据库注释：
        /// 建立时间
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        /// <summary>
        /// ■数据库注释：
        /// 档案Id
        /// </summary>
        public const string DOCUMENT_ID = "DocumentId";
        /// <summary>
        /// ■数据库注释：
        /// 队列Id
        /// </summary>
        public const string QUEUE_ID = "QueueId";
        /// <summary>
        /// ■数据库注释：
        /// 任务Id
        /// </summary>
        public const string TASK_ID = "TaskId";
        /// <summary>
        /// ■数据库注释：
        /// 任务参数
        /// </summary>
        public const string TASK_PARAM = "TaskParam";
        /// <summary>
        /// ■数据库注释：
        /// 更新人員
        /// </summary>
        public const string UPDATED_BY = "UpdatedBy";
        /// <summary>
        /// ■数据库注释：
        /// 更新时间
        /// </summary>
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        /// <summary>
        /// ■数据库注释：
        /// 建立人員
        /// </summary>
        [Column("created_by")]
        public string CreatedBy { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 建立时间
        /// </summary>
        [Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 档案Id
        /// </summary>
        [Column("document_id")]
        public string DocumentId { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 队列Id
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("queue_id")]
        public int QueueId { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 任务Id
        /// </summary>
        [Column("task_id")]
        public string TaskId { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 任务参数
        /// </summary>
        [Column("task_param")]
        public string TaskParam { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 更新人員
        /// </summary>
        [Column("updated_by")]
        public string UpdatedBy { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 更新时间
        /// </summary>
        [Column("updated_datetime")]
        public DateTime UpdatedDatetime { get; set; }

        /// <summary>
        /// Private and assigned only in GetInstance, so every instance that builds SQL must come
        /// from GetInstance or Clone.
        /// </summary>
        private string ProviderName { get; set; }
        #endregion

        #region method

        /// <summary>
        /// 实例一个实体。
        /// </summary>
        /// <param name="providerName">提供程序名</param> 
        public static SecurityScheduleTaskQueueEntity GetInstance(string providerName)
        {
            // The provider name is compared later with case-sensitive Contains, so its spelling
            // must include MySql or SqlServer exactly as written in the dispatch methods.
            return new SecurityScheduleTaskQueueEntity()
            {
                ProviderName = providerName
            };
        }

        /// <summary>
        /// 复制出一个实体。
        /// </summary>
        public virtual void CopyFrom(SecurityScheduleTaskQueueEntity source)
        {
            // Delegates with includeSystemFields true, so all eight columns, including the four
            // audit columns, are copied.
            this.CopyFrom(source, true);
        }

        /// <summary>
        /// 复制出一个实体。
        /// </summary>
        public virtual void CopyFrom(SecurityScheduleTaskQueueEntity source, bool includeSystemFields)
        {
            // A null source throws before any assignment, leaving the target untouched.
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }
            // DocumentId, TaskId and TaskParam are task data and are copied regardless of the
            // flag.
            this.DocumentId = source.DocumentId;
            // QueueId is the identity key the database assigns on insert; copying it makes the
            // target refer to the same queue row as the source.
            this.QueueId = source.QueueId;
            this.TaskId = source.TaskId;
            this.TaskParam = source.TaskParam;
            // The four audit columns are copied only when requested; with false the target keeps
            // its own CreatedBy, CreatedDatetime, UpdatedBy and UpdatedDatetime.
            if (includeSystemFields)
            {
                this.CreatedBy = source.CreatedBy;
                this.CreatedDatetime = source.CreatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
            }
        }

        /// <summary>
        /// 获取要执行的sql语句。
        /// </summary>
        /// <returns>string。</returns>
        public override string GetSelectFrom()
        {
            // MySql is checked first, so a name containing both provider words takes the MySQL
            // branch.
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectFromByMySql();
            }
            if (this.ProviderName.Contains("SqlServer"))
            {
                return GetSelectFromByBySqlServer();
            }
            // Reached when the name contains neither MySql nor SqlServer in that exact case; the
            // message includes the rejected provider name.
            throw new NotSupportedException("不支持的数据库提供程序:" + this.ProviderName);
        }

        /// <summary>
        /// 根据条件获取要执行的sql语句。
        /// </summary>
        /// <returns>string。</returns>
        public string GetSelectFromByMySql()
        {
            // Select head only; the trailing spaces keep any text appended after it separated from
            // the table name.
            string sqlSelect = " select " + DB_NAME_FIELDS + " from security_schedule_task_queue   ";
            return sqlSelect;
        }

        /// <summary>
        /// 根据条件获取要执行的sql语句。
        /// </summary>
        /// <returns>string。</returns>
        public string GetSelectFromByBySqlServer()
        {
            // The with(nolock) hint makes SQL Server read without shared locks, so rows from
            // uncommitted transactions can be returned.
            string sqlSelect = " select " + DB_NAME_FIELDS + " from security_schedule_task_queue  with(nolock) ";
            return sqlSelect;
        }

        /// <summary>
        /// 根据条件获取要执行的总件数 sql 语句。
        /// </summary>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // Dispatches the count request the same way as GetSelectFrom, forwarding sqlWhere
            // unchanged.
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectCountFromByMySql(sqlWhere);
            }
            if (this.ProviderName.Contains("SqlServer"))
            {
                return GetSelectCountFromBySqlServer(sqlWhere);
            }
            throw new NotSupportedException("不支持的数据库提供程序:" + this.ProviderName);
        }

        /// <summary>
        /// 根据条件获取要执行的总件数 sql 语句。
        /// </summary>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            // where 1=1 keeps the statement valid when sqlWhere is empty; a non-empty fragment
            // must begin with a connective, such as " and task_id is not null".
            string sqlSelect = " select count(*) from security_schedule_task_queue   where 1=1 " + sqlWhere;
            return sqlSelect;
        }

        /// <summary>
        /// 根据条件获取要执行的总件数 sql 语句。
        /// </summary>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            // Same count text with the SQL Server lock hint; sqlWhere obeys the same
            // leading-connective rule.
            string sqlSelect = " select count(*) from security_schedule_task_queue  with(nolock) where 1=1 " + sqlWhere;
            return sqlSelect;
        }

        /// <summary>
        /// 根据条件获取要执行的带分页 sql 语句。
        /// </summary>
        /// <param name="limit">最大件数处理,可以为0。</param>
        /// <param name="start">起始页面，从1开始,不可为0。</param>
        /// <param name="orderby">需以order by 形式组装，可以为空</param>
        /// <param name="orderbytag">ENUM客户端自定义排序，asc or desc</param>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Forwards all paging arguments unchanged to the dialect method chosen by provider
            // name.
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            }
            if (this.ProviderName.Contains("SqlServer"))
            {
                return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            }
            throw new NotSupportedException("不支持的数据库提供程序:" + this.ProviderName);
        }

        /// <summary>
        /// 根据条件获取要执行的带分页 sql 语句。
        /// </summary>
        /// <param name="limit">最大件数处理,可以为0。</param>
        /// <param name="start">起始页面，从1开始,不可为0。</param>
        /// <param name="orderby">需以order by 形式组装，可以为空</param>
        /// <param name="orderbytag">ENUM客户端自定义排序，asc or desc</param>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Direction is reduced to asc or desc: only a value that trims to lower-case desc
            // survives, so DESC or null becomes asc.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // An empty sort column, or one not present as text in DB_NAME_FIELDS, becomes
            // queue_id, the identity key, giving a stable default order; task_id, for example, is
            // kept.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_QUEUE_ID;
            // Offset in rows: limit 20 and start 2 give 20 * 1 = 20, so the page begins at row 21.
            int skip = limit * (start - 1);
            // limit 0 or below emits no LIMIT, and with limit 0 the offset is 0 too, so every
            // filtered row is returned.
            string limitString = limit > 0 ? $"LIMIT {limit}" : "";
            // Rows are numbered inside derived table a in the chosen order; the outer query keeps
            // num above skip, orders by num, and re-lists DB_NAME_FIELDS so num is not part of the
            // result. With limit 20 and start 2 this yields rows 21 to 40.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_SCHEDULE_TASK_QUEUE}   where 1=1 {sqlWhere} ) a where num> {skip} order by num {limitString} ";
        }

        /// <summary>
        /// 根据条件获取要执行的带分页 sql 语句。
        /// </summary>
        /// <param name="limit">最大件数处理,可以为0。</param>
        /// <param name="start">起始页面，从1开始,不可为0。</param>
        /// <param name="orderby">需以order by 形式组装，可以为空</param>
        /// <param name="orderbytag">ENUM客户端自定义排序，asc or desc</param>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Same asc or desc reduction as the MySQL form.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // Same queue_id fallback as the MySQL form.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_QUEUE_ID;
            // top replaces LIMIT for SQL Server; an empty string leaves select followed directly
            // by the column list.
            string top = limit > 0 ? $"top {limit}" : "";
            // The inline offset limit * (start - 1) matches the MySQL skip, so both dialects
            // return the same page for the same arguments.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_SCHEDULE_TASK_QUEUE}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// 复制出一个实体。
        /// </summary>
        /// <returns>SecurityScheduleTaskQueueEntity。</returns>
        public SecurityScheduleTaskQueueEntity Clone()
        {
            // GetInstance(ProviderName) gives the copy the same provider, so its query methods
            // pick the same dialect.
            SecurityScheduleTaskQueueEntity x = GetInstance(ProviderName);
            // The single-argument CopyFrom passes true, so the clone carries the queue id and all
            // audit values as well.
            x.CopyFrom(this);
            return x;
        }

        /// <summary>
        /// 数据表名。
        /// </summary>
        public const string DB_NAME_SECURITY_SCHEDULE_TASK_QUEUE = "security_schedule_task_queue";

        /// <summary>
        /// 数据表所有字段
        /// </summary>
        public const string DB_NAME_FIELDS = "created_by,created_datetime,document_id,queue_id,task_id,task_param,updated_by,updated_datetime";

        /// <summary>
        /// 建立人員
        /// </summary> 
        public const string DB_CREATED_BY = "created_by";

        /// <summary>
        /// 建立时间
        /// </summary> 
        public const string DB_CREATED_DATETIME = "created_datetime";

        /// <summary>
        /// 档案Id
        /// </summary> 
        public const string DB_DOCUMENT_ID = "document_id";

        /// <summary>
        /// 队列Id
        /// </summary> 
        public const string DB_QUEUE_ID = "queue_id";

        /// <summary>
        /// 任务Id
        /// </summary> 
        public const string DB_TASK_ID = "task_id";

        /// <summary>
        /// 任务参数
        /// </summary> 
        public const string DB_TASK_PARAM = "task_param";

        /// <summary>
        /// 更新人員
        /// </summary> 
        public const string DB_UPDATED_BY = "updated_by";

        /// <summary>
        /// 更新时间
        /// </summary> 
        public const string DB_UPDATED_DATETIME = "updated_datetime";


        #endregion
    }
}
