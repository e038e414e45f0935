using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TinyTeam.UI;
using UnityEngine;

/// <summary>
/// App-wide state: local folders, the logged-in user, play and download state, shop caches and
/// the page history used by the back buttons.
/// </summary>
public static class GrobalVariable
{
    #region 屏幕
    /// <summary>
    /// Design height of every canvas; the width follows the screen's aspect ratio.
    /// </summary>
    public static float _Screen_Hight = 720f;
    public static ScrennType _screenType = ScrennType.Other;
    public static string UI_Current_Page_Name = string.Empty;
    #endregion

    #region 文件夹
    /// <summary>
    /// Local store of charts, example audio and lesson videos; files are named after the last
    /// segment of their URL.
    /// </summary>
    public static string FileFolderPath
    {
        get { return Application.persistentDataPath + "/Files"; }
    }
    public static string FileTempFolderPath
    {
        get { return Application.persistentDataPath + "/FileTemp"; }
    }
    public static string UpdateTempFolderPath
    {
        get { return Application.persistentDataPath + "/UpdateTemp"; }
    }
    /// <summary>
    /// DownLoad saves into these and the games read from FileFolderPath, so they are the same
    /// folder.
    /// </summary>
    public static string MidiFolderPath
    {
        get { return FileFolderPath; }
    }
    public static string ExampleFolderPath
    {
        get { return FileFolderPath; }
    }
    public static string AccompanyFolderPath
    {
        get { return FileFolderPath; }
    }
    #endregion

    #region 用户与设备
    public static MasterUser masteruser = new MasterUser();
    public static bool DeviceLink = false;
    public static bool BGM_Play = true;
    public static float BGM_VOLUNE = 0.5f;
    public static string NoticeStr = string.Empty;
    #endregion

    #region 游戏
    public static List<string> HitEventList = new List<string>();
    public static bool Is_Gameing = false;
    /// <summary>
    /// Song clock in ms.
    /// </summary>
    public static float Play_Time = 0;
    public static float Testing_Buffer = 0;
    /// <summary>
    /// Lead-in in ms added to every note and bar time (the 1600 ms note delay of NoteFunc).
    /// </summary>
    public static float Buffer_Time = 1600f;
    #endregion

    #region 下载
    public static bool IsOpenDownloadThread = true;
    public static bool IsLoadDownloadList = true;
    public static List<DownLoadData> ObjDownLoadingDic = new List<DownLoadData>();
    public static List<DownLoadData> ObjDownLoadDic = new List<DownLoadData>();
    #endregion

    #region 曲库
    public static int PageSize = 10;
    public static SortType ShopSortType = SortType.Default;
    /// <summary>
    /// Shop cache, one dictionary (category id to content) per SortType.
    /// </summary>
    public static Dictionary<string, CategoryContent>[] ObjCategoryContent = NewCategoryContent();
    public static Dictionary<string, CategoryContent> ObjSearchCategroyContent = new Dictionary<string, CategoryContent>();
    public static List<Songjason> ObjMyClassCurrentCategorySongs = new List<Songjason>();
    public static string Select_Category_Id = string.Empty;
    public static string Select_Category_Name = string.Empty;
    public static bool IsHomeWork = false;
    public static StudyType Study_Type = StudyType.Songs;
    public static Dictionary<string, Songjason> ObjShoppingCartData = new Dictionary<string, Songjason>();
    public static float TotlePrice = 0;
    public static List<string> F_idList = new List<string>();
    public static List<GameObject> ObjShoppingCart = new List<GameObject>();
    public static Dictionary<string, HomeWorkContent> ObjHomeWorkSongs = new Dictionary<string, HomeWorkContent>();
    public static List<StudyRecordJson> studyRecordJson = new List<StudyRecordJson>();
    public static List<RankItem> integraList = new List<RankItem>();
    public static List<RankItem> SongRankList = new List<RankItem>();
    public static List<RankItem> TimeRankList = new List<RankItem>();
    public static List<NewSongItem> newsongList = new List<NewSongItem>();

    private static Dictionary<string, CategoryContent>[] NewCategoryContent()
    {
        Dictionary<string, CategoryContent>[] content = new Dictionary<string, CategoryContent>[Enum.GetValues(typeof(SortType)).Length];
        for (int i = 0; i < content.Length; i++)
        {
            content[i] = new Dictionary<string, CategoryContent>();
        }
        return content;
    }
    #endregion

    #region 页面回退
    /// <summary>
    /// Pages in the order they were entered; the last one is the current page.
    /// </summary>
    private static List<TTUIPage> TTUIPageList = new List<TTUIPage>();

    /// <summary>
    /// Called on every Refresh of a page: a page already in the history becomes the current one
    /// again (the pages entered after it are dropped), any other page is added.
    /// </summary>
    public static void AddTTUIPage(TTUIPage page)
    {
        int index = TTUIPageList.IndexOf(page);
        if (index >= 0)
        {
            TTUIPageList.RemoveRange(index + 1, TTUIPageList.Count - index - 1);
        }
        else
        {
            TTUIPageList.Add(page);
        }
    }

    /// <summary>
    /// Hides the last n pages and shows the page before them again; with no page left, the main
    /// page.
    /// </summary>
    public static void PreTTUIPage(int n)
    {
        for (int i = 0; i < n && TTUIPageList.Count > 0; i++)
        {
            TTUIPage page = TTUIPageList[TTUIPageList.Count - 1];
            TTUIPageList.RemoveAt(TTUIPageList.Count - 1);
            page.Hide();
        }
        if (TTUIPageList.Count == 0)
        {
            TTUIPage.ShowPage<Main_UI>();
            return;
        }
        // ShowPage is generic in the page type, so it is called for the stored page's own type.
        foreach (MethodInfo method in typeof(TTUIPage).GetMethods(BindingFlags.Public | BindingFlags.Static))
        {
            if (method.Name == "ShowPage" && method.IsGenericMethodDefinition && method.GetParameters().Length == 1 && method.GetParameters()[0].ParameterType == typeof(object))
            {
                method.MakeGenericMethod(TTUIPageList[TTUIPageList.Count - 1].GetType()).Invoke(null, new object[] { null });
                return;
            }
        }
    }
    #endregion

    #region 文件
    /// <summary>
    /// The local file name of a URL or path: the text after the last '/'.
    /// </summary>
    public static string filenamewithformat(string path)
    {
        if (string.IsNullOrEmpty(path)) return string.Empty;
        return path.Substring(path.LastIndexOf("/") + 1);
    }

    /// <summary>
    /// Sets and returns the entry's state: Downloaded when its chart and example audio are in
    /// FileFolderPath, the queue's state while it is queued, otherwise NotAddDownload.
    /// </summary>
    public static DownLoadData CheckFileIsBeing(DownLoadData _downloaddata)
    {
        DownLoadData loading = ObjDownLoadingDic.Find(t => t.F_Id == _downloaddata.F_Id);
        if (File.Exists(FileFolderPath + "/" + filenamewithformat(_downloaddata.F_MidiPath)) && File.Exists(FileFolderPath + "/" + filenamewithformat(_downloaddata.F_AudioExample)))
        {
            _downloaddata.DownloadState = DownloadStateEnum.Downloaded.ToString();
        }
        else if (loading != null)
        {
            _downloaddata.DownloadState = loading.DownloadState;
        }
        else
        {
            _downloaddata.DownloadState = DownloadStateEnum.NotAddDownload.ToString();
        }
        return _downloaddata;
    }
    #endregion
}
