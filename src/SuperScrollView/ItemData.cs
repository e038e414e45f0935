/*
 * Plain data for one list item, including its icon, star count, and checked and expanded flags.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    public class ItemData
    {
        public int mId;
        public string mName;
        public int mFileSize;
        public string mDesc;
        public string mIcon;
        public int mStarCount;
        public bool mChecked;
        public bool mIsExpand;
    }
}
