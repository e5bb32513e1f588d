/*
 * Maps rows of the dms_file table to objects keyed by an identity FileId, and builds the SQL
 * Server select text used to read them. Column attributes tie each property to its column, and the
 * two constant groups give property names and column names for callers. GetSelectFrom,
 * GetSelectCountFrom and GetSelectTopFrom return statements over the same 21 columns with a
 * with(nolock) hint, and the paged form numbers rows with row_number and skips whole pages.
 * CopyFrom copies another instance's values, optionally without the created and updated columns,
 * and Clone makes a full copy through it.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.AI.Entity
{
    /**
	* 文件【dms_file】的業務實體/Entity
	*/
    [TypeScript]
    [Table("dms_file")]

    public class DmsFileEntity : EntityBase<int>
    {

        #region Column Name
        /// <summary>
        /// Property names of the mapped columns, for code that refers to a member by name.
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string CREATED_BY = "CreatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        public const string UPDATED_BY = "UpdatedBy";
        public const string FILE_ID = "FileId";
        public const string FILE_NAME = "FileName";
        public const string FILE_TYPE = "FileType";
        public const string LANDSCAPE_INDC = "LandscapeIndc";
        public const string TRANSCODE_INDC = "TranscodeIndc";
        public const string LINKED_FILE_ID = "LinkedFileId";
        public const string ORG_FILE_NAME = "OrgFileName";
        public const string ORDER_KEY = "OrderKey";
        public const string FILE_TAG = "FileTag";
        public const string ALLOW_RENAME_INDC = "AllowRenameIndc";
        public const string ALLOW_DELETE_INDC = "AllowDeleteIndc";
        public const string FILE_PATH = "FilePath";
        public const string FILE_SIZE = "FileSize";
        public const string OWER_ID = "OwerId";
        public const string REVISION_NO = "RevisionNo";
        public const string IS_DIRECTORY_INDC = "IsDirectoryIndc";
        public const string IS_LINK_INDC = "IsLinkIndc";
        #endregion

        #region Column DB Name
        public const string DB_NAME_DMS_FILE = "dms_file";
        /// <summary>
        /// Same columns and order as the literal in GetSelectFrom. GetSelectTopFrom uses this
        /// string for both of its selects and to check the sort column, so the two lists must
        /// change together.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,file_id,file_name,file_type,landscape_indc,transcode_indc,linked_file_id,org_file_name,order_key,file_tag,allow_rename_indc,allow_delete_indc,file_path,file_size,ower_id,revision_no,is_directory_indc,is_link_indc";
        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        public const string DB_UPDATED_BY = "updated_by";
        public const string DB_FILE_ID = "file_id";
        public const string DB_FILE_NAME = "file_name";
        public const string DB_FILE_TYPE = "file_type";
        public const string DB_LANDSCAPE_INDC = "landscape_indc";
        public const string DB_TRANSCODE_INDC = "transcode_indc";
        public const string DB_LINKED_FILE_ID = "linked_file_id";
        public const string DB_ORG_FILE_NAME = "org_file_name";
        public const string DB_ORDER_KEY = "order_key";
        public const string DB_FILE_TAG = "file_tag";
        public const string DB_ALLOW_RENAME_INDC = "allow_rename_indc";
        public const string DB_ALLOW_DELETE_INDC = "allow_delete_indc";
        public const string DB_FILE_PATH = "file_path";
        public const string DB_FILE_SIZE = "file_size";
        public const string DB_OWER_ID = "ower_id";
        public const string DB_REVISION_NO = "revision_no";
        public const string DB_IS_DIRECTORY_INDC = "is_directory_indc";
        public const string DB_IS_LINK_INDC = "is_link_indc";
        #endregion

        /**
        * default constructor
        */
        public DmsFileEntity() { }
        /// <summary>
        /// The created and updated date and user columns are the system fields that CopyFrom can
        /// leave out.
        /// </summary>
        [Column(DB_CREATED_DATETIME)]
        public DateTime CreatedDatetime { get; set; }
        [Column(DB_CREATED_BY)]
        public string CreatedBy { get; set; }
        [Column(DB_UPDATED_DATETIME)]
        public DateTime UpdatedDatetime { get; set; }
        [Column(DB_UPDATED_BY)]
        public string UpdatedBy { get; set; }
        /// <summary>
        /// FileId is the primary key, and its value is generated by the database as an identity, so
        /// a newly built entity holds 0 here until the database assigns one.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column(DB_FILE_ID)]
        public int FileId { get; set; }
        [Column(DB_FILE_NAME)]
        public string FileName { get; set; }
        [Column(DB_FILE_TYPE)]
        public string FileType { get; set; }
        [Column(DB_LANDSCAPE_INDC)]
        public string LandscapeIndc { get; set; }
        [Column(DB_TRANSCODE_INDC)]
        public string TranscodeIndc { get; set; }
        /// <summary>
        /// LinkedFileId is a plain int column; this type declares no relationship for it.
        /// </summary>
        [Column(DB_LINKED_FILE_ID)]
        public int LinkedFileId { get; set; }
        [Column(DB_ORG_FILE_NAME)]
        public string OrgFileName { get; set; }
        [Column(DB_ORDER_KEY)]
        public string OrderKey { get; set; }
        [Column(DB_FILE_TAG)]
        public string FileTag { get; set; }
        [Column(DB_ALLOW_RENAME_INDC)]
        public string AllowRenameIndc { get; set; }
        [Column(DB_ALLOW_DELETE_INDC)]
        public string AllowDeleteIndc { get; set; }
        [Column(DB_FILE_PATH)]
        public string FilePath { get; set; }
        [Column(DB_FILE_SIZE)]
        public int FileSize { get; set; }
        [Column(DB_OWER_ID)]
        public string OwerId { get; set; }
        [Column(DB_REVISION_NO)]
        public int RevisionNo { get; set; }
        [Column(DB_IS_DIRECTORY_INDC)]
        public string IsDirectoryIndc { get; set; }
        [Column(DB_IS_LINK_INDC)]
        public string IsLinkIndc { get; set; }

        /// <summary>
        /// Returns a fresh instance with default values, the same as the parameterless constructor.
        /// </summary>
        public static DmsFileEntity GetInstance()
        {
            DmsFileEntity item = new DmsFileEntity();
            return item;
        }


        /**
         * copy from other entity object
         * @param source the source data to copy from.
         */
        public virtual void CopyFrom(DmsFileEntity source)
        {
            // Full copy: delegates with includeSystemFields true, so all four audit columns are
            // copied too.
            this.CopyFrom(source, true);
        }

        /**
         * copy from other entity object
         * @param source the source data to copy from.
         * @param includeSystemFields include system columns
         */
        public virtual void CopyFrom(DmsFileEntity source, bool includeSystemFields)
        {
            // A null source throws before any property of this instance is touched.
            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }

            // The key FileId is copied as well, so after the copy both objects hold the same id.
            FileId = source.FileId;
            FileName = source.FileName;
            FileType = source.FileType;
            LandscapeIndc = source.LandscapeIndc;
            TranscodeIndc = source.TranscodeIndc;
            LinkedFileId = source.LinkedFileId;
            OrgFileName = source.OrgFileName;
            OrderKey = source.OrderKey;
            FileTag = source.FileTag;
            AllowRenameIndc = source.AllowRenameIndc;
            AllowDeleteIndc = source.AllowDeleteIndc;
            FilePath = source.FilePath;
            FileSize = source.FileSize;
            OwerId = source.OwerId;
            RevisionNo = source.RevisionNo;
            IsDirectoryIndc = source.IsDirectoryIndc;
            IsLinkIndc = source.IsLinkIndc;

            // False skips all four audit columns, leaving this instance's created and updated
            // values in place.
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
            // Column order matches DB_NAME_FIELDS. The with(nolock) hint reads dms_file without
            // taking shared locks, and callers append their own clauses.
            return " select created_datetime,created_by,updated_datetime,updated_by,file_id,file_name,file_type,landscape_indc,transcode_indc,linked_file_id,org_file_name,order_key,file_tag,allow_rename_indc,allow_delete_indc,file_path,file_size,ower_id,revision_no,is_directory_indc,is_link_indc from dms_file  with(nolock) ";
        }
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // The "where 1=1" makes an empty sqlWhere valid and lets a non-empty one begin with
            // "and", which is appended verbatim.
            return " select count(*) from dms_file  with(nolock) where 1=1 " + sqlWhere;
        }

        public override string GetSelectTopFrom(int limit, int start, String orderby, String orderbytag, string sqlWhere)
        {
            // Anything other than "desc" after trimming, "DESC" included, becomes "asc".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // The default sort is the key file_id, so pages come out in id order when no usable
            // column is given.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_FILE_ID;
            // A limit of zero or less drops the top clause and returns every row past the offset.
            string top = limit > 0 ? $"top {limit}" : "";
            // The offset is limit * (start - 1). With limit 20 and start 2, rows numbered 21 to 40
            // are returned; with limit 0 the offset is 0 and all filtered rows come back.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_DMS_FILE}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        public DmsFileEntity Clone()
        {
            // New instance filled by the full CopyFrom, so the clone has the same FileId and audit
            // values as this one.
            DmsFileEntity result = new DmsFileEntity();
            result.CopyFrom(this);
            return result;
        }

    }
}
