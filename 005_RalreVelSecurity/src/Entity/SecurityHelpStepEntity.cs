/*
 * Maps the security_help_step table, whose rows hold a step number, title, description, tips and
 * icon, plus a help_function_id column. It builds SELECT text for that table for MySQL or SQL
 * Server. A provider name set through GetInstance is what GetSelectFrom, GetSelectCountFrom and
 * GetSelectTopFrom test to hand off to the matching dialect method. Paging numbers the filtered
 * rows with row_number over a sort column that IsFieldList checks against DB_NAME_FIELDS, then
 * keeps the rows after the page offset, using LIMIT on MySQL and top on SQL Server. CopyFrom and
 * Clone copy the eleven columns between instances, with the four audit columns optional.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.Security.Entity
{
/// <summary>
/// SecurityHelpStepEntity
/// </summary>
    [TypeScript]
    [Table("security_help_step")]
    public class SecurityHelpStepEntity : ViewEntityBase
    {
        #region 构造函数

        /// <summary>
        /// Creates an instance with ProviderName null; its setter is private, and GetInstance is
        /// where the class assigns it.
        /// </summary>
        public SecurityHelpStepEntity() { }
        #endregion
        //
        // Summary:
        //       HelpStepId 主键
        [Key]
        [Column("help_step_id")]
        public string HelpStepId { get; set; }

        //
        // Summary:
        //       HelpFunctionId 
        [Column("help_function_id")]
        public string HelpFunctionId { get; set; }

        //
        // Summary:
        //       StepNo 
        [Column("step_no")]
        public int StepNo { get; set; }

        //
        // Summary:
        //       Title 
        [Column("title")]
        public string Title { get; set; }

        //
        // Summary:
        //       Description 
        [Column("description")]
        public string Description { get; set; }

        //
        // Summary:
        //       Tips 
        [Column("tips")]
        public string Tips { get; set; }

        //
        // Summary:
        //       Icon 
        [Column("icon")]
        public string Icon { get; set; }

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
        /// The C# property name of each mapped column, listed in property order.
        /// </summary>
        public const string HELP_STEP_ID = "HelpStepId";
        public const string HELP_FUNCTION_ID = "HelpFunctionId";
        public const string STEP_NO = "StepNo";
        public const string TITLE = "Title";
        public const string DESCRIPTION = "Description";
        public const string TIPS = "Tips";
        public const string ICON = "Icon";
        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string CREATED_BY = "CreatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        public const string UPDATED_BY = "UpdatedBy";
        /// <summary>
        /// Table and column names as used in the SQL. DB_NAME_FIELDS is the paging select list and
        /// also the whitelist IsFieldList checks sort columns against. When a column is added, it
        /// must be added here, to the written-out select texts and to CopyFrom.
        /// </summary>
        public const string DB_NAME_SECURITY_HELP_STEP = "security_help_step"; 
        public const string DB_NAME_FIELDS = "help_step_id,help_function_id,step_no,title,description,tips,icon,created_datetime,created_by,updated_datetime,updated_by"; 
        public const string DB_HELP_STEP_ID = "help_step_id"; 
        public const string DB_HELP_FUNCTION_ID = "help_function_id"; 
        public const string DB_STEP_NO = "step_no"; 
        public const string DB_TITLE = "title"; 
        public const string DB_DESCRIPTION = "description"; 
        public const string DB_TIPS = "tips"; 
        public const string DB_ICON = "icon"; 
        public const string DB_CREATED_DATETIME = "created_datetime"; 
        public const string DB_CREATED_BY = "created_by"; 
        public const string DB_UPDATED_DATETIME = "updated_datetime"; 
        public const string DB_UPDATED_BY = "updated_by"; 
        /// <summary>
        /// CopyFrom never touches this value, so an instance filled by copying keeps the provider
        /// it was given.
        /// </summary>
        private string ProviderName { get; set; }
/// <summary>
/// Builds an instance bound to a provider name; the query builders read ProviderName, so instances
/// created with the plain constructor throw a NullReferenceException when any of the
/// provider-dispatching query methods is called.
/// </summary>
public static SecurityHelpStepEntity GetInstance(string providerName)
        {
            return new SecurityHelpStepEntity() { ProviderName = providerName };
        }
        /// <summary>
        /// Copies everything, because it passes true for the audit fields.
        /// </summary>
        public virtual void CopyFrom(SecurityHelpStepEntity source)
        {
            CopyFrom(source, true);
        }

        /// <summary>
        /// Throws when source is null. The four audit fields are copied only when
        /// includeSystemFields is true.
        /// </summary>
        public virtual void CopyFrom(SecurityHelpStepEntity source, bool includeSystemFields)
        {
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // All seven business columns are always copied, the key HelpStepId and
            // help_function_id included, so the target ends up with the source's identity. StepNo
            // is an int and is copied by value.
            this.HelpStepId = source.HelpStepId;
            this.HelpFunctionId = source.HelpFunctionId;
            this.StepNo = source.StepNo;
            this.Title = source.Title;
            this.Description = source.Description;
            this.Tips = source.Tips;
            this.Icon = source.Icon;
            if (includeSystemFields)
            {
                this.CreatedDatetime = source.CreatedDatetime;
                this.CreatedBy = source.CreatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
            }
        }

        /// <summary>
        /// The provider name is matched by a case-sensitive substring test, with MySql before
        /// SqlServer. So "SqlServer" chooses SQL Server, "sqlserver" matches neither, and a name
        /// that matches neither throws NotSupportedException.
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
            // The eleven columns are written out here rather than taken from DB_NAME_FIELDS, so
            // any change to one list has to be made in the other.
            return $" select help_step_id,help_function_id,step_no,title,description,tips,icon,created_datetime,created_by,updated_datetime,updated_by from security_help_step   ";
        }
        public string GetSelectFromByBySqlServer()
        {
            // This adds the with(nolock) table hint to the MySQL text, so SQL Server reads the
            // table without shared locks.
            return $" select help_step_id,help_function_id,step_no,title,description,tips,icon,created_datetime,created_by,updated_datetime,updated_by from security_help_step  with(nolock) " ;

        }


        /// <summary>
        /// sqlWhere follows "where 1=1" without any change. Passing an empty string counts all
        /// steps, and a real filter must start with "and", for example " and step_no &gt; 2".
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
            return $" select count(*) from security_help_step   where 1=1 {sqlWhere}";
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return $" select count(*) from security_help_step  with(nolock) where 1=1 {sqlWhere}";
        }

        /// <summary>
        /// Page size in limit and page number in start are passed through unchanged. The dialect
        /// method checks orderby and orderbytag.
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
            // Only "desc", trimmed and in lowercase, gives descending order: " desc" is kept,
            // while "DESC", "descending" or null become asc.
            if (string.IsNullOrEmpty(orderbytag)||orderbytag.Trim()!="desc") orderbytag = "asc";
            // A sort spec that is empty or contains anything but known column names is replaced by
            // help_step_id. "step_no" or "help_function_id,step_no" is kept as given.
            if (string.IsNullOrEmpty(orderby)||!IsFieldList(orderby)) orderby = DB_HELP_STEP_ID;
            // Rows skipped for a 1-based page: limit 5 and start 4 give skip = 15, returning rows 16
            // to 20. A negative start yields a negative offset and no rows are skipped.
            int skip = limit * (start - 1);
            // The inner query gives the filtered rows numbers 1, 2, 3 in the requested order, and
            // the outer query keeps those above skip and takes limit of them. A limit of 0
            // produces LIMIT 0, which MySQL answers with no rows.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_HELP_STEP}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} " ;
        }

        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
          if (string.IsNullOrEmpty(orderbytag)||orderbytag.Trim()!="desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby)||!IsFieldList(orderby)) orderby = DB_HELP_STEP_ID;
            // A limit of zero or less removes the top clause, so the page is unbounded. With limit
            // 0 the offset limit * (start - 1) is 0 as well, and all matching steps are returned.
            string top= limit>0? $"top {limit}":"" ;
            // The outer query orders by the row numbers, so returned order follows them.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_HELP_STEP}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";

        }


        
        /// <summary>
        /// Each comma-separated part must equal a name in DB_NAME_FIELDS, compared ordinally and
        /// case-sensitively. "title,step_no" is accepted, while "title, step_no" is rejected
        /// because of the leading space, and so are "step_no asc" and "Title".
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
        /// The clone keeps ProviderName and can build queries.
        /// </summary>
        public SecurityHelpStepEntity Clone()
        {
            // Only code inside the class can set the private provider, so the copy is created
            // through GetInstance. CopyFrom(this) then copies all eleven columns, because the
            // one-argument form includes the audit fields.
            SecurityHelpStepEntity x = GetInstance(ProviderName);
            x.CopyFrom(this);
            return x;
        }
        }
}
