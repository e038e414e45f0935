/*
 * Drives a profile-editing panel where the user changes a display name and enters the invitation
 * code of whoever invited them. Button listeners wired in Awake build a JSON body holding the
 * master user's token plus the name or code, then pass it to a Post method that wraps it in a
 * WWWForm and starts a coroutine. Each coroutine waits for the request, reports a network error
 * through Delegates.OnNoticeDelegate, and otherwise branches on the response's code and message to
 * update result_obj, Tip_txt, the invitation input and its submit button. Update keeps the panel
 * fitted to the screen height whenever the resolution changes.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using TinyTeam.UI;
public class EditInfoUI : MonoBehaviour {
    /// <summary>
    /// Last screen size the panel was laid out for; starting at 0 makes the first Update always run
    /// the layout.
    /// </summary>
    private int _width = 0;
    private int _height = 0;
    public UnityEngine.UI.InputField InputField;
    /// <summary>
    /// Result panel whose ChangeImage index reports the name save: 0 for success, 2 for a taken
    /// name, 1 for the other failures.
    /// </summary>
    public GameObject result_obj;

    public UnityEngine.UI.Text Invitation_txt;
    public GameObject Why_obj;
    public GameObject YaoQingCode_obj;
    public UnityEngine.UI.Text Tip_txt;
    void Awake ( ) {
        // Child buttons are looked up by name, so renaming AccessBtn, CloseBtn or AccessBtn_YQ in
        // the hierarchy makes Find return null and this line throw.
        this.gameObject.transform.Find( "AccessBtn" ).GetComponent<UnityEngine.UI.Button>( ).onClick.AddListener( ( ) => {
            
            // The name save body holds Token and Name; the name is not checked for emptiness here,
            // unlike the invitation code below.
            JsonData _jd = new JsonData( );
            _jd["Token"] = GrobalVariable.masteruser.Token;
            _jd["Name"] = InputField.text;
            string _jd_Str = _jd.ToJson( );
            SaveUserName( _jd_Str );
            
        } );
        this.gameObject.transform.Find( "CloseBtn" ).GetComponent<UnityEngine.UI.Button>( ).onClick.AddListener( ( ) => {
            TinyTeam.UI.TTUIPage.ClosePage<EditInfo_UI>( );
        } );
        Why_obj.GetComponent<UnityEngine.UI.Button>( ).onClick.AddListener(()=> {
            // Opens a notice explaining that the inviter's code can be entered once and cannot be
            // changed afterwards.
            TinyTeam.UI.TTUIPage.ShowPage<Notice_UI>( new NoticeFormat() {
                Type= NoticeFormat.Xiaoxi,
                Content="可以将邀请您体验使用智乐鼓的人的邀请码输入到左侧的文本框内并提交，这样后续如果有相关活动或者奖励双方将可以一起享受。\n输入之后该信息将不可再更改！"
            } );
        } );
        this.gameObject.transform.Find( "AccessBtn_YQ" ).GetComponent<UnityEngine.UI.Button>( ).onClick.AddListener( ( ) => {
            Tip_txt.text = string.Empty;
            string _jd_Str=YaoQingCode_obj.GetComponent<UnityEngine.UI.InputField>( ).text;
            // An empty code is rejected locally, so no request is sent and the tip text says so.
            if ( string.IsNullOrEmpty( _jd_Str ) ) {
                Tip_txt.text = "邀请码不能为空！";
                return;
            }
            JsonData _jd = new JsonData( );
            _jd["Token"] = GrobalVariable.masteruser.Token;
            // The code is read from the field again because _jd_Str is about to be overwritten
            // with the JSON body.
            _jd["Code"] = YaoQingCode_obj.GetComponent<UnityEngine.UI.InputField>( ).text;
            _jd_Str = _jd.ToJson( );
            Post_Save_Invitation( _jd_Str );
        } );
    }
    void Start ( ) {

        Camera.main.orthographic = true;
    }
    void Update ( ) {
        if ( _width != Screen.width || _height != Screen.height ) {
            // The height stays fixed at the design height and the width follows the screen's
            // aspect. For example, a design height of 720 on a 1920x1080 screen gives 1280.
            float width = GrobalVariable._Screen_Hight * Screen.width / Screen.height;
            //在非16:9分辨率下如果使用宽度适配，会导致文字与图片出现形变。
            this.gameObject.GetComponent<RectTransform>( ).sizeDelta = new Vector2( width, GrobalVariable._Screen_Hight );
            // Scale ratio: with width 1280 on a 1920-wide screen, _scale is 1.5, so the panel at
            // design height fills the real screen height.
            float _scale = Screen.width / width;
            // The new size is stored so the layout is redone only on the next resolution change,
            // not every frame.
            this._width = Screen.width;
            this._height = Screen.height;
            this.gameObject.GetComponent<RectTransform>( ).localScale = new Vector3( _scale, _scale, _scale );
        }
    }

    /// <summary>
    /// 保存用户名
    /// </summary>
    /// <param name="jsonstr"></param>
    public void SaveUserName ( string jsonstr ) {

        WWWForm _wform = new WWWForm( );
        // The whole JSON is sent as a single form field with an empty name; all three Post methods
        // here use this shape.
        _wform.AddField( "", jsonstr );
        StartCoroutine( SendPost( InterfaceUrl.UpdateUserName, _wform ) );
    }

    #region 后台通信
    IEnumerator SendPost ( string _url, WWWForm _wform ) {
        WWW postData = new WWW( _url, _wform );
        yield return postData;
        // When WWW reports an error the body is never parsed, so only the network notice appears.
        if ( postData.error != null ) {
            Delegates.OnNoticeDelegate( "网络连接失败！" );
        } else {
            JsonData _jd = JsonMapper.ToObject( postData.text );
            // Only code "200" reaches the message switch; any other code shows failure image 1.
            // Under 200, a message not listed in the switch shows nothing.
            if (_jd["code"].ToString().Equals("200")) {// 请求成功
                switch (_jd["message"].ToString()) {
                    case "Success": // 请求成功 
                        // The stored user name is taken from the input field's text when the
                        // response arrives, and only on Success.
                        GrobalVariable.masteruser.UserName = InputField.text;
                        result_obj.SetActive( true );
                        result_obj.GetComponent<ChangeImage>( ).SetImage( 0 );
                        break;
                    case "Exsit": // 相同名称
                        result_obj.SetActive( true );
                        result_obj.GetComponent<ChangeImage>( ).SetImage( 2 );
                        break;
                    case "NoLogin": // 没有对应用户
                        result_obj.SetActive( true );
                        result_obj.GetComponent<ChangeImage>( ).SetImage( 1 );
                        break;
                    case "NoData": // 没有数据 
                        result_obj.SetActive( true );
                        result_obj.GetComponent<ChangeImage>( ).SetImage( 1 );
                        break;
                }
            } else {
                result_obj.SetActive( true );
                result_obj.GetComponent<ChangeImage>( ).SetImage( 1 );
            }
        }
    }
    /// <summary>
    /// 获取邀请码
    /// </summary>
    /// <param name="jsonstr"></param>
    public void Post_Invitation ( string jsonstr ) {

        WWWForm _wform = new WWWForm( );
        _wform.AddField( "", jsonstr );
        StartCoroutine( Get_Invitation( InterfaceUrl.GetInvitation, _wform ) );
    }

    /// <summary>
    /// Fetches the user's own code and invitation count, and whether an inviter is already
    /// recorded.
    /// </summary>
    IEnumerator Get_Invitation ( string _url, WWWForm _wform ) {
        WWW postData = new WWW( _url, _wform );
        yield return postData;
        if ( postData.error != null ) {
            Delegates.OnNoticeDelegate( "网络连接失败！" );
        } else {
            JsonData _jd = JsonMapper.ToObject( postData.text );
            if ( _jd["code"].ToString( ).Equals( "200" ) ) {// 请求成功
                switch ( _jd["message"].ToString( ) ) {
                    case "Success": // 请求成功

                        PostInvitation _pI = JsonMapper.ToObject<PostInvitation>( _jd["content"].ToJson( ) );
                        Invitation_txt.text = string.Format("我的邀请码：{0} 您已邀请{1}人",_pI.Code,_pI.InvitationCount);
                        // A non-empty InvitationId means an inviter is already recorded: the field
                        // is disabled and shows InvitationName, and the submit button is disabled.
                        // Otherwise both are re-enabled and the field is cleared.
                        if ( !string.IsNullOrEmpty( _pI.InvitationId ) ) {
                            YaoQingCode_obj.GetComponent<UnityEngine.UI.InputField>( ).enabled = false;
                            YaoQingCode_obj.GetComponent<UnityEngine.UI.InputField>( ).text = _pI.InvitationName;
                            this.gameObject.transform.Find( "AccessBtn_YQ" ).GetComponent<UnityEngine.UI.Button>( ).enabled = false;
                        } else {
                            YaoQingCode_obj.GetComponent<UnityEngine.UI.InputField>( ).enabled = true;
                            YaoQingCode_obj.GetComponent<UnityEngine.UI.InputField>( ).text = string.Empty;
                            this.gameObject.transform.Find( "AccessBtn_YQ" ).GetComponent<UnityEngine.UI.Button>( ).enabled = true;
                        }
                        break;
                    // RequestInfoError and NoLogin leave the panel unchanged, as do non-200 codes
                    // and network errors apart from the notice.
                    case "RequestInfoError": // 请求信息错误
                        break;
                    case "NoLogin": // 没有对应用户
                        break;
                }
            }
        }
    }
    /// <summary>
    /// 保存邀请码
    /// </summary>
    /// <param name="jsonstr"></param>
    public void Post_Save_Invitation ( string jsonstr ) {

        WWWForm _wform = new WWWForm( );
        _wform.AddField( "", jsonstr );
        StartCoroutine( Get_Save_Invitation( InterfaceUrl.UpdateInvitation, _wform ) );
    }

    IEnumerator Get_Save_Invitation ( string _url, WWWForm _wform ) {
        WWW postData = new WWW( _url, _wform );
        yield return postData;
        if ( postData.error != null ) {
            Delegates.OnNoticeDelegate( "网络连接失败！" );
        } else {
            JsonData _jd = JsonMapper.ToObject( postData.text );
            if ( _jd["code"].ToString( ).Equals( "200" ) ) {// 请求成功
                switch ( _jd["message"].ToString( ) ) {
                    case "Success": // 请求成功
                        
                        PostInvitation _pI = JsonMapper.ToObject<PostInvitation>(_jd["content"].ToJson());
                        // After a successful save the same lock as in Get_Invitation is applied;
                        // if the content carries no InvitationId, nothing changes, not even the
                        // tip.
                        if ( !string.IsNullOrEmpty( _pI.InvitationId ) ) {
                            YaoQingCode_obj.GetComponent<UnityEngine.UI.InputField>( ).enabled = false;
                            YaoQingCode_obj.GetComponent<UnityEngine.UI.InputField>( ).text = _pI.InvitationName;
                            this.gameObject.transform.Find( "AccessBtn_YQ" ).GetComponent<UnityEngine.UI.Button>( ).enabled = false;
                            Tip_txt.text = "设置成功！";
                        }
                        break;
                    case "RequestInfoError": // 请求信息错误
                        break;
                    case "NoLogin": // 您还没有登陆！
                        break;
                    // NoData means the entered code was not found; NoData1 means the two users
                    // would be inviting each other.
                    case "NoData": // 邀请码不存在！
                        Tip_txt.text = "邀请码不存在！";
                        break;
                    case "NoData1": // 不能互相邀请——我邀请过你，或者你已经邀请过我
                        Tip_txt.text = "不能互相邀请！";
                        break;
                }
            }
        }
    }
    #endregion
}
