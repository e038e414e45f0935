/*
 * Popup page that loads the Movie_UI prefab. Each Refresh passes its StudyContentinfo data to
 * MovieUI with autoplay on and pauses AudioManager's audio.
 */
using UnityEngine;
using TinyTeam.UI;

/// <summary>
/// 视频UI界面
/// </summary>
public class Movie_UI : TTUIPage
{

    public Movie_UI()
        : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/Movie_UI";
    }

    public override void Awake(GameObject go)
    {

    }

    public override void Refresh()
    {
        //开启相机正交模式，防止预制体错乱
        Camera.main.orthographic = true;
        // Data of any other type becomes null, so no video is set.
        StudyContentinfo si = data != null ? data as StudyContentinfo : null;
        if (si != null)
        {
            gameObject.GetComponent<MovieUI>().SetMovieUrl(si, true);
        }
        AudioManager.Instance.PauseOnly();
    }
}
