/*
 * Runs from CE_QEVENT = 1 to LOSE_CONNECTION = 14. The order must match the SDK's event_type
 * codes, because those codes are cast directly.
 */
namespace JalriNix
{
    /// <summary>
    /// 问诊 SDK 客户端事件（ClientEventCallback 的 event_type）。
    /// </summary>
    public enum PharmacistEvent
    {
        CE_QEVENT = 1,
        CE_REQ_VIDEO,
        CE_CUSTOM_MSG,
        CE_NETDISCONNECT,
        CE_CLOSE,
        CE_HANGUP,
        CE_ENDZIXUN,
        P_JOIN_CHAT,
        CONNECT_SUCCESS,
        P_HUNGUP,
        PC_HUNGUP,
        CONNECT_FAIL,
        P_V2VOICE,
        LOSE_CONNECTION
    }
}
