/*
 * Drives the video playback page: it stretches its own RectTransform to the screen, loads a local
 * video file and plays it once preparation ends, shows progress on a slider, and toggles pause
 * from a button. SetMovieUrl must run first, because it sets the url and starts Prepare; Playing
 * only hooks the prepareCompleted callback that calls Play. Update redoes the layout only on
 * frames where the screen size has changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using TinyTeam.UI;
using UnityEngine.UI;

/// <summary>
/// 视频表演界面脚本
/// </summary>
public class MovieUI : MonoBehaviour
{
    #region Property

    /// <summary>
    /// Screen size the current layout was computed for. Both start at zero, which forces a layout
    /// on the first Update.
    /// </summary>
    private int _width, _height;
    public VideoPlayer _videoplayer;
    public GameObject MovieTexture;
    public GameObject Touch_Panel;
    public GameObject Btn_Play;
    public GameObject Btn_back;
    public Slider Btn_Slider;
    #endregion

    private float videoFrame;
    private void Awake()
    {
        Touch_Panel.GetComponent<Button>().onClick.AddListener(()=> { AudioManager.Instance.Play("click2");});
        Btn_Play.GetComponent<Button>().onClick.AddListener(() =>{ Pause();});
        Btn_back.GetComponent<Button>().onClick.AddListener(() => { Movie_UI.ClosePage<Movie_UI>();});
    }
    void Update()
    {
        //全屏拉伸
        if (_width != Screen.width || _height != Screen.height)
        {
            // Width is chosen so that width / _Screen_Hight matches the screen's aspect ratio, and
            // the page is then scaled up to screen pixels. For example, if _Screen_Hight were 720
            // on a 1920x1080 screen, width would be 1280 and scale 1.5.
            float width = GrobalVariable._Screen_Hight * Screen.width / Screen.height;
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, GrobalVariable._Screen_Hight);
            float scale = Screen.width / width;
            _width = Screen.width;
            _height = Screen.height;
            gameObject.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
            // This is the height the video needs at 16:9 for this width. On screens wider than
            // 16:9 it exceeds the page height, so the video is held at 1280x720 instead.
            float height = width / 1.7777778f;
            if (height > GrobalVariable._Screen_Hight)
            {
                MovieTexture.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
            }
            else
            {
                MovieTexture.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
            }
        }
        if (_videoplayer.isPlaying)
        {
            // Progress as a fraction from 0 to 1; the float cast keeps the division from being
            // integer division.
            Btn_Slider.value = _videoplayer.frame/(float)_videoplayer.frameCount;
        }
    }
    /// <summary>
    /// 设置视频路径
    /// </summary>
    public void SetMovieUrl(StudyContentinfo si, bool autoplay = false)
    { 
        _videoplayer.url = "file://"+ GrobalVariable.FileFolderPath +"/"+ GrobalVariable.filenamewithformat(si.F_Description);
        _videoplayer.Prepare();
        //视频回调
        _videoplayer.loopPointReached -= EndReached;
        _videoplayer.loopPointReached += EndReached;
        if (autoplay)
            Playing();
    }
    /// <summary>
    /// 播放
    /// </summary>
    public void Playing()
    {
        // Playback starts only when preparation finishes. The handler is taken off first, so it is
        // added once however often the page opens.
        _videoplayer.prepareCompleted -= OnPrepareFinish;
        _videoplayer.prepareCompleted += OnPrepareFinish;
    }
    /// <summary>
    /// 准备播放完毕 
    /// </summary>
    /// <param name="source"></param>
    void OnPrepareFinish(VideoPlayer source)
    {
        if (!_videoplayer.isPlaying) { 
                _videoplayer.Play();
        }
    }
    void Pause()
    {
        if (_videoplayer != null)
        {
            if (!_videoplayer.isPlaying)
            {
                _videoplayer.Play();
                Btn_Play.GetComponent<ChangeImage>().SetImage(0);
            }
            else
            {
                _videoplayer.Pause();
                Btn_Play.GetComponent<ChangeImage>().SetImage(1);
            }
            
        }
       
    }
    /// <summary>
    /// 播放结束
    /// </summary>
    void EndReached(VideoPlayer _vp) { 

        if (!_videoplayer.isPlaying) { 
        
        }
    }
    IEnumerator Delay_Open()
    {
        yield return new WaitForSeconds(1);
        _videoplayer.Pause();
        _videoplayer.frame = 0;
    }
   
}
