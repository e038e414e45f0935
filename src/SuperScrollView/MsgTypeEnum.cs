namespace SuperScrollView
{
    /// <summary>
    /// Kind of a chat message: text (ChatMsg.mSrtMsg) or picture (ChatMsg.mPicMsgSpriteName).
    /// </summary>
    public enum MsgTypeEnum
    {
        Str,
        Picture
    }
}
