/*
 * Plain data for one chat message: sender id, message type, text and picture sprite name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    public class ChatMsg
    {
        public int mPersonId;
        public MsgTypeEnum mMsgType;
        public string mSrtMsg;
        public string mPicMsgSpriteName;
    }
}
