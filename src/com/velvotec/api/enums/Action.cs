/*
 * Lists the actions a MatchAction can carry; checkIn passes NONE when no action is given.
 */
using System;

namespace com.velvotec.api.enums
{

    public enum Action
    {
        NONE, 
        COMPLETE_STATEMENT, 
        GUI,
        NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST,
        NEXT_BR_IN_SAME_STMT_HAS_SP_PARMLIST,
        PRIMARY_INDENT_NULL
    }
}
