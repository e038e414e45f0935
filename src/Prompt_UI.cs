/*
 * Pop-up message box with a text, a close button and a waiting image, driven two ways. Refresh
 * parses the page data as JSON and picks text and controls by matching its Message field to
 * MessageType names. Listener, subscribed to Delegates.NoticeEvent in Awake, either hides the box
 * or shows the notice text with the close button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TinyTeam.UI;
using LitJson;

public class Prompt_UI : TTUIPage
{
    UnityEngine.GameObject AlarmContent_Obj;
    UnityEngine.GameObject Button_AlarmClose_Obj;
    UnityEngine.GameObject Image_Waiting_Obj;

    public Prompt_UI()
        : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/Prompt_UI";
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        Delegates.NoticeEvent += new Delegates.NoticeDelegate(Listener);
        AlarmContent_Obj = transform.Find("AlarmContent").gameObject;
        Button_AlarmClose_Obj = transform.Find("CloseBtn").gameObject;
        Image_Waiting_Obj = transform.Find("WaitingImg").gameObject;
        Button_AlarmClose_Obj.GetComponent<Button>().onClick.AddListener(() => { Hide(); });
    }

    private void Listener(string message)
    {
        // The literal "hide" is a command, not text: it closes the box instead of showing the
        // word.
        if (message.Equals("hide"))
        {
            Hide();
        }
        else
        {
            AlarmContent_Obj.GetComponent<Text>().text = message;
            Image_Waiting_Obj.SetActive(false);
            Button_AlarmClose_Obj.SetActive(true);

        }
    }

    public override void Refresh()
    {
        // With no data, the default message from Messages.normalmsg is parsed instead, and its
        // Message decides which branch, if any, runs.
        string result = data != null ? data as string : Messages.normalmsg(string.Empty, string.Empty);
        JsonData Results = JsonMapper.ToObject(result);
        // Message is compared to enum names, e.g. "Waitting" selects the spinner branch; an
        // unmatched Message leaves the previous text and controls as they were.
        if (Results["Message"].ToString().Equals(MessageType.UsernameOrPasswordEmpty.ToString()))
        {
            AlarmContent_Obj.GetComponent<Text>().text = "账号密码不能为空！";
            Image_Waiting_Obj.SetActive(false);
            Button_AlarmClose_Obj.SetActive(true);
        }
        else if (Results["Message"].ToString().Equals(MessageType.Waitting.ToString()))
        {
            AlarmContent_Obj.GetComponent<Text>().text = string.Empty;
            Image_Waiting_Obj.SetActive(true);
            Button_AlarmClose_Obj.SetActive(false);
        }
        else if (Results["Message"].ToString().Equals(MessageType.phoneempty.ToString()))
        {
            AlarmContent_Obj.GetComponent<Text>().text = "手机号码不能为空";
            Image_Waiting_Obj.SetActive(false);
            Button_AlarmClose_Obj.SetActive(true);
        }
        else if (Results["Message"].ToString().Equals(MessageType.yzmempty.ToString()))
        {
            AlarmContent_Obj.GetComponent<Text>().text = "验证码不能为空";
            Image_Waiting_Obj.SetActive(false);
            Button_AlarmClose_Obj.SetActive(true);
        }
        else if (Results["Message"].ToString().Equals(MessageType.yzmerror.ToString()))
        {
            AlarmContent_Obj.GetComponent<Text>().text = "验证码错误";
            Image_Waiting_Obj.SetActive(false);
            Button_AlarmClose_Obj.SetActive(true);
        }
        else if (Results["Message"].ToString().Equals(MessageType.Invitation_null.ToString()))
        {
            AlarmContent_Obj.GetComponent<Text>().text = "邀请码不能为空！";
            Image_Waiting_Obj.SetActive(false);
            Button_AlarmClose_Obj.SetActive(true);
        }
    }
}
