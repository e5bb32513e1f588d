/*
 * Holds one family_group_manager row (family name, user name, manager and valid flags, a notice
 * text and four audit columns) and builds the read-only SQL text that lists, counts and pages
 * those rows. An instance remembers a provider name given to GetInstance. GetSelectFrom,
 * GetSelectCountFrom and GetSelectTopFrom test that name for "MySql" first and then for
 * "SqlServer", and hand off to the matching dialect builder. CopyFrom moves values between
 * instances and can leave the audit columns alone; Clone combines GetInstance with CopyFrom. The
 * column list is written out in DB_NAME_FIELDS and again in the literal select strings, so any
 * column change has to be made in every place.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// The Table attribute binds the class to family_group_manager, and
    /// DB_NAME_FAMILY_GROUP_MANAGER repeats that name for the paging SQL, so the two have to stay
    /// equal.
    /// </summary>
    [Table("family_group_manager")]
    [TypeScriptAttribute]
    public class FamilyGroupManagerEntity : EntityBase<FamilyGroupManagerEntityKey>
    {
        /// <summary>
        /// ProviderName stays null on an instance made here, so all three query dispatchers throw
        /// NullReferenceException from Contains; use GetInstance when SQL text is needed.
        /// </summary>
        public FamilyGroupManagerEntity() : base()
        {
        }
        /// <summary>
        /// Audit column; CopyFrom copies it only when includeSystemFields is true, together with
        /// CreatedDatetime, UpdatedBy and UpdatedDatetime.
        /// </summary>
        [Column("created_by")]
        public string CreatedBy { get; set; }
        /// <summary>作成日時
        /// </summary>
        [Column("created_datetime")]
        public System.DateTime CreatedDatetime { get; set; }
        /// <summary>ファミリ名
        /// </summary>
        [Column("family_name")]
        public string FamilyName { get; set; }
        /// <summary>管理権フラグ
        /// </summary>
        [Column("manager_indc")]
        public string ManagerIndc { get; set; }
        /// <summary>備考
        /// </summary>
        [Column("notice")]
        public string Notice { get; set; }
        /// <summary>
        /// Audit column; like CreatedBy, it is copied only when includeSystemFields is true.
        /// </summary>
        [Column("updated_by")]
        public string UpdatedBy { get; set; }
        /// <summary>更新日時
        /// </summary>
        [Column("updated_datetime")]
        public System.DateTime UpdatedDatetime { get; set; }
        /// <summary>ユーザー名
        /// </summary>
        [Column("user_name")]
        public string UserName { get; set; }
        /// <summary>有効フラグ
        /// </summary>
        [Column("valid_indc")]
        public string ValidIndc { get; set; }
        /// <summary>
        /// Only GetInstance writes this value, so it stays fixed for the life of the instance and
        /// Clone passes it on.
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// A name containing "MySql" selects the MySQL builders and one containing "SqlServer"
        /// selects the SQL Server builders; with any other name the query methods throw
        /// NotSupportedException.
        /// </summary>
        public static FamilyGroupManagerEntity GetInstance(string providerName)
        {
            return new FamilyGroupManagerEntity { ProviderName = providerName };
        }

        /// <summary>
        /// Full copy, the same as passing true, so this instance's audit columns are overwritten
        /// too.
        /// </summary>
        public virtual void CopyFrom(FamilyGroupManagerEntity source)
        {
            CopyFrom(source, true);
        }

        /// <summary>
        /// The five business columns are always copied and the audit columns only on request. For
        /// example, false copies FamilyName and ValidIndc but keeps this object's CreatedBy and
        /// timestamps. A null source throws before any field is written, which leaves this object
        /// unchanged.
        /// </summary>
        public virtual void CopyFrom(FamilyGroupManagerEntity source, bool includeSystemFields)
        {
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            this.FamilyName = source.FamilyName;
            this.ManagerIndc = source.ManagerIndc;
            this.Notice = source.Notice;
            this.UserName = source.UserName;
            this.ValidIndc = source.ValidIndc;

            if (includeSystemFields)
            {
                this.CreatedBy = source.CreatedBy;
                this.CreatedDatetime = source.CreatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
            }
        }

        /// <summary>
        /// Property-name constants, each equal to the name of its property, for code that refers to
        /// fields by property rather than by column.
        /// </summary>
        public const string CREATED_BY = "CreatedBy" ;

        public const string CREATED_DATETIME = "CreatedDatetime" ;

        public const string FAMILY_NAME = "FamilyName" ;

        public const string MANAGER_INDC = "ManagerIndc" ;

        public const string NOTICE = "Notice" ;

        public const string UPDATED_BY = "UpdatedBy" ;

        public const string UPDATED_DATETIME = "UpdatedDatetime" ;

        public const string USER_NAME = "UserName" ;

        public const string VALID_INDC = "ValidIndc" ;

        public const string DB_NAME_FAMILY_GROUP_MANAGER = "family_group_manager";
        /// <summary>
        /// Select list for the paging queries and the text that orderby is searched in; it lists
        /// the columns in the same order as the literal selects.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_by,created_datetime,family_name,manager_indc,notice,updated_by,updated_datetime,user_name,valid_indc";

        /// <summary>
        /// Column-name constants; DB_FAMILY_NAME is also the fallback sort column for paging.
        /// </summary>
        public const string DB_CREATED_BY = "created_by";
        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_FAMILY_NAME = "family_name";
        public const string DB_MANAGER_INDC = "manager_indc";
        public const string DB_NOTICE = "notice";
        public const string DB_UPDATED_BY = "updated_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        public const string DB_USER_NAME = "user_name";
        public const string DB_VALID_INDC = "valid_indc";
        /// <summary>
        /// Because MySql is tested first, a name that contains both markers gets the MySQL form.
        /// Contains is case-sensitive, so a name such as "mysql" reaches the exception.
        /// </summary>
        public override string GetSelectFrom()
        {
            if (ProviderName.Contains("MySql"))
            {
                return GetSelectFromByMySql();
            }
            else if (ProviderName.Contains("SqlServer"))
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
            return " select created_by,created_datetime,family_name,manager_indc,notice,updated_by,updated_datetime,user_name,valid_indc from family_group_manager   " ;
        }

        public string GetSelectFromByBySqlServer()
        {
            // The SQL Server with(nolock) hint reads without taking shared locks, so uncommitted
            // rows can appear in the result.
            return " select created_by,created_datetime,family_name,manager_indc,notice,updated_by,updated_datetime,user_name,valid_indc from family_group_manager  with(nolock) " ;
        }

        /// <summary>
        /// In both dialects sqlWhere is appended unchanged after "where 1=1", so it must be empty
        /// or start with a connective such as " and ".
        /// </summary>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            if (ProviderName.Contains("MySql"))
            {
                return GetSelectCountFromByMySql(sqlWhere);
            }
            else if (ProviderName.Contains("SqlServer"))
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
            return " select count(*) from family_group_manager   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from family_group_manager  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// start is a 1-based page number and limit is the page size; both dialect builders turn
        /// them into a row_number range.
        /// </summary>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (ProviderName.Contains("MySql"))
            {
                return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            }
            else if (ProviderName.Contains("SqlServer"))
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
            // Only the exact text "desc" after trimming keeps descending order; null, empty or
            // "DESC" all become "asc".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // The sort column has to be found inside DB_NAME_FIELDS by substring search, otherwise
            // family_name is used; "user_name" passes, while "email" falls back.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FAMILY_NAME;

            // Rows to skip: limit 20 with start 3 gives 40, so rows numbered 41 to 60 come back,
            // and start 1 gives 0.
            int skip = limit * (start - 1);

            // row_number numbers the filtered rows from 1 in the chosen order, the outer query
            // keeps the rows past skip in that order, and LIMIT cuts off the page, so limit 0
            // yields no rows.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_GROUP_MANAGER}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }

        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FAMILY_NAME;

            // For limit 0 or below, TOP is left out; with limit 0 the offset is 0 as well, so the
            // whole filtered set is returned.
            string top = limit > 0 ? $"top {limit}" : "";
            // Uses the same numbering as the MySQL form with the offset computed inline: limit 10
            // with start 2 keeps num 11 to 20.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_GROUP_MANAGER}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// 复制一个新的对象。
        /// </summary>
        /// <returns></returns>
        public FamilyGroupManagerEntity Clone()
        {
            // The copy keeps the same provider, so it builds SQL for the same dialect;
            // CopyFrom(this) also carries over the audit columns.
            var result = GetInstance(ProviderName);
            result.CopyFrom(this);
            
            return result;
        }
    }
}
