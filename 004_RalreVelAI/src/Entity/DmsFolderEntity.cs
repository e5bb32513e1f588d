/*
 * Maps rows of the dms_folder table to objects: an identity FolderId, a name and a local name,
 * plus creation and update audit columns. It also builds the SQL Server select text used to read
 * them, and the select builders share DB_NAME_FIELDS and the with(nolock) hint. The paged builder
 * sorts by folder_id unless a listed column is given. CopyFrom copies another instance's values
 * with the audit columns optional, and Clone makes a full copy through it.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.AI.Entity
{
    /**
	* 檔案夾【dms_folder】的業務實體/Entity
	*/
    [TypeScript]
    [Table("dms_folder")]

    public class DmsFolderEntity : EntityBase<int>
    {

        #region Column Name
        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string CREATED_BY = "CreatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        public const string UPDATED_BY = "UpdatedBy";
        public const string FOLDER_ID = "FolderId";
        public const string FOLDER_NAME = "FolderName";
        public const string FOLDER_LOCAL_NAME = "FolderLocalName";
        #endregion

        #region Column DB Name
        public const string DB_NAME_DMS_FOLDER = "dms_folder";
        /// <summary>
        /// Same seven columns and order as the literal in GetSelectFrom; GetSelectTopFrom selects
        /// and validates the sort column against this string.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,folder_id,folder_name,folder_local_name";
        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        public const string DB_UPDATED_BY = "updated_by";
        public const string DB_FOLDER_ID = "folder_id";
        public const string DB_FOLDER_NAME = "folder_name";
        public const string DB_FOLDER_LOCAL_NAME = "folder_local_name";
        #endregion

        /**
        * default constructor
        */
        public DmsFolderEntity() { }
        [Column(DB_CREATED_DATETIME)]
        public DateTime CreatedDatetime { get; set; }
        [Column(DB_CREATED_BY)]
        public string CreatedBy { get; set; }
        [Column(DB_UPDATED_DATETIME)]
        public DateTime UpdatedDatetime { get; set; }
        [Column(DB_UPDATED_BY)]
        public string UpdatedBy { get; set; }
        /// <summary>
        /// FolderId is the primary key and is generated by the database as an identity, so it is 0
        /// on a new instance.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column(DB_FOLDER_ID)]
        public int FolderId { get; set; }
        [Column(DB_FOLDER_NAME)]
        public string FolderName { get; set; }
        [Column(DB_FOLDER_LOCAL_NAME)]
        public string FolderLocalName { get; set; }

        /// <summary>
        /// Returns a fresh, default-valued instance, the same as the parameterless constructor.
        /// </summary>
        public static DmsFolderEntity GetInstance()
        {
            DmsFolderEntity item = new DmsFolderEntity();
            return item;
        }


        /**
         * copy from other entity object
         * @param source the source data to copy from.
         */
        public virtual void CopyFrom(DmsFolderEntity source)
        {
            this.CopyFrom(source, true);
        }

        /**
         * copy from other entity object
         * @param source the source data to copy from.
         * @param includeSystemFields include system columns
         */
        public virtual void CopyFrom(DmsFolderEntity source, bool includeSystemFields)
        {
            // A null source throws before any property of this instance changes.
            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }

            // The id is copied together with both names, so both objects end up with the same key.
            FolderId = source.FolderId;
            FolderName = source.FolderName;
            FolderLocalName = source.FolderLocalName;

            // False keeps this instance's created and updated date and user.
            if (includeSystemFields)
            {
                CreatedDatetime = source.CreatedDatetime;
                CreatedBy = source.CreatedBy;
                UpdatedDatetime = source.UpdatedDatetime;
                UpdatedBy = source.UpdatedBy;
            }
        }



        public override string GetSelectFrom()
        {
            // The with(nolock) hint reads dms_folder without taking shared locks; callers append
            // their own clauses.
            return " select created_datetime,created_by,updated_datetime,updated_by,folder_id,folder_name,folder_local_name from dms_folder  with(nolock) ";
        }
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // The "where 1=1" lets sqlWhere be empty or start with "and".
            return " select count(*) from dms_folder  with(nolock) where 1=1 " + sqlWhere;
        }

        public override string GetSelectTopFrom(int limit, int start, String orderby, String orderbytag, string sqlWhere)
        {
            // Only "desc" after trimming, case-sensitive, sorts descending; anything else sorts
            // ascending.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // An empty sort column or one absent from DB_NAME_FIELDS falls back to folder_id.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_FOLDER_ID;
            string top = limit > 0 ? $"top {limit}" : "";
            // With limit 5 and start 2 the offset is 5, so rows numbered 6 to 10 are returned. A
            // limit of 0 gives no top clause and offset 0, returning every filtered row.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_DMS_FOLDER}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        public DmsFolderEntity Clone()
        {
            // The clone receives every column, id and audit values included, through
            // CopyFrom(this).
            DmsFolderEntity result = new DmsFolderEntity();
            result.CopyFrom(this);
            return result;
        }

    }
}
