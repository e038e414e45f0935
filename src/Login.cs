/*
 * Drives the login screen, where the user picks account or phone mode. Account mode posts the name
 * and an MD5 of the password to the login endpoint. Phone mode first requests a code, then posts
 * the returned phone number and the typed code to that same endpoint. A successful reply fills
 * GrobalVariable.masteruser and swaps to the start-movie page. Credentials kept in PlayerPrefs let
 * Start log in automatically, and a phone login saves the phone number plus the hash of a default
 * password so that later starts use the account path. LateUpdate drives the 60-second resend
 * countdown that the code button starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using TinyTeam.UI;

public class Login : UIBass
{
    private string YZM = string.Empty;
    /// <summary>
    /// Filled only from the code-request reply in SendGet. Phone login requires the typed number to
    /// equal it, sends it as UserName, and saves it as the account.
    /// </summary>
    private string phone = string.Empty;
    /// <summary>
    /// Stays -1 until a mode button is pressed. 0 means account and password, 1 means phone and
    /// code. The Login button's checks and LogIn both branch on it.
    /// </summary>
    private int Login_Type =-1;
    public Text Ble_data;

    public GameObject Login_btn;
    public GameObject Change_btn;
    public GameObject Select_obj;
    /// <summary>
    /// 账号登陆框对象
    /// </summary>
    public GameObject Zhanghao_obj;
    /// <summary>
    /// 手机登陆框对象
    /// </summary>
    public GameObject Phone_obj;
    /// <summary>
    /// 获取验证码按钮
    /// </summary>
    public Button Yzm_btn;
    /// <summary>
    /// 进入手机登陆界面按钮
    /// </summary>
    public Button Phone_btn;
    /// <summary>
    /// 进入账号登陆界面按钮
    /// </summary>
    public Button ZH_btn;
    //获取验证码等待时间
    public Text YZM_Text;
    /// <summary>
    /// 账号
    /// </summary>
    public InputField AcInputField;
    /// <summary>
    /// 密码
    /// </summary>
    public InputField PsInputField;
    /// <summary>
    /// 手机号码
    /// </summary>
    public InputField phInputField;
    /// <summary>
    /// 验证码
    /// </summary>
    public InputField yzInputField;


    /// <summary>
    /// Seconds left before another code may be requested. LateUpdate decrements it, and it is reset
    /// to 60 whenever a request starts or the countdown is cancelled.
    /// </summary>
    private int countdown = 60;
    private float time_temp = 0.0f;
    /// <summary>
    /// While true, taps on the code button are ignored and LateUpdate keeps ticking the countdown.
    /// </summary>
    private bool cout_down_lock = false;

    void Awake()
    {
        Camera.main.orthographic = true;
        // The password field is filled with the stored value, which after any login is the
        // 32-character hash rather than the typed password. LogIn recognises this and sends it
        // unchanged.
        if (PlayerPrefs.HasKey("_AccountNum"))
        {
            AcInputField.text = PlayerPrefs.GetString("_AccountNum", "DefaultValue");
        }
        if (PlayerPrefs.HasKey("_PassWord"))
        {
            PsInputField.text = PlayerPrefs.GetString("_PassWord", "DefaultValue");
        }

        // Each failed check shows a prompt and returns before any request is made. With Login_Type
        // still -1, neither branch runs and LogIn sends nothing.
        Login_btn.GetComponent<Button>().onClick.AddListener(() =>
        {
            string jsonStr = Messages.normalmsg(string.Empty, string.Empty);
            if (Login_Type==0)
            {
                if (AcInputField.text.Trim().Equals(string.Empty))
                {
                    jsonStr = Messages.normalmsg(MessageType.UsernameOrPasswordEmpty.ToString(), "usernameempty");
                    TTUIPage.ShowPage<Prompt_UI>(jsonStr);
                    return;
                }
                if (PsInputField.text.Trim().Equals(string.Empty))
                {
                    jsonStr = Messages.normalmsg(MessageType.UsernameOrPasswordEmpty.ToString(), "passwordempty");
                    TTUIPage.ShowPage<Prompt_UI>(jsonStr);
                    return;
                }
            }
            else if (Login_Type == 1)
            {
                // The typed number must equal phone, which is only set by a successful code
                // request. The user must therefore request a code for this same number before
                // logging in.
                if (phInputField.text.Trim().Equals(string.Empty)||!phInputField.text.Trim().Equals(phone))
                {
                    jsonStr = Messages.normalmsg(MessageType.phoneempty.ToString(), "phoneempty");
                    TTUIPage.ShowPage<Prompt_UI>(jsonStr);
                    return;
                }
                if (yzInputField.text.Trim().Equals(string.Empty))
                {
                    jsonStr = Messages.normalmsg(MessageType.yzmempty.ToString(), "yzmempty");
                    TTUIPage.ShowPage<Prompt_UI>(jsonStr);
                    return;
                }
            }
            // Shown before the request starts so the user sees a pending state while the coroutine
            // runs.
            jsonStr = Messages.normalmsg(MessageType.Waitting.ToString(), "waitting"); 
            TTUIPage.ShowPage<Prompt_UI>(jsonStr);
            LogIn();
        });

        //手机登陆
        Phone_btn.onClick.AddListener(delegate
        {
            // Hides the mode selector and shows the phone box with the Login and Change buttons.
            // The SetImage index matches Login_Type, 1 for phone.
            Login_Type = 1;
            Zhanghao_obj.SetActive(false);
            Select_obj.SetActive(false);
            Phone_obj.SetActive(true);
            Change_btn.SetActive(true);
            Login_btn.SetActive(true);
            Change_btn.GetComponent<ChangeImage>().SetImage(1);
            Login_btn.GetComponent<ChangeImage>().SetImage(1);

        });

        //账号登陆
        ZH_btn.onClick.AddListener(delegate
        {
            // Same as the phone button, but for the account box, with index 0.
            Login_Type = 0;
            Zhanghao_obj.SetActive(true);
            Select_obj.SetActive(false);
            Phone_obj.SetActive(false);
            Change_btn.SetActive(true);
            Login_btn.SetActive(true);
            Change_btn.GetComponent<ChangeImage>().SetImage(0);
            Login_btn.GetComponent<ChangeImage>().SetImage(0);
        });



        Change_btn.GetComponent<Button>().onClick.AddListener(() =>
        {
            // Toggles between the two modes. Any value other than 0, including -1, switches to
            // account mode.
            if (Login_Type == 0)
            {
                Login_Type = 1;
                Zhanghao_obj.SetActive(false);
                Phone_obj.SetActive(true);
                Change_btn.GetComponent<ChangeImage>().SetImage(1);
                Login_btn.GetComponent<ChangeImage>().SetImage(1);
            }
            else
            {
                Login_Type = 0;
                Zhanghao_obj.SetActive(true);
                Phone_obj.SetActive(false);
                Change_btn.GetComponent<ChangeImage>().SetImage(0);
                Login_btn.GetComponent<ChangeImage>().SetImage(0);
            }
        });

        //获取验证码
        Yzm_btn.onClick.AddListener(delegate {
            
            if (cout_down_lock)
                return;
            //check phone number
            string phone = phInputField.text.Trim();
            // This local phone shadows the field of the same name. The field changes only when
            // SendGet parses the server's reply.
            if (string.IsNullOrEmpty(phone))
            {
               string jsonStr =  Messages.normalmsg(MessageType.phoneempty.ToString(), "phoneempty");
               TTUIPage.ShowPage<Prompt_UI>(jsonStr);
                return;
            }

            LitJson.JsonData jsondata = new LitJson.JsonData();
            jsondata["phone"] = phone;
            // The countdown starts as soon as the request is launched, without waiting for its
            // result, so it runs even when the request fails.
            this.GetYzm(jsondata.ToJson(), null);
            this.cout_down_lock = true;
            countdown = 60;
        });

        //显示注册协议
        transform.Find("agreementBtn").GetComponent<Button>().onClick.AddListener(delegate {
            TTUIPage.ShowPage<Agreement_UI>();
        });
    }

    /// <summary>
    /// 登陆
    /// </summary>
    private void LogIn()
    {
        string username = string.Empty;
        string pwd = string.Empty;
        if (Login_Type==0)
        {
            username = AcInputField.text.Trim();
            //保存的是密码的MD5（32位），输入框里还是它时直接发送；旧版保存的明文照样先算MD5
            string saved = PlayerPrefs.GetString("_PassWord");
            // A value saved by an earlier login is a 32-character MD5. If the field still holds
            // exactly that, it is sent as is rather than hashed again. Any other text is hashed,
            // including a saved plain password, whose length is not 32.
            pwd = PsInputField.text == saved && saved.Length == 32 ? saved : Md5.md5(PsInputField.text,0);
            // The device's unique identifier travels with the credentials. The key names are sent
            // exactly as spelled here.
            string jsonStr = Messages.RequestMsg1("UserName", username, "Passwrod", pwd, "DeviceId", SystemInfo.deviceUniqueIdentifier);
            SendLoginMessage(jsonStr);
            // These are saved right after the request starts, before any reply, so a rejected
            // login still overwrites the stored account and hash.
            PlayerPrefs.SetString("_PassWord", pwd);
            PlayerPrefs.SetString("_AccountNum", AcInputField.text);
        }
        else if (Login_Type == 1)
        {
            // Cancels the countdown and restores the label before sending, so a new code can be
            // requested at once if this login fails.
            cout_down_lock = false;
            countdown = 60;
            YZM_Text.text = "获取验证码";
            YZM_Login(string.Empty);
        }
        
    }

    //通过验证码登陆：验证码随登陆请求发给服务器核对，错误时由服务器回复
    void YZM_Login(string param = "")
    {
        // The request uses the phone field set by the code reply, not the typed number; the login
        // button has already checked that the two match.
        string inputYzm = yzInputField.text.Trim();
        LitJson.JsonData jsondata = new LitJson.JsonData();
        jsondata["UserName"] = phone;
        jsondata["yzm"] = inputYzm;
        PhoneLogin(jsondata.ToJson(), Phone_LoginOK);
    }

    /// <summary>
    /// Reached only through PhonePost's Success branch. Saving the phone as the account and the
    /// hash of the default password means the next Start takes the account path, and LogIn sends
    /// this 32-character hash unchanged.
    /// </summary>
    void Phone_LoginOK(string param = "")
    {
        //登录成功才保存：密码默认为“123456”（存它的MD5）
        PlayerPrefs.SetString("_PassWord", Md5.md5("123456",0));
        PlayerPrefs.SetString("_AccountNum", phone);
        Delegates.OnNoticeDelegate("hide");
        TTUIPage.ClosePage<Login_UI>();
        TTUIPage.ClosePage<Prompt_UI>();
        TTUIPage.ShowPage<StartMovie_UI>();
        //弹出提示框
        TTUIPage.ShowPage<Notice_UI>(new NoticeFormat() { Type = NoticeFormat.Xiaoxi, Content = string.Format("恭喜您，您下次直接可以使用您的手机号：{0} 作为账号登录系统啦，默认密码为:123456", phone) });
    }
    //登陆请求
    public void SendLoginMessage(string jsonstr)
    {
        //异步处理
        WWWForm wform = new WWWForm();
        // The whole JSON string becomes the value of one form field with an empty name.
        wform.AddField(string.Empty, jsonstr);
        StartCoroutine(SendPost(InterfaceUrl.Loginpath, wform));
    }
   // 异步调用登入接口 
    IEnumerator SendPost(string _url, WWWForm _wform)
    {
        using WWW postData = new WWW(_url, _wform);
        yield return postData;
        // A non-null error means the transfer itself failed. A notice is shown and the body is not
        // parsed.
        if (postData.error != null)
        {
            Delegates.OnNoticeDelegate("网络连接失败！");
        }
        else
        {
            LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(postData.text);
            // The code is compared as text. Any value other than "200" shows the same failure
            // notice as a transport error.
            if (jsonData["code"].ToString().Equals("200"))
            {
                // Only "Success" and "Faile" are handled. Any other message leaves the screen as
                // it is, with nothing shown.
                switch (jsonData["message"].ToString())
                {
                    case "Success":
                        string userName = jsonData["content"]["UserName"].ToString();
                        string token = jsonData["content"]["Token"].ToString();
                        string account = jsonData["content"]["Account"].ToString();
                        string fnick = string.Empty;
                        string roleid = string.Empty;
                        // Optional fields fall back when null. The nickname gets a fixed
                        // placeholder; role, address and phone get empty strings.
                        if (jsonData["content"]["F_NickName"] != null)
                            fnick = jsonData["content"]["F_NickName"].ToString();
                        else
                            fnick = "未知";

                        if (jsonData["content"]["RoleId"] != null)
                            roleid = jsonData["content"]["RoleId"].ToString();
                        else
                            roleid = string.Empty;

                        string address = string.Empty;
                        if (jsonData["content"]["F_Address"] != null)
                        {
                            address = jsonData["content"]["F_Address"].ToString();
                        }
                        // A local holding the account's mobile number from the reply. It shadows
                        // the phone field, which stays unchanged.
                        string phone = string.Empty;
                        if (jsonData["content"]["F_MobilePhone"] != null)
                        {
                            phone = jsonData["content"]["F_MobilePhone"].ToString();
                        }


                        GrobalVariable.masteruser.gamecurrency = int.Parse(jsonData["content"]["Score"].ToString());

                        GrobalVariable.masteruser.Updatename(userName, token, account, roleid,phone);
                        GrobalVariable.masteruser.UpdateSchool(fnick, address, string.Empty);
                        // Money, Score and Diamonds are parsed as float and truncated toward zero
                        // by the cast, so "12.7" gives 12.
                        GrobalVariable.masteruser.UpdateScore((int)float.Parse(jsonData["content"]["Money"].ToString()), (int)float.Parse(jsonData["content"]["Score"].ToString()), (int)float.Parse(jsonData["content"]["Diamonds"].ToString()));
                        // The three counts go through int.Parse and must be whole-number strings.
                        GrobalVariable.masteruser.UpdateCount(
                                            int.Parse(jsonData["content"]["F_SongCount"].ToString()),
                                            int.Parse(jsonData["content"]["F_LevelCount"].ToString()),
                                              int.Parse(jsonData["content"]["F_CourseCount"].ToString()));
                        Delegates.OnNoticeDelegate("hide");
                        TTUIPage.ClosePage<Login_UI>();
                        TTUIPage.ShowPage<StartMovie_UI>();
                        break;
                    case "Faile":
                        Delegates.OnNoticeDelegate(jsonData["content"].ToString());
                        break;
                }
            }
            else
            {
                Delegates.OnNoticeDelegate("网络连接失败！");
            }
        }
    }

    /// <summary>
    /// Posts to the same endpoint as account login. Its reply handler stores name, token and
    /// account with an empty role and the phone field, then leaves page changes to the callback.
    /// </summary>
    public void PhoneLogin(string jsonstr, Action<string> action = null)
    {
        WWWForm wform = new WWWForm();
        wform.AddField(string.Empty, jsonstr);
        StartCoroutine(PhonePost(InterfaceUrl.Loginpath, wform, action));
    }

    IEnumerator PhonePost(string _url, WWWForm _wform, Action<string> action= null)
    {
        using WWW postData = new WWW(_url, _wform);
        yield return postData;
        if (postData.error != null)
        {
            Delegates.OnNoticeDelegate("网络连接失败！");
        }
        else
        {
            LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(postData.text);
            if (jsonData["code"].ToString().Equals("200"))
            {
                switch (jsonData["message"].ToString())
                {
                    case "Success":
                        string userName = jsonData["content"]["UserName"].ToString();
                        string token = jsonData["content"]["Token"].ToString();
                        string account = jsonData["content"]["Account"].ToString();

                        GrobalVariable.masteruser.Updatename(userName, token, account, string.Empty, phone );
                        GrobalVariable.masteruser.gamecurrency = int.Parse(jsonData["content"]["Score"].ToString());
                        GrobalVariable.masteruser.UpdateScore((int)float.Parse(jsonData["content"]["Money"].ToString()), (int)float.Parse(jsonData["content"]["Score"].ToString()), (int)float.Parse(jsonData["content"]["Diamonds"].ToString()));

                        GrobalVariable.masteruser.Updatename(jsonData["content"]["UserName"].ToString(), jsonData["content"]["Token"].ToString(), account, string.Empty, phone);
                        // YZM_Login passes Phone_LoginOK here, and that callback is what closes
                        // the login page on the phone path.
                        if (action != null)
                        {
                            action(string.Empty);
                        }
                        break;
                    case "Faile":
                        Delegates.OnNoticeDelegate(jsonData["content"].ToString());
                        break;
                }
            }
            else
            {
                Delegates.OnNoticeDelegate("网络连接失败！");
            }
        }
    }


    public void ClearPassword()
    {
        // Found by hierarchy path rather than through PsInputField. If that child path is missing,
        // Find returns null and GetComponent throws.
        transform.Find("PasswordBg/InputField").GetComponent<InputField>().text = string.Empty;
    }

    void LateUpdate()
    {
        KeyControl();
        if (cout_down_lock)
        {
            time_temp += Time.deltaTime;
            // Each tick needs a full second of accumulated frame time. Resetting to zero drops any
            // overshoot: frames totalling 1.03 s count as one second and the 0.03 s is lost. The
            // first tick shows "59s", and after 60 ticks the lock clears and the label returns.
            if (time_temp >= 1.0f)
            {
                time_temp = 0.0f;
                countdown--;
                YZM_Text.text = string.Format("{0}s", countdown);
                if (countdown <= 0)
                {
                    cout_down_lock = false;
                    countdown = 60;
                    YZM_Text.text = "获取验证码";
                }
            }
        }
    }

    public void KeyControl()
    {
    }

    /// <summary>
    /// Start runs after Awake, so the fields may already be filled. Only the mode selector is shown
    /// here.
    /// </summary>
    void Start()
    {
        Camera.main.orthographic = true;
        Login_btn.SetActive(false);
        Change_btn.SetActive(false);
        Zhanghao_obj.SetActive(false);
        Phone_obj.SetActive(false);
        Select_obj.SetActive(true);
        // Auto-login needs both keys. It sets account mode without showing the account box, so a
        // failed auto-login leaves only the selector visible.
        if (PlayerPrefs.HasKey("_AccountNum") && PlayerPrefs.HasKey("_PassWord"))
        {
            AcInputField.text = PlayerPrefs.GetString("_AccountNum", "DefaultValue");
            PsInputField.text = PlayerPrefs.GetString("_PassWord", "DefaultValue");
            Login_Type = 0;
            LogIn();
        }
        
    }

    //获取验证码
    public void GetYzm(string str, Action<string, string> action= null)
    {
        // The phone is sent as JSON in the single empty-named form field, as in the login
        // requests.
        WWWForm wform = new WWWForm();
        wform.AddField(string.Empty, str);
        StartCoroutine(SendGet(InterfaceUrl.GetAfYZM, wform, action));
    }

    IEnumerator SendGet(string _url, WWWForm _wform, Action<string, string> action= null)
    {
        using WWW getData = new WWW(_url, _wform);
        yield return getData;
        if (getData.error != null)
        {
            // On transport failure it opens the prompt page and passes the failure text to the
            // notice delegate.
            TTUIPage.ShowPage<Prompt_UI>();
            Delegates.OnNoticeDelegate("网络连接失败！");
        }
        else
        {
            LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(getData.text);
            if (jsonData["code"].ToString().Equals("200"))
            {
                // Only a Success reply with code "200" updates phone. Other messages and codes are
                // ignored without any notice.
                switch (jsonData["message"].ToString())
                {
                    case "Success":
                        phone = jsonData["content"]["phone"].ToString();
                        break;
                }
            }
        }
        // The callback runs after every outcome, including failure, and then phone may still hold
        // a number from an earlier request.
        if (action != null)
        {
            action(YZM,phone);
        }
      
    }

}
