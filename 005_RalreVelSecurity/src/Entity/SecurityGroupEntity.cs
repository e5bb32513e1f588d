/*
 * Maps the security_group table and builds plain SQL text to read it on MySQL or SQL Server.
 * GetInstance fixes the provider name. The three overridden query methods test that name and hand
 * off to a MySQL or SQL Server builder, which returns a select, a count or a paged select as a
 * string. Paged queries accept an order column only if it appears in DB_NAME_FIELDS, and they
 * append the caller's filter after a fixed where 1=1. CopyFrom and Clone move column values
 * between instances, and copying the four audit columns is optional.
 */
using System;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace RalreVel.Security.Entity
{
    [TypeScript]
    [Table("security_group")]
    public  class SecurityGroupEntity:ViewEntityBase
    {

            /// <summary>
            /// These are property names, not column names: each string equals the C# property it
            /// names, while the DB_ constants below hold the snake_case column names.
            /// </summary>
            public  const  string CREATED_DATETIME="CreatedDatetime";
            public  const  string CREATED_BY="CreatedBy";
            public  const  string UPDATED_DATETIME="UpdatedDatetime";
            public  const  string UPDATED_BY="UpdatedBy";
            public  const  string GROUP_NAME="GroupName";
            public  const  string GROUP_LOCAL_NAME="GroupLocalName";
            public  const  string GROUP_ENG_NAME="GroupEngName";

            public  const string DB_NAME_SECURITY_GROUP = "security_group";
            /// <summary>
            /// The paged builders use this as their select list and split it on commas as the
            /// whitelist an order column must match. The two literal select strings below repeat it
            /// by hand, so a column change has to be made in both places.
            /// </summary>
            public  const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,group_name,group_local_name,group_eng_name";
            public  const string DB_CREATED_DATETIME= "created_datetime";
            public  const string DB_CREATED_BY= "created_by";
            public  const string DB_UPDATED_DATETIME= "updated_datetime";
            public  const string DB_UPDATED_BY= "updated_by";
            public  const string DB_GROUP_NAME= "group_name";
            public  const string DB_GROUP_LOCAL_NAME= "group_local_name";
            public  const string DB_GROUP_ENG_NAME= "group_eng_name";


		/// <summary>
        /// create instance
        /// </summary>
		public SecurityGroupEntity()
		{
		}
        #region db fields

                /// <summary>
                /// 数据创建时间
                /// </summary>
                [Column("created_datetime")]
                public System.DateTime CreatedDatetime { get; set; }

                /// <summary>
                /// 创建人
                /// </summary>
                [Column("created_by")]
                public string CreatedBy { get; set; }

                /// <summary>
                /// 数据更新时间
                /// </summary>
                [Column("updated_datetime")]
                public System.DateTime UpdatedDatetime { get; set; }

                /// <summary>
                /// 更新人
                /// </summary>
                [Column("updated_by")]
                public string UpdatedBy { get; set; }

                /// <summary>
                /// 用户组
                /// </summary>
                [Key]
                [Column("group_name")]
                public string GroupName { get; set; }


                /// <summary>
                /// 名称
                /// </summary>
                [Column("group_local_name")]
                public string GroupLocalName { get; set; }


                /// <summary>
                /// 用户组
                /// </summary>
                [Column("group_eng_name")]
                public string GroupEngName { get; set; }

        #endregion

        #region static method

        /// <summary>
        /// static method to create instance
        /// </summary>
		public static SecurityGroupEntity GetInstance(string providerName)
        {
            // This initializer is the only place ProviderName is assigned, so any instance that
            // calls the dispatching query methods has to be created here.
            return new SecurityGroupEntity(){ ProviderName = providerName };
        }
        #endregion

        #region clone & copy
        /// <summary>
        /// copy from 
        /// </summary>
        public virtual void CopyFrom(SecurityGroupEntity source)
        {
            // Passing true makes the audit columns come across as well as the three name columns.
            CopyFrom(source,true);
        }

        /// <summary>
        /// copy from 
        /// </summary>
        public virtual void CopyFrom(SecurityGroupEntity source, bool includeSystemFields)
        {
            // The check runs before any assignment, so a null source leaves this instance
            // unchanged.
            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");

            }

            // The other columns are copied here whatever includeSystemFields is.
            this.GroupName = source.GroupName;
            this.GroupLocalName = source.GroupLocalName;
            this.GroupEngName = source.GroupEngName;

            // With false, this instance keeps its own CreatedDatetime, CreatedBy, UpdatedDatetime
            // and UpdatedBy values.
            if (includeSystemFields)
            {
                this.CreatedDatetime = source.CreatedDatetime;
                this.CreatedBy = source.CreatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
            }

        }


        #endregion

        #region SQL方言方法
        /// <summary>
        /// The setter is private and CopyFrom does not copy this value, so copying values into an
        /// instance keeps that instance's own provider.
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// MySql is tested before SqlServer with case-sensitive Contains, so a name containing both
        /// gets the MySQL statement, and a lower-case 'mysql' matches neither.
        /// </summary>
        public override string GetSelectFrom()
        {
           if (ProviderName.Contains("MySql"))
    	   {
    	    	return GetSelectFromByMySql ( );
    	   }
           if (ProviderName.Contains("SqlServer"))
           {
               return GetSelectFromByBySqlServer();
           }
           // A provider name with neither substring ends here. Supporting another database means
           // adding a branch to each of the three dispatching methods.
           throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);

        }
        public  string GetSelectFromByMySql()
        {
            // These are the same columns in the same order as DB_NAME_FIELDS, written out
            // literally, and the statement ends after the table name with no where clause.
            return @" select created_datetime,created_by,updated_datetime,updated_by,group_name,group_local_name,group_eng_name from security_group   ";
        }
        public  string GetSelectFromByBySqlServer()
        {
            // The with(nolock) table hint makes SQL Server read without taking shared locks, so
            // rows from uncommitted transactions can appear in the result.
            return @" select created_datetime,created_by,updated_datetime,updated_by,group_name,group_local_name,group_eng_name from security_group  with(nolock) ";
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
            else{
                        throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
                }
        }
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
           // Because of where 1=1, sqlWhere is appended as is. It should be empty or begin with a
           // connective: ' and group_eng_name is not null' yields ' where 1=1 and group_eng_name
           // is not null'. A null sqlWhere concatenates as an empty string.
           return " select count(*) from security_group   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
           return " select count(*) from security_group  with(nolock) where 1=1 " + sqlWhere;
        }
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (ProviderName.Contains("MySql"))
                {
                    return GetSelectTopFromByMySql(limit, start,orderby ,orderbytag, sqlWhere);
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
            // Only an exact 'desc' after trimming keeps descending order, so null, '' and 'DESC'
            // all become 'asc'. The check trims but the untrimmed value goes into the SQL, so '
            // desc ' keeps its spaces.
            if(string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc" )orderbytag="asc";
            // The order column must equal one of the names in DB_NAME_FIELDS exactly.
            // 'group_local_name' is kept, while the property name 'GroupLocalName' or '
            // group_name' with a space falls back to group_name.
            if(string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0)orderby=DB_GROUP_NAME;
            // start is 1-based. For limit 20 and start 3, skip = 40, so rows 41 to 60 are returned.
            // start 1 gives skip = 0, the first page.
            var skip= limit * (start - 1);

            // row_number() numbers the filtered rows in the requested order, and LIMIT takes one
            // page after skip. The window function needs MySQL 8 or later.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_GROUP}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        /// <summary>
        /// This uses the same normalisation and row numbering as the MySQL builder, but caps the
        /// page with top instead of LIMIT and reads the table with(nolock).
        /// </summary>
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if(string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc" )orderbytag="asc";
            if(string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0)orderby=DB_GROUP_NAME;

            // A limit of 0 or less adds no top clause, so every row after skip is returned.
            string top= (limit>0?$"top {limit}":"");

            // The skip is computed inline here. For limit 10 and start 2, top 10 takes rows
            // numbered 11 to 20. With limit 0 the skip is also 0, so the whole filtered set comes
            // back in order.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_GROUP}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
        #endregion

        /// <summary>
        /// Copies field values into an instance made by GetInstance with this entity's provider
        /// name.
        /// </summary>
        public SecurityGroupEntity Clone()
        {
            // The copy carries the same provider name, so its query methods build SQL for the same
            // database as the original.
            SecurityGroupEntity newClassInstance = GetInstance(ProviderName);
            newClassInstance.CopyFrom(this);
            return newClassInstance;
        }
    }

}
