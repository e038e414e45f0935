/*
 * Plays the opening video on a UI panel kept at the design height and scaled to fill the screen,
 * redoing that layout when the screen size changes. When the player reaches its last frame, the
 * start movie page closes and the main page opens.
 */
using UnityEngine;

using System.Collections;
using UnityEngine.Video;

public class StartMovie : MonoBehaviour
{

    /// <summary>
    /// Last seen screen size; both start at 0, so the first Update always runs the layout block.
    /// </summary>
    private int _width;
    private int _height;
    public VideoPlayer _videoplayer;
    public GameObject MovieTexture;

    private float videoFrame;
    void Update()
    {
        if (_width != Screen.width || _height != Screen.height)
        {

            float rewidth = GrobalVariable._Screen_Hight * Screen.width / Screen.height;
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(rewidth, GrobalVariable._Screen_Hight);
            float size = Screen.width / rewidth;

            _width = Screen.width;
            _height = Screen.height;
            gameObject.GetComponent<RectTransform>().localScale = new Vector3(size, size, size);

            // Height of a 16:9 frame at the panel width. With a design height of 720, a 4:3 screen
            // gives width 960 and height 540, so the video is sized 960x540; screens wider than
            // 16:9 get a fixed 1280x720.
            float cutHight = rewidth / 1.7777778f;
            if (cutHight > GrobalVariable._Screen_Hight)
            {
                MovieTexture.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
            }
            else
            {
                MovieTexture.GetComponent<RectTransform>().sizeDelta = new Vector2(rewidth, cutHight);
            }


        }
        //判断当前视频是否为0，为0则不做任何操作
        if (_videoplayer.frameCount == 0)
        {
            return;
        }
        //记录当前视频帧
        videoFrame = _videoplayer.frame;
        //帧序号从0数到frameCount-1，到达最后一帧说明播放完成
        if (videoFrame >= _videoplayer.frameCount - 1)
        {
            TinyTeam.UI.TTUIPage.ClosePage<StartMovie_UI>();
            TinyTeam.UI.TTUIPage.ShowPage<Main_UI>();
        }

    }

    /// <summary>
    /// Waits one second, then pauses the player and rewinds it to the first frame.
    /// </summary>
    IEnumerator Delay_Open()  //协程1秒跳动
    {
        yield return new WaitForSeconds(1);
        _videoplayer.Pause();
        _videoplayer.frame = 0;
    }





}
