/*
 * Maps security_actor_group rows, each pairing an actor name with a group name plus audit columns.
 * Produces raw SQL for select, count and paged select in MySQL or SQL Server form. The dialect is
 * chosen at call time from the provider name stored by GetInstance. The paging builders use the
 * column list constant both as the select list and for the sort-column check. CopyFrom copies the
 * pair with or without the audit columns, and Clone combines GetInstance and CopyFrom.
 */
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Security.Entity
{
    /// -------------------------
    /// The table entity of security_actor_group
    /// -------------------------
    [TypeScriptAttribute]
    [Table("security_actor_group")]
    public class SecurityActorGroupEntity : EntityBase<SecurityActorGroupEntityKey>
    {
    // Const fields begin...

        public const string CREATED_DATETIME = "CreatedDatetime";
        /// <summary>
        /// Property names and column names are kept as constants in parallel pairs, so SQL can be
        /// composed without literal names.
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        public const string UPDATED_BY = "UpdatedBy";
        public const string ACTOR_NAME = "ActorName";
        public const string GROUP_NAME = "GroupName";
        public const string DB_NAME_SECURITY_ACTOR_GROUP = "security_actor_group";
        /// <summary>
        /// Used as the select list in the paging queries and as the text that orderby must appear
        /// in. The GetSelectFrom builders repeat these six names literally.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,actor_name,group_name";
        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        public const string DB_UPDATED_BY = "updated_by";
        public const string DB_ACTOR_NAME = "actor_name";
        public const string DB_GROUP_NAME = "group_name";

    // Const fields end...

    //------Constructor begin------

        public SecurityActorGroupEntity()
        {
        }

    //------Constructor end------

    // System columns begin...

        /// <summary>
        /// 入库时间
        /// </summary>
        [Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }

        /// <summary>
        /// 入库人员
        /// </summary>
        [Column("created_by")]
        public string? CreatedBy { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        [Column("updated_datetime")]
        public DateTime UpdatedDatetime { get; set; }

        /// <summary>
        /// 更新人员
        /// </summary>
        [Column("updated_by")]
        public string? UpdatedBy { get; set; }

    // System columns end...

    //Service columns begin...

        /// <summary>
        /// 账户
        /// </summary>
        [Column("actor_name")]
        public string ActorName { get; set; }

        /// <summary>
        /// 组户
        /// </summary>
        [Column("group_name")]
        public string GroupName { get; set; }

    //Service columns end...

        #region Extended Method

        private string ProviderName { get; set; }

        /// <summary>
        /// Sets the private provider name that every dispatcher below needs. Instances from the
        /// bare constructor cannot build SQL.
        /// </summary>
        public static SecurityActorGroupEntity GetInstance(string providerName)
        {
            return new SecurityActorGroupEntity{
                ProviderName = providerName
            };
        }

        /// <summary>
        /// 复制其它实体类属性到当前类(包含系统属性)
        /// </summary>
        /// <param name="source">数据来源实体</param>
        public virtual void CopyFrom(SecurityActorGroupEntity source)
        {
            // Passes true, so the audit columns are included.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 复制其它实体类属性到当前类(可选是否同时包含系统属性)
        /// </summary>
        /// <param name="source">数据来源实体</param>
        /// <param name="includeSystemFields">是否同时复制系统属性,默认包含</param>
        public virtual void CopyFrom(SecurityActorGroupEntity source, bool includeSystemFields)
        {
            // A null source is rejected with NullReferenceException before any value is written.
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // Actor and group names are the only business columns here. Without system fields, a
            // copy moves just this pair.
            this.ActorName = source.ActorName;
            this.GroupName = source.GroupName;

            // Returning here keeps this entity's own created and updated values.
            if (!includeSystemFields)
            {
                return;
            }

            this.CreatedDatetime = source.CreatedDatetime;
            this.CreatedBy = source.CreatedBy;
            this.UpdatedDatetime = source.UpdatedDatetime;
            this.UpdatedBy = source.UpdatedBy;
        }

        public override string GetSelectFrom()
        {
            // Checks MySql before SqlServer, case-sensitively. Other provider names throw
            // NotSupportedException.
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectFromByMySql();
            }
            else if(ProviderName.Contains("SqlServer"))
            {
                return GetSelectFromByBySqlServer();
            }
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }

        public string GetSelectFromByMySql()
        {
            // No where clause is included, and the trailing spaces keep any clause a caller
            // appends apart from the table name.
            return " select created_datetime,created_by,updated_datetime,updated_by,actor_name,group_name from " + "security_actor_group" +
             "   " ;
        }

        public string GetSelectFromByBySqlServer()
        {
            // Differs from the MySQL text only by the with(nolock) table hint.
            return " select created_datetime,created_by,updated_datetime,updated_by,actor_name,group_name from " + "security_actor_group" +
             "  with(nolock) " ;
        }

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
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }

        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            // Because 1=1 always holds, an empty sqlWhere counts the whole table. Otherwise each
            // added condition starts with and.
            return " select count(*) from " + "security_actor_group" +
            "   where 1=1 " + sqlWhere;
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from " + "security_actor_group" +
            "  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// Passes the paging arguments unchanged to the builder for the detected dialect.
        /// </summary>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            }
            else if(ProviderName.Contains("SqlServer"))
            {
                return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            }
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }

        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only desc, ignoring surrounding spaces, keeps descending order. Anything else
            // becomes asc.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // Empty or unrecognized sort columns fall back to actor_name for the row numbering.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_ACTOR_NAME;
            // For limit 25 and start 2, skip is 25, so LIMIT 25 returns rows 26 to 50.
            int skip = limit * (start - 1);
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_ACTOR_GROUP}   where 1=1 {sqlWhere} ) a where num> { skip } order by num LIMIT {limit} ";
        }

        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_ACTOR_NAME;
            // The top clause is emitted only for a positive limit. Otherwise every row above the
            // skip bound is returned.
            string top = limit > 0 ? $"top {limit}" : "";
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_ACTOR_GROUP}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// The copy gets the same provider name and all six column values.
        /// </summary>
        public SecurityActorGroupEntity Clone()
        {
            var tmp = GetInstance(ProviderName);
            tmp.CopyFrom(this);
            return tmp;
        }
        #endregion
    }
}
