/*
 * Maps the security_help_function table to an entity and builds SELECT text for it for either
 * MySQL or SQL Server. GetInstance stores a provider name, and GetSelectFrom, GetSelectCountFrom
 * and GetSelectTopFrom test that name to pick the matching dialect method. The two dialects differ
 * in the SQL Server with(nolock) hint and in paging, which uses LIMIT on MySQL and top on SQL
 * Server. Paging numbers the filtered rows with row_number over a sort column that IsFieldList
 * checks against DB_NAME_FIELDS, then keeps the rows past the page offset. CopyFrom and Clone move
 * column values between instances, and the audit columns can be left out.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.Security.Entity
{
/// <summary>
/// SecurityHelpFunctionEntity
/// </summary>
    [TypeScript]
    [Table("security_help_function")]
    public class SecurityHelpFunctionEntity : ViewEntityBase
    {
        #region 构造函数

        /// <summary>
        /// Leaves ProviderName null; its setter is private, so only code inside this class, such as
        /// GetInstance, can give it a value.
        /// </summary>
        public SecurityHelpFunctionEntity() { }
        #endregion
        //
        // Summary:
        //       HelpFunctionId 主键
        [Key]
        [Column("help_function_id")]
        public string HelpFunctionId { get; set; }

        //
        // Summary:
        //       FunctionName 
        [Column("function_name")]
        public string FunctionName { get; set; }

        //
        // Summary:
        //       Intro 
        [Column("intro")]
        public string Intro { get; set; }

        //
        // Summary:
        //       EnabledIndc 
        [Column("enabled_indc")]
        public string EnabledIndc { get; set; }

        //
        // Summary:
        //       CreatedDatetime 
        [Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }

        //
        // Summary:
        //       CreatedBy 
        [Column("created_by")]
        public string CreatedBy { get; set; }

        //
        // Summary:
        //       UpdatedDatetime 
        [Column("updated_datetime")]
        public DateTime UpdatedDatetime { get; set; }

        //
        // Summary:
        //       UpdatedBy 
        [Column("updated_by")]
        public string UpdatedBy { get; set; }

        /// <summary>
        /// Each constant holds the C# property name of one mapped column, in the same order as the
        /// properties above.
        /// </summary>
        public const string HELP_FUNCTION_ID = "HelpFunctionId";
        public const string FUNCTION_NAME = "FunctionName";
        public const string INTRO = "Intro";
        public const string ENABLED_INDC = "EnabledIndc";
        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string CREATED_BY = "CreatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        public const string UPDATED_BY = "UpdatedBy";
        /// <summary>
        /// Table and column names as written in the SQL. DB_NAME_FIELDS is both the select list of
        /// the paging queries and the set of names IsFieldList accepts, so a new column must be
        /// added here as well as to the spelled-out select texts and to CopyFrom.
        /// </summary>
        public const string DB_NAME_SECURITY_HELP_FUNCTION = "security_help_function"; 
        public const string DB_NAME_FIELDS = "help_function_id,function_name,intro,enabled_indc,created_datetime,created_by,updated_datetime,updated_by"; 
        public const string DB_HELP_FUNCTION_ID = "help_function_id"; 
        public const string DB_FUNCTION_NAME = "function_name"; 
        public const string DB_INTRO = "intro"; 
        public const string DB_ENABLED_INDC = "enabled_indc"; 
        public const string DB_CREATED_DATETIME = "created_datetime"; 
        public const string DB_CREATED_BY = "created_by"; 
        public const string DB_UPDATED_DATETIME = "updated_datetime"; 
        public const string DB_UPDATED_BY = "updated_by"; 
        /// <summary>
        /// CopyFrom does not copy this value, so copying into an instance keeps that instance's own
        /// provider.
        /// </summary>
        private string ProviderName { get; set; }
/// <summary>
/// Builds an instance bound to a provider name; the query builders below read ProviderName, so
/// instances made with the plain constructor throw a NullReferenceException when
/// GetSelectFrom, GetSelectCountFrom or GetSelectTopFrom is called.
/// </summary>
public static SecurityHelpFunctionEntity GetInstance(string providerName)
        {
            return new SecurityHelpFunctionEntity() { ProviderName = providerName };
        }
        /// <summary>
        /// Full copy: it passes true, so the four audit fields come across as well.
        /// </summary>
        public virtual void CopyFrom(SecurityHelpFunctionEntity source)
        {
            CopyFrom(source, true);
        }

        /// <summary>
        /// Throws when source is null. The audit fields are copied only when the flag is true.
        /// </summary>
        public virtual void CopyFrom(SecurityHelpFunctionEntity source, bool includeSystemFields)
        {
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // The key HelpFunctionId is copied along with the other business columns, so the
            // target takes on the source's identity.
            this.HelpFunctionId = source.HelpFunctionId;
            this.FunctionName = source.FunctionName;
            this.Intro = source.Intro;
            this.EnabledIndc = source.EnabledIndc;
            if (includeSystemFields)
            {
                this.CreatedDatetime = source.CreatedDatetime;
                this.CreatedBy = source.CreatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
            }
        }

        /// <summary>
        /// The provider test is a case-sensitive substring match and MySql is tried first, so a
        /// name containing both words gets the MySQL text. A name containing neither word throws
        /// NotSupportedException, with the given name in its message.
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
            // An unfiltered select whose column list is written out instead of taken from
            // DB_NAME_FIELDS; keep both lists alike, column for column.
            return $" select help_function_id,function_name,intro,enabled_indc,created_datetime,created_by,updated_datetime,updated_by from security_help_function   ";
        }
        public string GetSelectFromByBySqlServer()
        {
            // The same text as the MySQL variant plus the with(nolock) table hint, under which SQL
            // Server reads the table without taking shared locks.
            return $" select help_function_id,function_name,intro,enabled_indc,created_datetime,created_by,updated_datetime,updated_by from security_help_function  with(nolock) " ;

        }


        /// <summary>
        /// sqlWhere is appended unchanged after "where 1=1". An empty string counts every row, and
        /// a non-empty one has to start with a connective such as "and".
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
            return $" select count(*) from security_help_function   where 1=1 {sqlWhere}";
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return $" select count(*) from security_help_function  with(nolock) where 1=1 {sqlWhere}";
        }

        /// <summary>
        /// Paging entry point: limit is the page size and start is the page number. Both dialect
        /// methods clean orderby and orderbytag before using them.
        /// </summary>
        public override string GetSelectTopFrom(int limit,int start, string orderby, string orderbytag, string sqlWhere)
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
            // Only the word desc in lowercase, with any surrounding spaces, keeps descending
            // order: " desc " is kept as given, while "DESC", "Desc" or null become asc.
            if (string.IsNullOrEmpty(orderbytag)||orderbytag.Trim()!="desc") orderbytag = "asc";
            // If the sort spec is not made only of known column names, the order falls back to
            // help_function_id, so row_number always orders by listed columns.
            if (string.IsNullOrEmpty(orderby)||!IsFieldList(orderby)) orderby = DB_HELP_FUNCTION_ID;
            // Rows to skip for a 1-based page number: limit 20 and start 3 give skip = 40, so rows 41
            // to 60 are returned. start 1 or 0 returns from the first row.
            int skip = limit * (start - 1);
            // The inner query numbers the filtered rows 1, 2, 3 in the requested order. The outer
            // query keeps the numbers above skip, and LIMIT takes one page, so limit 0 gives LIMIT
            // 0 and an empty page.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_HELP_FUNCTION}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} " ;
        }

        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
          if (string.IsNullOrEmpty(orderbytag)||orderbytag.Trim()!="desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby)||!IsFieldList(orderby)) orderby = DB_HELP_FUNCTION_ID;
            // With a limit of zero or less the top clause is left out and the page has no size
            // bound. Limit 0 also makes the offset 0, so every matching row comes back.
            string top= limit>0? $"top {limit}":"" ;
            // The outer select orders by num, so the returned rows follow num.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_HELP_FUNCTION}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";

        }


        
        /// <summary>
        /// Returns true only when each comma-separated part exactly equals a column name in
        /// DB_NAME_FIELDS, case included. "intro,function_name" passes, "intro, function_name"
        /// fails on the leading space, and "intro desc" fails as well.
        /// </summary>
        private static bool IsFieldList(string value)
        {
            string[] fields = DB_NAME_FIELDS.Split(',');
            foreach (string part in value.Split(','))
            {
                if (Array.IndexOf(fields, part) < 0) return false;
            }
            return true;
        }

        /// <summary>
        /// The copy keeps ProviderName, so it can build queries.
        /// </summary>
        public SecurityHelpFunctionEntity Clone()
        {
            // GetInstance is the only way to fill the private provider. CopyFrom(this) then copies
            // every column, audit fields included.
            SecurityHelpFunctionEntity x = GetInstance(ProviderName);
            x.CopyFrom(this);
            return x;
        }
        }
}
