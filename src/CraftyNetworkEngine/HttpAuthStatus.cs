/*
 * Integer status codes matched by the status handlers. 0 is success, the 500s are
 * registration-input checks, 600 to 603 cover maintenance, session and blocking, and the 1000s are
 * general errors, with WWW_ERROR kept well apart from them.
 */
namespace CraftyNetworkEngine
{

    public class HttpAuthStatus
    {
        public const int SUCCESS = 0;
        public const int ERR_INPUT_EMAIL_LENGTH = 501;
        public const int ERR_INPUT_EMAIL_FORMAT = 502;
        public const int ERR_INPUT_EMAIL_UNIQUE = 503;
        public const int ERR_INPUT_PASSWD_LENGTH = 504;
        public const int ERR_INPUT_NAME_LENGTH = 505;
        public const int ERR_PROJECT_MAINTENANCE = 600;
        public const int ERR_SESSION_EXPIRED = 601;
        public const int ERR_SESSION_MISMATCH = 602;
        public const int ERR_USER_BLOCKED = 603;
        public const int ERR_UNKNOWN_ERROR = 1000;
        public const int ERR_WRONG_GAME_STATE = 1007;
        public const int ERR_ONLINE_LIMIT = 1203;

        public const int WWW_ERROR = 100500;               

    }
}
