/*
 * String constants: key names for books, chapters, DMS files and folders, the book prefix "B", and
 * numeric format strings whose zeros set a padded width, so 42 formatted with "000000" gives
 * "000042".
 */
namespace RalreVel.AI.Policy
{
    public class AIPrefixPolicy
    {
        public const string AI_BOOK = "AI_BOOK";
        public const string GUID = "GUID";
        public const string AI_BOOK_PREFIX = "B";
        public const string AI_BOOK_GUID_FORMAT = "000000";

        public const string AI_CHAPTER = "AI_CHAPTER";
        public const string AI_CHAPTER_GUID_FORMAT = "00000000";

        public const string BOOK_DMS_FILE = "BOOK_DMS_FILE";
        public const string BOOK_DMS_FILE_BOOK_NAME = "BOOK_NAME";
        public const string BOOK_DMS_FILE_FORMAT = "00000000";

        public const string DMS_FOLDER = "DMS_FOLDER";
        public const string DMS_FOLDER_FOLDER_NAME = "FOLDER_NAME";

    }
}
