/*
 * Enums for the SDK's operations, state groups and results. The operations and the user, job and
 * pay states count up from 0 and end in an _ALL member equal to the count of non-negative members
 * before it; each of the three state enums keeps -1 for its error state. SGUStateType has one
 * entry per state group plus its own _ALL.
 */
namespace RENNOTIA
{
    // call between ui<->aidl
    public enum SGUOp
    {
        OP_NONE = 0,
        OP_INIT,
        OP_LOGIN,
        OP_AUTH,
        OP_LOGINGAME,
        OP_LOGOUTGAME,
        OP_LOGOUT,
        OP_STARTGAME,
        OP_STOPGAME,
        OP_GETPRODUCTS,
        OP_GETORDERINFOLIST,
        OP_GETTREASURELIST,
        OP_INCTREASURE,
        OP_GETLOGVALUE,
        OP_GETORDER,
        OP_PAY,
        OP_GETORDERSTATE,
        OP_DLVORDER,
        /// <summary>
        /// OP_ALL is 18, one past OP_DLVORDER at 17.
        /// </summary>
        OP_ALL
    };

    public enum SGUUsrState
    {
        /// <summary>
        /// Most states come in in-progress and done pairs, such as LOGINING at 3 then LOGINED at 4;
        /// USRSTATE_ALL is 13.
        /// </summary>
        USRSTATE_ERROR = -1,
        USRSTATE_IDLE = 0,
        USRSTATE_INITIALIZING,
        USRSTATE_INITIALIZED,
        USRSTATE_LOGINING,
        USRSTATE_LOGINED,
        USRSTATE_AUTHING,
        USRSTATE_AUTHED,
        USRSTATE_LOGININGGAME,
        USRSTATE_LOGINEDGAME,
        USRSTATE_LOGOUTINGGAME,
        USRSTATE_LOGOUTEDGAME,
        USRSTATE_LOGOUTING,
        USRSTATE_LOGOUTED,
        USRSTATE_ALL
    };
    public enum SGUJobState
    {
        JOBSTATE_ERROR = -1,
        JOBSTATE_IDLE = 0,
        JOBSTATE_REQUESTINGSTARTGAME,
        JOBSTATE_REQUESTEDSTARTGAME,
        JOBSTATE_REQUESTINGSTOPGAME,
        JOBSTATE_REQUESTEDSTOPGAME,
        JOBSTATE_GETTINGPRODUCTS,
        JOBSTATE_GOTPRODUCTS,
        JOBSTATE_GETTINGORDERINFOLIST,
        JOBSTATE_GOTORDERINFOLIST,
        JOBSTATE_GETTINGTREASURELIST,
        JOBSTATE_GOTTREASURELIST,
        JOBSTATE_INCINGTREASURE,
        JOBSTATE_INCEDTREASURE,
        JOBSTATE_GETTINGLOGVALUE,
        JOBSTATE_GOTLOGVALUE,
        JOBSTATE_ALL
    };
    public enum SGUPayState
    {
        PAYSTATE_ERROR = -1,
        PAYSTATE_IDLE = 0,
        PAYSTATE_GETTINGORDER,
        PAYSTATE_GOTORDER,
        PAYSTATE_PAYING,
        PAYSTATE_PAID,
        PAYSTATE_GETTINGORDERSTATE,
        PAYSTATE_ORDERSUCCEEDED,
        PAYSTATE_DLVINGORDER,
        PAYSTATE_ALL
    };
    public enum SGUResult
    {
        RESULT_OK = 0,
        /// <summary>
        /// RESULT_SUCCESS is another name for 0, so NO_NEED gets 1, FAIL 2 and so on; a switch
        /// cannot list both OK and SUCCESS as cases, and ToString on 0 may give either name.
        /// </summary>
        RESULT_SUCCESS = RESULT_OK,
        RESULT_NO_NEED,
        RESULT_FAIL,
        RESULT_CANCELLED,
        RESULT_ASYNC,
        RESULT_ITEM_BEGIN,
        RESULT_ITEM,
        RESULT_ITEM_END,
        RESULT_FUNC_REQUEST,//service notifies SDK to do something
        RESULT_ALL,
        /// <summary>
        /// Set explicitly to 12, beyond RESULT_ALL at 9, so RESULT_ALL is not the largest result
        /// and 10 and 11 have no name.
        /// </summary>
        RESULT_NOT_INSTALL = 12
    };
    public enum SGUStateType
    {
        STATE_TYPE_USR = 0,
        STATE_TYPE_JOB,
        STATE_TYPE_PAY,
        STATE_TYPE_ALL
    };

    public enum SGUStateChangeReason
    {
        STATE_CHANGE_REASON_NONE = 0,
        STATE_CHANGE_REASON_OP,
        STATE_CHANGE_REASON_OP_SUCCESS,
        STATE_CHANGE_REASON_OP_FAILURE,
        STATE_CHANGE_REASON_OP_CANCELED,
        STATE_CHANGE_REASON_ALL
    };

}
