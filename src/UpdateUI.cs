/*
 * Self-update screen. Start fetches the server's version string. CheckUpdate closes the Update_UI
 * page, unless the string differs from Application.version, in which case it downloads the APK
 * beside the persistent data folder. The download runs as a coroutine that polls async
 * HttpWebRequest tasks once per frame, writes 8 KB chunks while showing a percentage, and then
 * asks the Android activity to install the file. An empty version reply, a failed connection or a
 * failed read closes the page, and OnDestroy aborts a pending request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using System.IO;
using System.Net;
using UnityEngine.UI;
using AutoUpdate;
using TinyTeam.UI;

public class Filesd
{
    public string name { get; set; }
    public string path { get; set; }
    public string md5 { get;set; }
}

public class UpdateUI : MonoBehaviour
{

    private int _width = 0;
    private int _height = 0;

    private const string APK_DownLoad_Path = "https://updates.example/Personal.apk";

    public Text Content_obj;

    /// <summary>
    /// Kept in a field so CloseRequest can abort it from OnDestroy or before a new download.
    /// </summary>
    System.Net.HttpWebRequest request;

    /// <summary>
    /// Stays empty unless the server replies with message Version, so CheckUpdate gets an empty
    /// string in every other case.
    /// </summary>
    private string version = string.Empty;

    List<Filesd> downloadlist = new List<Filesd>();

    private string RootPath=string.Empty;

    private string filenamelist = string.Empty;

    void Awake()
    {
        // The parent of persistentDataPath, for example a/b/files becomes a/b. The path must
        // contain a '/'.
        RootPath=Application.persistentDataPath.Substring(0,Application.persistentDataPath.LastIndexOf("/"));
    }

    void Start()
    {
        Camera.main.orthographic=true;
        // CheckUpdate is called back once the version request finishes, whatever the outcome.
        GetMessage(CheckUpdate);
    }

    
    /// <summary>
    /// 安装APK
    /// </summary>
    /// <param name="param">APK路径</param>
    public void InstallAPK(string param)
    {
        Content_obj.text=param;

        try
        {
            Content_obj.text=param;

            AndroidJavaClass up=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
             AndroidJavaObject jo = up.GetStatic<AndroidJavaObject>("currentActivity");

             // The activity's static installAPK returns a string. Only the literal "null" closes
             // the page; any other reply leaves it open, and an exception closes it.
             string _msg=jo.CallStatic<string>("installAPK",param);

             if(_msg.Equals("null"))
             {
                 TTUIPage.ClosePage<Update_UI>();
             }
             else
             {

             }
        }
        catch(Exception)
        {
            TTUIPage.ClosePage<Update_UI>();
        }
    }

    /// <summary>
    /// Uses the same height-fitting rescale as PKUI.LateUpdate, but runs in Update here.
    /// </summary>
    void Update()
    {
        //检查是否需要变化缩放
        if (_width != Screen.width || _height != Screen.height)
        {
            //计算新的缩放比例值
            float _width_temp = GrobalVariable._Screen_Hight * Screen.width / Screen.height;

            //根据高度等比例的缩放
            this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(_width_temp, GrobalVariable._Screen_Hight);

            float _scale = Screen.width / _width_temp;

            _width = Screen.width;
            _height = Screen.height;

            this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(_scale, _scale, _scale);
        }
    }

    void RunProcess()
    {
        try
        {
          
        }
        catch
        {
            
        }
    }

    void OnApplicationQuit()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Together with OnApplicationQuit stopping the coroutines, this keeps a download from running
    /// on after the screen goes away.
    /// </summary>
    void OnDestroy()
    {
        CloseRequest();
    }
 
    void CloseRequest()
    {
        if (request != null)
            request.Abort();
    }

    /// <summary>
    /// 拷贝文件
    /// </summary>
    /// <param name="uri">url</param>
    /// <param name="saveFile">目标目录</param>
    /// <returns></returns>
    IEnumerator DownloadFunction(string uri, string saveFile)
    {
            // Aborts any earlier request before the field is replaced, and deletes a leftover file
            // so the new one starts empty.
            CloseRequest();
            //删除临时文件，如果已存在
            if (File.Exists(saveFile))
            {
                File.Delete(saveFile);
            }

            //开始下载（等回应时不阻塞主线程）
            request = (HttpWebRequest)WebRequest.Create(uri);
            request.Timeout = 5000;//5秒后超时
            // The task is polled once per frame because a coroutine cannot await it. If it faults,
            // for example because the connection fails, the page closes.
            System.Threading.Tasks.Task<WebResponse> response = request.GetResponseAsync();
            while (!response.IsCompleted)
                yield return false;
            if (!response.IsCompletedSuccessfully)
            {
                TTUIPage.ClosePage<Update_UI>();//连不上：关闭更新页
                yield break;
            }
            long countLength = response.Result.ContentLength;//获得下载数据总长度
                long lStartPos = 0;
                FileStream fs = new FileStream(saveFile, FileMode.Create);

                if (lStartPos > 0)
                {
                    request.AddRange((int)lStartPos); //设置Range值
                    print(lStartPos);
                }

                //向服务器请求，获得服务器回应数据流
                System.Net.WebResponse res = response.Result;

                Stream ns = res.GetResponseStream();

                // Each read fills at most 8192 bytes. A result of 0 means the stream has ended,
                // and a faulted read becomes -1, which stops the loop and closes the page below.
                int len = 8192;//缓存大小8K
                byte[] nbytes = new byte[len];//byte类型数组存储缓存里的数据
                int nReadSize = 0;
                System.Threading.Tasks.Task<int> read = ns.ReadAsync(nbytes, 0, len);//把网络流读到byte缓存区，0——缓存区里开始读的位置，len——读多少
                while (!read.IsCompleted)
                    yield return false;
                nReadSize = read.IsCompletedSuccessfully ? read.Result : -1;//读失败为-1

                while (nReadSize > 0)//下载未完成
                {
                    fs.Write(nbytes, 0, nReadSize);//缓存数据写入本地文件
                    read = ns.ReadAsync(nbytes, 0, len);//循环读
                    while (!read.IsCompleted)
                        yield return false;
                    nReadSize = read.IsCompletedSuccessfully ? read.Result : -1;

                    // Divides bytes written so far by the total, so the MB scaling cancels. For
                    // example, 4 MB of 16 MB shows 25.00, since {0:F} prints two decimals.
                    double dDownloadedLength = fs.Length * 1.0 / (1024 * 1024);
                    double dTotalLength = countLength * 1.0 / (1024 * 1024);
                    Content_obj.text=string.Format("版本更新（{0:F}%）", 100 * (dDownloadedLength / dTotalLength));

                    // Yields a frame after each chunk so the progress text can redraw.
                    yield return false;
                }
                ns.Close(); //关闭数据流
                fs.Close();//关闭文件流
                res.Close();

            // The streams are closed before this check, so a failed read still releases the file.
            // A normal end of 0 goes on to install.
            if (nReadSize < 0)
            {
                TTUIPage.ClosePage<Update_UI>();//下载中断：关闭更新页
                yield break;
            }
            //安装APK
            InstallAPK(saveFile);
    }

    /// <summary>
    /// 下载最新的版本文件
    /// </summary>
    /// <param name="param">服务器返回的版本号</param>
    public void CheckUpdate(string param="")
    {
        // An empty version, from a failed or non-Version reply, is treated as no update.
        if (string.IsNullOrEmpty(param))
        {
            TTUIPage.ClosePage<Update_UI>();
        }
        else
        {
            // This is plain string inequality, so any different string starts the download, not
            // only a higher one. Only an exact match skips it.
            if (Application.version!=param)
            {
                StartCoroutine(DownloadFunction(APK_DownLoad_Path, RootPath + "/Personal.apk"));
            }
            else
            {
                TTUIPage.ClosePage<Update_UI>();
            }
        }
        
    }

    /// <summary>
    /// 异步从服务器获取最新版本文件
    /// </summary>
    /// <param name="action">文件获取完成后的委托</param>
    public void GetMessage(Action<string> action=null)
    {
        StartCoroutine(SendGet(InterfaceUrl.GetAfVersion,action));
    }

    /// <summary>
    /// 异步获取最新版本文件的IEnumerator
    /// </summary>
    /// <param name="_url">更新版本的地址</param>
    /// <param name="action">文件获取完成后的委托</param>
    /// <returns></returns>
    IEnumerator SendGet(string _url,Action<string> action=null)
    {
        WWW getData=new WWW(_url);
        yield return getData;

        if(getData.error!=null)
        {
        }
        else
        {
            try
            {
                JsonData huifu=JsonMapper.ToObject(getData.text);
                // A code other than 200, or message Faile, leaves version unchanged. A reply that
                // is not valid JSON, or lacks these keys, ends in the catch.
                if(huifu["code"].ToString().Equals("200"))
                {
                    switch(huifu["message"].ToString())
                    {
                        case "Version":
                        version=huifu["content"].ToString();
                        break;
                        case "Faile":
                        break;
                    }
                }
            }
            catch(Exception)
            {
                //回应不是版本信息：按没有新版本处理，下面照样关闭更新页
            }
        }

        // Runs even after a network error, passing whatever version holds. With
        // GetMessage(CheckUpdate), the page is closed or the download starts on every outcome.
        if(action!=null)
        {
            action(version);
        }
    }
}
