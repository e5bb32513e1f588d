/*
 * Maps rows of the book_dms_file_view view to objects and builds the SQL Server select text used
 * to read them. Each property has a Column attribute naming its column. The two constant groups
 * give the property names and the column names, so callers can refer to either without literal
 * strings. GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom each return a statement over the
 * same 23 columns with a with(nolock) hint, and the last adds row_number paging. CopyFrom copies
 * values from another instance, Clone builds a full copy through it, and the registration class in
 * this program marks the type keyless for Entity Framework Core.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.AI.Entity
{
    /**
	* 文件-View【book_dms_file_view】的業務實體/Entity
	*/
    [TypeScript]
    [Table("book_dms_file_view")]

    public class BookDmsFileViewEntity : ViewEntityBase
    {

        #region Column Name
        /// <summary>
        /// Property names, one per mapped property, for code that refers to a member by name
        /// instead of by a literal string.
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string CREATED_BY = "CreatedBy";
        public const string FILE_ID = "FileId";
        public const string UPLOAD_NAME = "UploadName";
        public const string FILE_CATEGORY = "FileCategory";
        public const string ORG_FILE_NAME = "OrgFileName";
        public const string ALLOW_DELETE_INDC = "AllowDeleteIndc";
        public const string FILE_TYPE = "FileType";
        public const string LANDSCAPE_INDC = "LandscapeIndc";
        public const string TRANSCODE_INDC = "TranscodeIndc";
        public const string URL = "Url";
        public const string IS_DIRECTORY_INDC = "IsDirectoryIndc";
        public const string IS_LINK_INDC = "IsLinkIndc";
        public const string LINKED_FILE_ID = "LinkedFileId";
        public const string ORDER_KEY = "OrderKey";
        public const string FILE_TAG = "FileTag";
        public const string ALLOW_RENAME_INDC = "AllowRenameIndc";
        public const string FILE_NAME = "FileName";
        public const string FILE_PATH = "FilePath";
        public const string FOLDER_LOCAL_NAME = "FolderLocalName";
        public const string FILE_SIZE = "FileSize";
        public const string OWER_ID = "OwerId";
        public const string REVISION_NO = "RevisionNo";
        #endregion

        #region Column DB Name
        /// <summary>
        /// Database names: the view itself, the comma-separated column list, and one constant per
        /// column that the Column attributes below point to.
        /// </summary>
        public const string DB_NAME_BOOK_DMS_FILE_VIEW = "book_dms_file_view";
        /// <summary>
        /// Must list the same columns in the same order as the literal in GetSelectFrom.
        /// GetSelectTopFrom uses this string for both its inner and outer select and to check the
        /// requested sort column, so a column missing here can neither be returned nor sorted on.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,file_id,upload_name,file_category,org_file_name,allow_delete_indc,file_type,landscape_indc,transcode_indc,url,is_directory_indc,is_link_indc,linked_file_id,order_key,file_tag,allow_rename_indc,file_name,file_path,folder_local_name,file_size,ower_id,revision_no";
        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_FILE_ID = "file_id";
        public const string DB_UPLOAD_NAME = "upload_name";
        public const string DB_FILE_CATEGORY = "file_category";
        public const string DB_ORG_FILE_NAME = "org_file_name";
        public const string DB_ALLOW_DELETE_INDC = "allow_delete_indc";
        public const string DB_FILE_TYPE = "file_type";
        public const string DB_LANDSCAPE_INDC = "landscape_indc";
        public const string DB_TRANSCODE_INDC = "transcode_indc";
        public const string DB_URL = "url";
        public const string DB_IS_DIRECTORY_INDC = "is_directory_indc";
        public const string DB_IS_LINK_INDC = "is_link_indc";
        public const string DB_LINKED_FILE_ID = "linked_file_id";
        public const string DB_ORDER_KEY = "order_key";
        public const string DB_FILE_TAG = "file_tag";
        public const string DB_ALLOW_RENAME_INDC = "allow_rename_indc";
        public const string DB_FILE_NAME = "file_name";
        public const string DB_FILE_PATH = "file_path";
        public const string DB_FOLDER_LOCAL_NAME = "folder_local_name";
        public const string DB_FILE_SIZE = "file_size";
        public const string DB_OWER_ID = "ower_id";
        public const string DB_REVISION_NO = "revision_no";
        #endregion

        /**
        * default constructor
        */
        public BookDmsFileViewEntity() { }
        /// <summary>
        /// Column attributes take the DB_ constants. A renamed column has to be changed in its
        /// constant, in DB_NAME_FIELDS and in the literal in GetSelectFrom together.
        /// </summary>
        [Column(DB_CREATED_DATETIME)]
        public DateTime CreatedDatetime { get; set; }
        [Column(DB_CREATED_BY)]
        public string CreatedBy { get; set; }
        /// <summary>
        /// FileId, LinkedFileId, FileSize and RevisionNo are non-nullable int, so they read 0 on a
        /// new instance until a value is set.
        /// </summary>
        [Column(DB_FILE_ID)]
        public int FileId { get; set; }
        [Column(DB_UPLOAD_NAME)]
        public string UploadName { get; set; }
        [Column(DB_FILE_CATEGORY)]
        public string FileCategory { get; set; }
        [Column(DB_ORG_FILE_NAME)]
        public string OrgFileName { get; set; }
        [Column(DB_ALLOW_DELETE_INDC)]
        public string AllowDeleteIndc { get; set; }
        [Column(DB_FILE_TYPE)]
        public string FileType { get; set; }
        [Column(DB_LANDSCAPE_INDC)]
        public string LandscapeIndc { get; set; }
        [Column(DB_TRANSCODE_INDC)]
        public string TranscodeIndc { get; set; }
        [Column(DB_URL)]
        public string Url { get; set; }
        [Column(DB_IS_DIRECTORY_INDC)]
        public string IsDirectoryIndc { get; set; }
        [Column(DB_IS_LINK_INDC)]
        public string IsLinkIndc { get; set; }
        [Column(DB_LINKED_FILE_ID)]
        public int LinkedFileId { get; set; }
        [Column(DB_ORDER_KEY)]
        public string OrderKey { get; set; }
        [Column(DB_FILE_TAG)]
        public string FileTag { get; set; }
        [Column(DB_ALLOW_RENAME_INDC)]
        public string AllowRenameIndc { get; set; }
        [Column(DB_FILE_NAME)]
        public string FileName { get; set; }
        [Column(DB_FILE_PATH)]
        public string FilePath { get; set; }
        [Column(DB_FOLDER_LOCAL_NAME)]
        public string FolderLocalName { get; set; }
        [Column(DB_FILE_SIZE)]
        public int FileSize { get; set; }
        [Column(DB_OWER_ID)]
        public string OwerId { get; set; }
        [Column(DB_REVISION_NO)]
        public int RevisionNo { get; set; }

        /// <summary>
        /// Returns a fresh instance with every property at its default value (null strings, zero
        /// ints, DateTime.MinValue), the same as calling the parameterless constructor.
        /// </summary>
        public static BookDmsFileViewEntity GetInstance()
        {
            BookDmsFileViewEntity item = new BookDmsFileViewEntity();
            return item;
        }


        /**
         * copy from other entity object
         * @param source the source data to copy from.
         */
        public virtual void CopyFrom(BookDmsFileViewEntity source)
        {
            // Delegates with includeSystemFields true, so CreatedDatetime and CreatedBy are copied
            // along with every other column.
            this.CopyFrom(source, true);
        }

        /**
         * copy from other entity object
         * @param source the source data to copy from.
         * @param includeSystemFields include system columns
         */
        public virtual void CopyFrom(BookDmsFileViewEntity source, bool includeSystemFields)
        {
            // A null source stops the copy before any property of this instance has changed.
            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }

            // All non-system columns, the file id included, are copied by plain assignment.
            // Strings end up shared with the source, which cannot leak later changes because
            // strings are immutable.
            FileId = source.FileId;
            UploadName = source.UploadName;
            FileCategory = source.FileCategory;
            OrgFileName = source.OrgFileName;
            AllowDeleteIndc = source.AllowDeleteIndc;
            FileType = source.FileType;
            LandscapeIndc = source.LandscapeIndc;
            TranscodeIndc = source.TranscodeIndc;
            Url = source.Url;
            IsDirectoryIndc = source.IsDirectoryIndc;
            IsLinkIndc = source.IsLinkIndc;
            LinkedFileId = source.LinkedFileId;
            OrderKey = source.OrderKey;
            FileTag = source.FileTag;
            AllowRenameIndc = source.AllowRenameIndc;
            FileName = source.FileName;
            FilePath = source.FilePath;
            FolderLocalName = source.FolderLocalName;
            FileSize = source.FileSize;
            OwerId = source.OwerId;
            RevisionNo = source.RevisionNo;

            // Only the two creation columns count as system fields in this view. Passing false
            // leaves this instance's CreatedDatetime and CreatedBy as they were.
            if (includeSystemFields)
            {
                CreatedDatetime = source.CreatedDatetime;
                CreatedBy = source.CreatedBy;
            }
        }



        public override string GetSelectFrom()
        {
            // Lists the columns in DB_NAME_FIELDS order. The with(nolock) table hint makes SQL
            // Server read the view without taking shared locks, and callers append their own
            // clauses after this text.
            return " select created_datetime,created_by,file_id,upload_name,file_category,org_file_name,allow_delete_indc,file_type,landscape_indc,transcode_indc,url,is_directory_indc,is_link_indc,linked_file_id,order_key,file_tag,allow_rename_indc,file_name,file_path,folder_local_name,file_size,ower_id,revision_no from book_dms_file_view  with(nolock) ";
        }
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // The "where 1=1" lets sqlWhere be empty or start with "and ...", since it is appended
            // verbatim. For example, sqlWhere " and url is null" counts only rows without a url.
            return " select count(*) from book_dms_file_view  with(nolock) where 1=1 " + sqlWhere;
        }

        public override string GetSelectTopFrom(int limit, int start, String orderby, String orderbytag, string sqlWhere)
        {
            // Any direction other than "desc" after trimming becomes "asc". The comparison is
            // case-sensitive, so "DESC" also sorts ascending.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // An empty sort column, or one not found in the DB_NAME_FIELDS text, falls back to
            // created_datetime.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_CREATED_DATETIME;
            // A limit of zero or less drops the top clause, so every matching row after the offset
            // is returned.
            string top = limit > 0 ? $"top {limit}" : "";
            // Numbers the filtered rows in the requested order and keeps those whose number
            // exceeds limit * (start - 1), returned in numbered order. With limit 10 and start 3
            // the offset is 20, giving rows 21 to 30; start 1 gives offset 0, the first page.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_BOOK_DMS_FILE_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// Returns a new instance with every column, system fields included, copied through
        /// CopyFrom(this). Later changes to the clone's properties do not reach this instance,
        /// because every property is an int, a DateTime or a string.
        /// </summary>
        public BookDmsFileViewEntity Clone()
        {
            BookDmsFileViewEntity result = new BookDmsFileViewEntity();
            result.CopyFrom(this);
            return result;
        }

    }
}
