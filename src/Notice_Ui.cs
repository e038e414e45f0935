/*
 * Popup page for the Notice_UI prefab. Refresh hands NoticeFormat data to NoticeUI.Show, and the
 * page closes itself when the data is missing or of another type.
 */
using UnityEngine;
using TinyTeam.UI;

/// <summary>
/// 滚动消息UI管理界面
/// </summary>
public class Notice_UI : TTUIPage {
    public Notice_UI()
        : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/Notice_UI";
    }

    public override void Awake(GameObject go)
    {
       
    }

    public override void Refresh()
    {
        //开启相机正交模式，防止预制体错乱
        Camera.main.orthographic = true;
        NoticeFormat notice = data != null ? data as NoticeFormat : null;
        if (notice != null)
        {
            gameObject.GetComponent<NoticeUI> ().Show (notice);
		} else {
			ClosePage<Notice_UI> ();
		}
      
    }
}
