/*
 * Maps the security_help_function_feature table, whose rows carry a function name, a group code
 * and an integer sort number, and builds SELECT text for it for MySQL or SQL Server. GetInstance
 * binds a provider name, and the three public query builders check that name to choose a dialect
 * method. The dialect methods produce a plain select, a count and a row_number page. The SQL
 * Server versions add with(nolock) and page with top instead of LIMIT. The sort column of a page
 * is first checked against DB_NAME_FIELDS by IsFieldList. CopyFrom and Clone copy column values,
 * and the audit columns are optional.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.Security.Entity
{
/// <summary>
/// SecurityHelpFunctionFeatureEntity
/// </summary>
    [TypeScript]
    [Table("security_help_function_feature")]
    public class SecurityHelpFunctionFeatureEntity : ViewEntityBase
    {
        #region 构造函数

        /// <summary>
        /// ProviderName stays null here because only code inside the class can set it, which
        /// GetInstance does.
        /// </summary>
        public SecurityHelpFunctionFeatureEntity() { }
        #endregion
        //
        // Summary:
        //       HelpFunctionFeatureId 主键
        [Key]
        [Column("help_function_feature_id")]
        public string HelpFunctionFeatureId { get; set; }

        //
        // Summary:
        //       FunctionName 
        [Column("function_name")]
        public string FunctionName { get; set; }

        //
        // Summary:
        //       GroupCode 关于系统功能点的分组
        [Column("group_code")]
        public string GroupCode { get; set; }

        //
        // Summary:
        //       SortNo 排序号
        [Column("sort_no")]
        public int SortNo { get; set; }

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
        /// Property-name constants, one for each mapped property and in the same order.
        /// </summary>
        public const string HELP_FUNCTION_FEATURE_ID = "HelpFunctionFeatureId";
        public const string FUNCTION_NAME = "FunctionName";
        public const string GROUP_CODE = "GroupCode";
        public const string SORT_NO = "SortNo";
        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string CREATED_BY = "CreatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        public const string UPDATED_BY = "UpdatedBy";
        /// <summary>
        /// SQL names for the table and its columns. DB_NAME_FIELDS serves both as the paging select
        /// list and as the set of names allowed for ordering, so a column added to the table must
        /// also go into it, into the hand-written select texts and into CopyFrom.
        /// </summary>
        public const string DB_NAME_SECURITY_HELP_FUNCTION_FEATURE = "security_help_function_feature"; 
        public const string DB_NAME_FIELDS = "help_function_feature_id,function_name,group_code,sort_no,created_datetime,created_by,updated_datetime,updated_by"; 
        public const string DB_HELP_FUNCTION_FEATURE_ID = "help_function_feature_id"; 
        public const string DB_FUNCTION_NAME = "function_name"; 
        public const string DB_GROUP_CODE = "group_code"; 
        public const string DB_SORT_NO = "sort_no"; 
        public const string DB_CREATED_DATETIME = "created_datetime"; 
        public const string DB_CREATED_BY = "created_by"; 
        public const string DB_UPDATED_DATETIME = "updated_datetime"; 
        public const string DB_UPDATED_BY = "updated_by"; 
        /// <summary>
        /// CopyFrom leaves this value alone, so a target instance keeps whichever provider it was
        /// created with.
        /// </summary>
        private string ProviderName { get; set; }
/// <summary>
/// Builds an instance bound to a provider name; the query builders read ProviderName, so instances
/// from the plain constructor throw a NullReferenceException when any of the
/// provider-dispatching query methods is called.
/// </summary>
public static SecurityHelpFunctionFeatureEntity GetInstance(string providerName)
        {
            return new SecurityHelpFunctionFeatureEntity() { ProviderName = providerName };
        }
        /// <summary>
        /// Passes true, so the created and updated fields are copied too.
        /// </summary>
        public virtual void CopyFrom(SecurityHelpFunctionFeatureEntity source)
        {
            CopyFrom(source, true);
        }

        /// <summary>
        /// Throws when source is null. The audit fields are copied only when the flag is true.
        /// </summary>
        public virtual void CopyFrom(SecurityHelpFunctionFeatureEntity source, bool includeSystemFields)
        {
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // The key HelpFunctionFeatureId is copied unconditionally, and SortNo, an int, is
            // copied by value.
            this.HelpFunctionFeatureId = source.HelpFunctionFeatureId;
            this.FunctionName = source.FunctionName;
            this.GroupCode = source.GroupCode;
            this.SortNo = source.SortNo;
            if (includeSystemFields)
            {
                this.CreatedDatetime = source.CreatedDatetime;
                this.CreatedBy = source.CreatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
            }
        }

        /// <summary>
        /// Uses a case-sensitive substring match with MySql checked before SqlServer. A provider
        /// name that matches neither throws NotSupportedException naming that provider.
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
            // The column list here is spelled out instead of taken from DB_NAME_FIELDS, so both
            // lists must name the same columns in the same order.
            return $" select help_function_feature_id,function_name,group_code,sort_no,created_datetime,created_by,updated_datetime,updated_by from security_help_function_feature   ";
        }
        public string GetSelectFromByBySqlServer()
        {
            // Identical to the MySQL text apart from the with(nolock) hint, which tells SQL Server
            // to read without taking shared locks.
            return $" select help_function_feature_id,function_name,group_code,sort_no,created_datetime,created_by,updated_datetime,updated_by from security_help_function_feature  with(nolock) " ;

        }


        /// <summary>
        /// The caller's sqlWhere follows "where 1=1" as is. An empty string counts the whole table,
        /// and anything else has to begin with "and" or another connective.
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
            return $" select count(*) from security_help_function_feature   where 1=1 {sqlWhere}";
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return $" select count(*) from security_help_function_feature  with(nolock) where 1=1 {sqlWhere}";
        }

        /// <summary>
        /// limit is the page size and start the page number. The sort arguments are passed on raw,
        /// and each dialect method checks them.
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
            // Sort direction becomes desc only for the word desc written in lowercase, with spaces
            // allowed around it; "DESC", "Desc", an empty string or null all become asc.
            if (string.IsNullOrEmpty(orderbytag)||orderbytag.Trim()!="desc") orderbytag = "asc";
            // A sort spec that is empty or names anything other than known columns falls back to
            // the key help_function_feature_id; "group_code,sort_no" is kept as given.
            if (string.IsNullOrEmpty(orderby)||!IsFieldList(orderby)) orderby = DB_HELP_FUNCTION_FEATURE_ID;
            // Offset for a 1-based page: limit 10 and start 2 give skip = 10, returning rows 11 to
            // 20.
            int skip = limit * (start - 1);
            // row_number numbers the filtered rows in the requested order, the outer query drops
            // the numbers up to skip, and LIMIT cuts one page. limit 0 therefore produces LIMIT 0
            // and an empty page.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_HELP_FUNCTION_FEATURE}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} " ;
        }

        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
          if (string.IsNullOrEmpty(orderbytag)||orderbytag.Trim()!="desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby)||!IsFieldList(orderby)) orderby = DB_HELP_FUNCTION_FEATURE_ID;
            // A limit of zero or less drops the top clause, so nothing bounds the page size. With
            // limit 0 the offset is also 0, so every matching row is returned.
            string top= limit>0? $"top {limit}":"" ;
            // The outer query orders by num, so rows follow the computed row numbers.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_HELP_FUNCTION_FEATURE}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";

        }


        
        /// <summary>
        /// Splits the value on commas, and each part must match one of the DB_NAME_FIELDS names
        /// exactly, case included. "sort_no" passes, "sort_no desc" and "group_code, sort_no" fail
        /// because of the space, and "Sort_No" fails on case.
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
        /// The clone keeps ProviderName, so it can build queries.
        /// </summary>
        public SecurityHelpFunctionFeatureEntity Clone()
        {
            // GetInstance carries over the private provider value, and CopyFrom(this) copies every
            // column, the audit fields included.
            SecurityHelpFunctionFeatureEntity x = GetInstance(ProviderName);
            x.CopyFrom(this);
            return x;
        }
        }
}
