/*
 * Maps one row of family_person_log, a per-person change record holding an audit code, the acting
 * user and old and new values, and builds SQL text for reading that table. GetInstance stores a
 * provider name, and GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom each test it: a name
 * containing "MySql" goes to the MySql builder, otherwise one containing "SqlServer" goes to the
 * SQL Server builder, which adds the with(nolock) table hint, and any other name throws
 * NotSupportedException. CopyFrom and Clone duplicate field values, and the four created/updated
 * fields are copied only when asked for.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// 家族成员变更历史
    /// 说    明：实体类
    /// </summary>
    [TypeScript()]
    [Table("family_person_log")]
    public class FamilyPersonLogEntity: ViewEntityBase
    {
        #region 成员变量
        /// <summary>
        /// 创建时间
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        /// <summary>
        /// 创建用户编号
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
        /// <summary>
        /// 更新时间
        /// </summary>
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        /// <summary>
        /// 更新用户编号
        /// </summary>
        public const string UPDATED_BY = "UpdatedBy";
        /// <summary>
        /// 变更编号
        /// </summary>
        public const string LOG_ID = "LogId";
        /// <summary>
        /// 家庭成员编号
        /// </summary>
        public const string PERSON_ID = "PersonId";
        /// <summary>
        /// 事件类型
        /// </summary>
        public const string AUDIT_CODE = "AuditCode";
        /// <summary>
        /// 事件操作人
        /// </summary>
        public const string EVENT_ACTOR = "EventActor";
        /// <summary>
        /// 老值
        /// </summary>
        public const string OLD_VALUE = "OldValue";
        /// <summary>
        /// 新值
        /// </summary>
        public const string NEW_VALUE = "NewValue";
        /// <summary>
        /// 数据库的表或视图的名称
        /// </summary>
        public const string DB_NAME_FAMILY_PERSON_LOG = "family_person_log";
        /// <summary>
        /// 数据库的字段名列表
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,log_id,person_id,audit_code,event_actor,old_value,new_value";
        /// <summary>
        /// 创建时间
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
        /// <summary>
        /// 创建用户编号
        /// </summary>
        public const string DB_CREATED_BY = "created_by";
        /// <summary>
        /// 更新时间
        /// </summary>
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        /// <summary>
        /// 更新用户编号
        /// </summary>
        public const string DB_UPDATED_BY = "updated_by";
        /// <summary>
        /// 变更编号
        /// </summary>
        public const string DB_LOG_ID = "log_id";
        /// <summary>
        /// 家庭成员编号
        /// </summary>
        public const string DB_PERSON_ID = "person_id";
        /// <summary>
        /// 事件类型
        /// </summary>
        public const string DB_AUDIT_CODE = "audit_code";
        /// <summary>
        /// 事件操作人
        /// </summary>
        public const string DB_EVENT_ACTOR = "event_actor";
        /// <summary>
        /// 老值
        /// </summary>
        public const string DB_OLD_VALUE = "old_value";
        /// <summary>
        /// 新值
        /// </summary>
        public const string DB_NEW_VALUE = "new_value";
        #endregion

        #region 属性成员
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("created_datetime")]
        public DateTime CreatedDatetime {get; set;}
        /// <summary>
        /// 创建用户编号
        /// </summary>
        [Column("created_by")]
        public string CreatedBy {get; set;}
        /// <summary>
        /// 更新时间
        /// </summary>
        [Column("updated_datetime")]
        public DateTime UpdatedDatetime {get; set;}
        /// <summary>
        /// 更新用户编号
        /// </summary>
        [Column("updated_by")]
        public string UpdatedBy {get; set;}
        /// <summary>
        /// 变更编号
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("log_id")]
        public long LogId {get; set;}
        /// <summary>
        /// 家庭成员编号
        /// </summary>
        [Column("person_id")]
        public string PersonId {get; set;}
        /// <summary>
        /// 事件类型
        /// </summary>
        [Column("audit_code")]
        public string AuditCode {get; set;}
        /// <summary>
        /// 事件操作人
        /// </summary>
        [Column("event_actor")]
        public string EventActor {get; set;}
        /// <summary>
        /// 老值
        /// </summary>
        [Column("old_value")]
        public string OldValue {get; set;}
        /// <summary>
        /// 新值
        /// </summary>
        [Column("new_value")]
        public string NewValue {get; set;}

        /// <summary>
        /// Assigned only through GetInstance, and Clone passes it on. The parameterless constructor
        /// leaves it null, and on such an instance the Contains calls in the SQL builders throw
        /// NullReferenceException.
        /// </summary>
        private string ProviderName{get;set;}
        #endregion

        #region 对象实例
        /// <summary>
        /// 创建默认实例
        /// </summary>
        public FamilyPersonLogEntity()
        {
        }
        /// <summary>
        /// 创建指定数据库实例
        /// </summary>
        /// <var name="providerName">指定数据库类型。通过DatabaseProvider.GetProviderName()获取。</param>
        public static FamilyPersonLogEntity GetInstance(string providerName)
        {
            // The object initializer can set the private provider name because this code is inside
            // the class. It is the only assignment, so any instance that builds SQL must come from
            // here or from Clone.
            return new FamilyPersonLogEntity(){ProviderName = providerName};
        }

        /// <summary>
        /// 复制参数指定实例的内容拷贝到当前实例中。
        /// </summary>
        /// <var name="source">源实例，从此实例中复制内容到当前实例中。</param>
        public virtual void CopyFrom(FamilyPersonLogEntity source)
        {
            // The one-argument form always includes the created/updated system fields.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 复制参数指定实例的内容拷贝到当前实例中。
        /// </summary>
        /// <var name="source">源实例，从此实例中复制内容到当前实例中。</param>
        /// <var name="includeSystemFields">是否包含系统字段</param>
        public virtual void CopyFrom(FamilyPersonLogEntity source, bool includeSystemFields)
        {
            // The check runs before any assignment, so a null source leaves this instance
            // untouched.
            if(source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }
            // LogId is copied as well, so the target names the same log row as the source.
            this.LogId = source.LogId;
            this.PersonId = source.PersonId;
            this.AuditCode = source.AuditCode;
            this.EventActor = source.EventActor;
            this.OldValue = source.OldValue;
            this.NewValue = source.NewValue;

            // When false, the target keeps its own four system values; on a fresh instance the two
            // DateTime fields stay at DateTime.MinValue and the two user fields stay null.
            if(includeSystemFields)
            {
                this.CreatedDatetime = source.CreatedDatetime;
                this.CreatedBy = source.CreatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
            }
        }
        #endregion

        #region 数据库SQL
        /// <summary>
        /// 查询数据的基础Sql语句
        /// </summary>
        public override string GetSelectFrom()
        {
            // Contains is an ordinal, case-sensitive substring test, and MySql is tested first, so
            // a name containing both words takes the MySql branch.
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectFromByMySql();
            }
            else if(ProviderName.Contains("SqlServer"))
            {
                return GetSelectFromByBySqlServer();
            }
            else {
                // Any provider name containing neither word ends here, with the name appended to
                // the message.
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        
        public string GetSelectFromByMySql()
        {
            // Lists the same ten columns in the same order as DB_NAME_FIELDS and ends without a
            // WHERE clause.
            return " select created_datetime,created_by,updated_datetime,updated_by,log_id,person_id,audit_code,event_actor,old_value,new_value from family_person_log   ";
        }
        
        public string GetSelectFromByBySqlServer()
        {
            // The same query as the MySql text plus with(nolock), which in SQL Server reads
            // without shared locks and can return uncommitted rows.
            return " select created_datetime,created_by,updated_datetime,updated_by,log_id,person_id,audit_code,event_actor,old_value,new_value from family_person_log  with(nolock) ";
        }

        /// <summary>
        /// 查询符合条件的记录总数
        /// </summary>
        /// <var name="sqlWhere">条件</param>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectCountFromByMySql(sqlWhere);
            }
            else if(ProviderName.Contains("SqlServer"))
            {
                return GetSelectCountFromBySqlServer(sqlWhere);
            }
            else {
                 throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            // sqlWhere is appended verbatim after "where 1=1", so a condition must begin with a
            // connective such as "and"; an empty or null sqlWhere counts every row.
            return " select count(*) from family_person_log   where 1=1 " + sqlWhere;
        }
        
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            // Same count as the MySql form, with the nolock hint on the table.
            return " select count(*) from family_person_log  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// 查询前N条数据
        /// </summary>
        /// <var name="limit">查询结果的记录数</param>
        /// <var name="start">查询结果的起始位置编号，数值起始为1</param>
        /// <var name="orderby">排序的字段名，如Code。</param>
        /// <var name="orderbytag">排序方式，asc表示升序，desc表示降序。</param>
        /// <var name="sqlWhere">条件</param>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if(ProviderName.Contains("MySql"))
            {
                // Arguments are passed through unchanged; each builder checks the sort column and
                // direction on its own.
                return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            }
            else if(ProviderName.Contains("SqlServer"))
            {
                return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            }
            else {
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only "desc" in exact lowercase, after trimming, keeps descending order; null, "DESC"
            // or any other text becomes "asc". A padded " desc " passes and is inserted with its
            // spaces.
            if(string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // The sort column must equal one entry of DB_NAME_FIELDS exactly, for example "log_id"
            // and not "LogId"; anything else, or empty, falls back to log_id.
            if(string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_LOG_ID;
            // 1-based page. With limit 50 and start 2, skip is 50, and the page covers num 51 to
            // 100.
            int skip = limit * (start - 1);
            // row_number() numbers only the rows that pass sqlWhere, so page boundaries follow the
            // filter. The outer "order by num" keeps the chosen sort, and LIMIT 0 returns no rows.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_PERSON_LOG}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if(string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if(string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_LOG_ID;
            // With limit 0 or below, TOP is left out. For limit 0 the lower bound limit * (start -
            // 1) is also 0, so every filtered row comes back.
            string top = limit > 0 ? $"top {limit}" : "";
            // The skip is computed inline: limit 20 and start 3 give "num> 40" with top 20, which
            // is row numbers 41 to 60.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_PERSON_LOG}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 获取当前实体的深表副本。
        /// </summary>
        public FamilyPersonLogEntity Clone()
        {
            // The copy gets the same provider name, so it builds the same SQL as this instance.
            FamilyPersonLogEntity entity = GetInstance(ProviderName);
            // The one-argument CopyFrom includes the system fields. Every property is a string,
            // long or DateTime, and strings are immutable, so later changes to either instance do
            // not reach the other.
            entity.CopyFrom(this);
            return entity;
        }
        #endregion
    }
}
