/*
 * Plain data for one person: id, name and head icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    public class PersonInfo
    {
        public int mId;
        public string mName;
        public string mHeadIcon;
    }
}
