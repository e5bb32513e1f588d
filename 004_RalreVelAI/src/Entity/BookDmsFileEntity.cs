/*
 * Maps a row of the book_dms_file table, keyed by the Int32 file_id, onto eight properties and
 * builds the SQL Server statements that read such rows. It derives from EntityBase with an Int32
 * type argument, matching that key. String constants repeat each name as a property name and as a
 * column name. The select, count and paged-select overrides follow the same pattern as the other
 * entities, and CopyFrom and Clone copy values between instances with the four audit fields
 * optional.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;

namespace RalreVel.AI.Entity
{
    /// <summary>
    /// Table:book_dms_file
    /// </summary>
    [Table("book_dms_file")]
    [TypeScript]
    public class BookDmsFileEntity : EntityBase<Int32>
    {

        #region Model
        /// <summary>
        /// Starts with null strings, a FileId of zero and default(DateTime) timestamps.
        /// </summary>
        public BookDmsFileEntity()
        {
        }
        #endregion



        #region properties

        /// <summary>
        /// field:created_datetime
        /// </summary>
        [Column("created_datetime")]
        public System.DateTime CreatedDatetime
        {
            get;
            set;
        }
        /// <summary>
        /// field:created_by
        /// </summary>
        [Column("created_by")]
        public String CreatedBy
        {
            get;
            set;
        }
        /// <summary>
        /// field:updated_datetime
        /// </summary>
        [Column("updated_datetime")]
        public System.DateTime UpdatedDatetime
        {
            get;
            set;
        }
        /// <summary>
        /// field:updated_by
        /// </summary>
        [Column("updated_by")]
        public String UpdatedBy
        {
            get;
            set;
        }
        /// <summary>
        /// field:file_id
        /// </summary>
        [Key]
        [Column("file_id")]
        public Int32 FileId
        {
            // Key attribute without a DatabaseGenerated attribute, unlike the sentence key on
            // AiSentenceEntity; the Int32 type matches the EntityBase<Int32> argument.
            get;
            set;
        }

        /// <summary>
        /// field:upload_name
        /// </summary>
        [Column("upload_name")]
        public String UploadName
        {
            get;
            set;
        }
        /// <summary>
        /// field:file_category
        /// </summary>
        [Column("file_category")]
        public String FileCategory
        {
            get;
            set;
        }
        /// <summary>
        /// field:org_file_name
        /// </summary>
        [Column("org_file_name")]
        public String OrgFileName
        {
            get;
            set;
        }
        #endregion


        #region Method

        /// <summary>
        /// get new entity
        /// </summary>
        public static BookDmsFileEntity GetInstance()
        {
            return new BookDmsFileEntity();
        }

        /// <summary>
        /// copy value
        /// </summary>
        /// <param name="source"></param>
        public virtual void CopyFrom(BookDmsFileEntity source)
        {
            // Forwards with true, so the audit fields are copied as well.
            CopyFrom(source, true);
        }

        /// <summary>
        /// copy value
        /// </summary>
        /// <param name="source"></param>
        public virtual void CopyFrom(BookDmsFileEntity source, Boolean includeSystemFields)
        {

            // Reference check through Object; a null source throws before any property changes.
            if ((Object)source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // FileId is assigned like the other three non-audit properties, so the target
            // afterwards identifies the same file row as the source.
            FileId = source.FileId;
            UploadName = source.UploadName;
            FileCategory = source.FileCategory;
            OrgFileName = source.OrgFileName;
            // Passing false preserves this object's created and updated values.
            if (includeSystemFields)
            {
                CreatedDatetime = source.CreatedDatetime;
                CreatedBy = source.CreatedBy;
                UpdatedDatetime = source.UpdatedDatetime;
                UpdatedBy = source.UpdatedBy;
            }

        }

        /// <summary>
        /// property:CreatedDatetime
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        /// <summary>
        /// property:CreatedBy
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
        /// <summary>
        /// property:UpdatedDatetime
        /// </summary>
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        /// <summary>
        /// property:UpdatedBy
        /// </summary>
        public const string UPDATED_BY = "UpdatedBy";
        /// <summary>
        /// property:FileId
        /// </summary>
        public const string FILE_ID = "FileId";
        /// <summary>
        /// property:UploadName
        /// </summary>
        public const string UPLOAD_NAME = "UploadName";
        /// <summary>
        /// property:FileCategory
        /// </summary>
        public const string FILE_CATEGORY = "FileCategory";
        /// <summary>
        /// property:OrgFileName
        /// </summary>
        public const string ORG_FILE_NAME = "OrgFileName";

        /// <summary>
        /// database table:book_dms_file
        /// </summary>
        public const string DB_NAME_BOOK_DMS_FILE = "book_dms_file";
        /// <summary>
        /// db all fields,use ',' split
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,file_id,upload_name,file_category,org_file_name";
        /// <summary>
        /// db column:created_datetime
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
        /// <summary>
        /// db column:created_by
        /// </summary>
        public const string DB_CREATED_BY = "created_by";
        /// <summary>
        /// db column:updated_datetime
        /// </summary>
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        /// <summary>
        /// db column:updated_by
        /// </summary>
        public const string DB_UPDATED_BY = "updated_by";
        /// <summary>
        /// db column:file_id
        /// </summary>
        public const string DB_FILE_ID = "file_id";
        /// <summary>
        /// db column:upload_name
        /// </summary>
        public const string DB_UPLOAD_NAME = "upload_name";
        /// <summary>
        /// db column:file_category
        /// </summary>
        public const string DB_FILE_CATEGORY = "file_category";
        /// <summary>
        /// db column:org_file_name
        /// </summary>
        public const string DB_ORG_FILE_NAME = "org_file_name";

        /// <summary>
        ///  get db select sql
        /// </summary>
        public override string GetSelectFrom()
        {
            // Lists the eight columns in DB_NAME_FIELDS order, written out separately from that
            // constant; with(nolock) reads without shared locks and can return uncommitted rows.
            return " select created_datetime,created_by,updated_datetime,updated_by,file_id,upload_name,file_category,org_file_name from book_dms_file  with(nolock) ";
        }
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // The filter is appended after "where 1=1" and must be empty or start with " and ...";
            // null counts every row.
            return " select count(*) from book_dms_file  with(nolock) where 1=1 " + sqlWhere;
        }
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // Any text found within the column list passes the substring test; anything else
            // numbers rows by file_id.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_FILE_ID;
            // With limit 0 there is no top clause and the offset is 0, so all filtered rows are
            // returned.
            String top = limit > 0 ? $"top {limit}" : "";
            // start is a 1-based page: limit 25 and start 2 give num > 25, and top 25 returns rows
            // 26 to 50 in the chosen order.
            return
                $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_BOOK_DMS_FILE}  with(nolock) where 1=1 {sqlWhere} ) a where num> {(limit) * (start - 1)} order by num";
        }
        /// <summary>
        /// The clone receives all eight properties through CopyFrom, FileId included, so it refers
        /// to the same row.
        /// </summary>
        public BookDmsFileEntity Clone()
        {
            BookDmsFileEntity newobj = new BookDmsFileEntity();
            newobj.CopyFrom(this);
            return newobj;
        }
        #endregion
    }
}
