/*
 * Maps rows of the security_master table and builds raw SQL to read them. The business columns are
 * category, subcategory and code item columns, local and English descriptions, a string value, an
 * integer order_by, a valid_indc string and a remark, alongside four created and updated audit
 * columns. As with the other entities, GetInstance must set the provider name before any
 * Get...From call; each such call dispatches to MySQL or SQL Server text. The paged query sorts by
 * master_category by default. The order_by column is ordinary data and has nothing to do with the
 * orderby sort parameter of the paged builders.
 */
using System;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.Security.Entity
{
    [TypeScriptAttribute]
    [Table("security_master")]
    public class SecurityMasterEntity : EntityBase<SecurityMasterEntityKey>
    {

        #region  Constant

        /// <summary>
        /// Property-name constants, one per mapped column. The DB_ constants give the column names
        /// used in SQL text.
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";

        public const string CREATED_BY = "CreatedBy";

        public const string UPDATED_DATETIME = "UpdatedDatetime";

        public const string UPDATED_BY = "UpdatedBy";

        public const string MASTER_CATEGORY = "MasterCategory";

        public const string MASTER_SUBCATEGORY = "MasterSubcategory";

        public const string MASTER_CODE_ITEM = "MasterCodeItem";

        public const string LOCAL_DESCRIPTION = "LocalDescription";

        public const string ENG_DESCRIPTION = "EngDescription";

        public const string VALUE = "Value";

        public const string ORDER_BY = "OrderBy";

        public const string VALID_INDC = "ValidIndc";

        public const string REMARK = "Remark";

        public const string DB_NAME_SECURITY_MASTER = "security_master";
        /// <summary>
        /// Used as the select list of the paged query and as the text a requested sort column is
        /// checked against. It includes order_by, so that column can itself be chosen as the sort
        /// column.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,master_category,master_subcategory,master_code_item,local_description,eng_description,value,order_by,valid_indc,remark";
        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        public const string DB_UPDATED_BY = "updated_by";
        public const string DB_MASTER_CATEGORY = "master_category";
        public const string DB_MASTER_SUBCATEGORY = "master_subcategory";
        public const string DB_MASTER_CODE_ITEM = "master_code_item";
        public const string DB_LOCAL_DESCRIPTION = "local_description";
        public const string DB_ENG_DESCRIPTION = "eng_description";
        public const string DB_VALUE = "value";
        public const string DB_ORDER_BY = "order_by";
        public const string DB_VALID_INDC = "valid_indc";
        public const string DB_REMARK = "remark";

        #endregion

        public SecurityMasterEntity()
        {
            
        }

        /// <summary>
        /// Both audit timestamps are non-nullable and default to DateTime.MinValue on a new
        /// instance.
        /// </summary>
        [Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }


        [Column("created_by")]
        public string CreatedBy { get; set; }


        [Column("updated_datetime")]
        public DateTime UpdatedDatetime { get; set; }


        [Column("updated_by")]
        public string UpdatedBy { get; set; }


        [Column("master_category")]
        public string MasterCategory { get; set; }


        [Column("master_subcategory")]
        public string MasterSubcategory { get; set; }


        [Column("master_code_item")]
        public string MasterCodeItem { get; set; }


        [Column("local_description")]
        public string LocalDescription { get; set; }


        [Column("eng_description")]
        public string EngDescription { get; set; }


        [Column("value")]
        public string Value { get; set; }


        /// <summary>
        /// A non-nullable int, so it reads 0 when never set.
        /// </summary>
        [Column("order_by")]
        public int OrderBy { get; set; }


        [Column("valid_indc")]
        public string ValidIndc { get; set; }


        [Column("remark")]
        public string Remark { get; set; }

        //#####################################################################

        private string ProviderName { get; set; }

        /// <summary>
        /// Records the provider name that the SQL builders branch on. Instances made any other way
        /// have no provider and cannot build SQL.
        /// </summary>
        public static SecurityMasterEntity GetInstance(string providerName)
        {
            return new SecurityMasterEntity() { ProviderName = providerName };
        }

        public virtual void CopyFrom(SecurityMasterEntity source)
        {
            CopyFrom(source, true);
        }

        /// <summary>
        /// A null source throws NullReferenceException before anything is copied. The nine business
        /// fields are always copied, while the four audit fields are copied only when
        /// includeSystemFields is true.
        /// </summary>
        public virtual void CopyFrom(SecurityMasterEntity source, bool includeSystemFields)
        {
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            MasterCategory = source.MasterCategory;
            MasterSubcategory = source.MasterSubcategory;
            MasterCodeItem = source.MasterCodeItem;
            LocalDescription = source.LocalDescription;
            EngDescription = source.EngDescription;
            Value = source.Value;
            OrderBy = source.OrderBy;
            ValidIndc = source.ValidIndc;
            Remark = source.Remark;
            
            if (includeSystemFields)
            {

                CreatedDatetime = source.CreatedDatetime;
                CreatedBy = source.CreatedBy;
                UpdatedDatetime = source.UpdatedDatetime;
                UpdatedBy = source.UpdatedBy;

            }

        }


        /// <summary>
        /// Tests "MySql" before "SqlServer" with a case-sensitive substring match. An unmatched
        /// name throws NotSupportedException carrying that name.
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
// index nolock;    security_master.GetSelectFrom
            return @" select created_datetime,created_by,updated_datetime,updated_by,master_category,master_subcategory,master_code_item,local_description,eng_description,value,order_by,valid_indc,remark from security_master   "
            ;
        }
        /// <summary>
        /// Same column list as the MySQL text, plus the with(nolock) hint, which reads without
        /// shared locks and can see uncommitted data.
        /// </summary>
        public string GetSelectFromByBySqlServer()
        {
// nolock index;    security_master.GetSelectFrom
            return @" select created_datetime,created_by,updated_datetime,updated_by,master_category,master_subcategory,master_code_item,local_description,eng_description,value,order_by,valid_indc,remark from security_master  with(nolock) "
            ;
        }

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
        /// <summary>
        /// The where 1=1 lets sqlWhere be appended directly, so it must be empty or start with a
        /// connector such as " and ...".
        /// </summary>
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
// index nolock;    security_master.GetSelectCountFrom
            return @" select count(*) from security_master   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
// nolock index;    security_master.GetSelectCountFrom
            return @" select count(*) from security_master  with(nolock) where 1=1 " + sqlWhere;
        }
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
            // index nolock;    security_master.GetSelectTopFrom

            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // A tag that is not lowercase "desc" after trimming becomes "asc". An empty orderby,
            // or one not occurring in the DB_NAME_FIELDS text, becomes master_category.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_MASTER_CATEGORY;

            // start is a 1-based page number. Example: limit 50 and start 1 give skip 0 and rows 1
            // to 50, while start 4 gives skip 150 and rows 151 to 200.
            int skip = limit * (start - 1);

            return $@" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_MASTER}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";

        }
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // nolock index;    security_master.GetSelectTopFrom

            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_MASTER_CATEGORY;

            // When limit is 0 or less no top clause is emitted, and with limit 0 the num > 0
            // filter keeps every row. Otherwise top limit caps the rows after the skipped ones.
            string top = limit > 0 ? $@"top {limit}" : "";
            return $@" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_MASTER}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";

        }

        /// <summary>
        /// Builds a new instance with the same provider name, then copies business and audit fields
        /// through the one-argument CopyFrom.
        /// </summary>
        public SecurityMasterEntity Clone()
        {
            SecurityMasterEntity retVal = GetInstance(ProviderName);
            retVal.CopyFrom(this);
            return retVal;
        }

    }

}
