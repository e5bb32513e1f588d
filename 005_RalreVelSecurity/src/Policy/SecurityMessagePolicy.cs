/*
 * Registers a locale policy under its own class name and publishes a set of message key strings.
 * The constructor hands the context and message manager to LocalePolicy and also keeps its own
 * references to both. Each key's value is its field name in lowercase, such as GUI_CONFIRM_DEL
 * holding "gui_confirm_del", so a value can be predicted from its field name.
 */
using RalreVel.Core.Policy;
using RalreVel.Core.DependencyInjection.Policy;
using RalreVel.Core.DependencyInjection.Request;

namespace RalreVel.Security.Policy
{
    public class SecurityMessagePolicy : LocalePolicy, IPolicy
    {
        /// <summary>
        /// These hold the same objects passed to the LocalePolicy base constructor.
        /// </summary>
        private readonly IContext context;
        private readonly ILocaleMessageManager localeMessageManager;

        public SecurityMessagePolicy(IContext context, ILocaleMessageManager localeMessageManager) : base(context, localeMessageManager) 
        {
            this.context              = context;
            this.localeMessageManager = localeMessageManager;
            // Runs after the base constructor, so "SecurityMessagePolicy" replaces any Name the
            // base set.
            this.Name                 = typeof(SecurityMessagePolicy).Name;
        }

        /// <summary>
        /// These are static fields, not const, so callers read them at run time instead of
        /// compiling the text in. They are also assignable, so changing one affects every later
        /// reader in the process.
        /// </summary>
        public static string REFRESH                                 = "refresh";
        public static string LOCKED                                  = "locked";
        public static string EXPIRED                                 = "expired";
        /// <summary>
        /// Keys starting with gui_ make up most of the list; only REFRESH, LOCKED, EXPIRED and
        /// WEB_EXCEPTION_MESSAGE lack that prefix.
        /// </summary>
        public static string GUI_REPORT_PRINT                        = "gui_report_print";
        public static string GUI_WS_RECORD_EXISTED                   = "gui_ws_record_existed";
        public static string GUI_WS_RECORD_NOT_FOUND                 = "gui_ws_record_not_found";
        public static string GUI_WS_RECORD_NOT_FOUND_ID              = "gui_ws_record_not_found_id";
        /// <summary>
        /// The GUI_CONFIRM family has variants marked by _NULL, _SHORT and _NUM suffixes, and each
        /// variant is a separate key with its own lowercase value.
        /// </summary>
        public static string GUI_CONFIRM                             = "gui_confirm";
        public static string GUI_CONFIRM_APPROVAL_NULL               = "gui_confirm_approval_null";
        public static string GUI_CONFIRM_CANCEL                      = "gui_confirm_cancel";
        public static string GUI_CONFIRM_CANCEL_APPROVAL_NULL        = "gui_confirm_cancel_approval_null";
        public static string GUI_CONFIRM_DEL                         = "gui_confirm_del";
        public static string GUI_CONFIRM_DEL_NULL                    = "gui_confirm_del_null";
        public static string GUI_CONFIRM_DEL_NUM                     = "gui_confirm_del_num";
        public static string GUI_CONFIRM_DEL_SHORT                   = "gui_confirm_del_short";
        public static string GUI_CONFIRM_OPEN                        = "gui_confirm_open";
        public static string GUI_CONFIRM_REVERT_NULL                 = "gui_confirm_revert_null";
        public static string GUI_DELETE                              = "gui_delete";
        public static string GUI_OPEN                                = "gui_open";
        /// <summary>
        /// GUI_SUCCEED keys pair an action with the same suffix scheme, e.g. CREATED, CREATED_NULL
        /// and CREATED_SHORT; UPDATED also has a _RECORD variant.
        /// </summary>
        public static string GUI_SUCCEED_APPROVE_NULL                = "gui_succeed_approve_null";
        public static string GUI_SUCCEED_CANCEL_REVERT_NULL          = "gui_succeed_cancel_revert_null";
        public static string GUI_SUCCEED_CANCEL_SUBMIT_NULL          = "gui_succeed_cancel_submit_null";
        public static string GUI_SUCCEED_CREATED                     = "gui_succeed_created";
        public static string GUI_SUCCEED_CREATED_NULL                = "gui_succeed_created_null";
        public static string GUI_SUCCEED_CREATED_SHORT               = "gui_succeed_created_short";
        public static string GUI_SUCCEED_DELETED                     = "gui_succeed_deleted";
        public static string GUI_SUCCEED_DELETED_NULL                = "gui_succeed_deleted_null";
        public static string GUI_SUCCEED_DELETED_SHORT               = "gui_succeed_deleted_short";
        public static string GUI_SUCCEED_RECEIVE_NULL                = "gui_succeed_receive_null";
        public static string GUI_SUCCEED_REVERT_NULL                 = "gui_succeed_revert_null";
        public static string GUI_SUCCEED_SAVED_NULL                  = "gui_succeed_saved_null";
        public static string GUI_SUCCEED_SEND_MAIL_NULL              = "gui_succeed_send_mail_null";
        public static string GUI_SUCCEED_SUBMIT_NULL                 = "gui_succeed_submit_null";
        public static string GUI_SUCCEED_UPDATED                     = "gui_succeed_updated";
        public static string GUI_SUCCEED_UPDATED_NULL                = "gui_succeed_updated_null";
        public static string GUI_SUCCEED_UPDATED_RECORD              = "gui_succeed_updated_record";
        public static string GUI_SUCCEED_UPDATED_SHORT               = "gui_succeed_updated_short";
        /// <summary>
        /// The remaining gui_ keys cover a confirmation title and three validation keys.
        /// </summary>
        public static string GUI_TITLE_CONFIRMATION                  = "gui_title_confirmation";
        public static string GUI_VALID_INPUT                         = "gui_valid_input";
        public static string GUI_VALID_SELECT                        = "gui_valid_select";
        public static string GUI_VALID_SELECT_RECORD                 = "gui_valid_select_record";
        /// <summary>
        /// This is the only key with the web_ prefix.
        /// </summary>
        public static string WEB_EXCEPTION_MESSAGE                   = "web_exception_message";
    }
    // end of SecurityMessagePolicy
}
