/*
 * Groups string constants in sets. Each set pairs an upper-case area name with a column name, and
 * some sets add a numeric format string and a one-letter prefix.
 */
namespace RalreVel.Master.Policy;

public class MasterPrefixPolicy
{
    public const string FAMILY_PERSON = "FAMILY_PERSON";
    public const string FAMILY_PERSON_PERSON_ID = "PERSON_ID";

    public const string FAMILY_PERSON_PREFIX = "P";
    /// <summary>
    /// As a custom numeric format, seven zeros pad a number to seven digits, so 42 formats as
    /// 0000042, or P0000042 once the prefix is put in front.
    /// </summary>
    public const string FAMILY_PERSON_FORMAT = "0000000";



    public const string FAMILY_TREE = "FAMILY_TREE";
    public const string FAMILY_TREE_TREE_ID = "TREE_ID";

    public const string FAMILY_TREE_PREFIX = "T";
    public const string FAMILY_TREE_FORMAT = "0000000";



    public const string UPLOAD_DMS_FILE = "UPLOAD_DMS_FILE";
    public const string UPLOAD_DMS_FILE_UPLOAD_NAME = "UPLOAD_NAME";

    /// <summary>
    /// Eight zeros pad to eight digits, so 123 formats as 00000123; this set has no prefix
    /// constant.
    /// </summary>
    public const string UPLOAD_DMS_FILE_FORMAT = "00000000";



    public const string DMS_FOLDER = "DMS_FOLDER";
    public const string DMS_FOLDER_FOLDER_NAME = "FOLDER_NAME";




    public const string FAMILY_GROUP = "DMS_FOLDER";
    public const string FAMILY_GROUP_FAMILY_NAME = "FAMILY_NAME";





    public const string PHOTO_PUBLISH = "PHOTO_PUBLISH";
    public const string PHOTO_PUBLISH_PUBLISH_NAME = "PUBLISH_NAME";




    public const string VIDEOPUBLISH = "VIDEO_PUBLISH";
    /// <summary>
    /// The three publish sets share the column name PUBLISH_NAME and differ only in their area
    /// names.
    /// </summary>
    public const string VIDEO_PUBLISH_PUBLISH_NAME = "PUBLISH_NAME";




    public const string AUDIO_PUBLISH = "AUDIO_PUBLISH";
    public const string AUDIO_PUBLISH_PUBLISH_NAME = "PUBLISH_NAME";






    public const string DMS_FOLDER_DELETE_LOG = "DMS_FOLDER_DELETE_LOG";
    public const string DMS_FOLDER_DELETE_LOG_FOLDER_NAME = "FOLDER_NAME";


    public const string UPLOAD_DMS_FILE_DELETE_LOG = "DMS_FOLDER_DELETE_LOG";
    public const string UPLOAD_DMS_FILE_DELETE_LOG_UPLOAD_NAME = "UPLOAD_NAME";

    public const string UPLOAD_DMS_FILE_DELETE_LOG_FORMAT = "00000000";

}
