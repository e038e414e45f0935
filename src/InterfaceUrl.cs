/*
 * Holds the server endpoints as public static strings. A base host is read from an environment
 * variable, with a built-in default used when it is not set. Each endpoint is that host plus a
 * fixed API path, and all of them are built once when the class is first initialized. The login
 * screen uses Loginpath for both account and phone login, and GetAfYZM to request a verification
 * code. Changing the variable after the class has been touched has no effect on paths already
 * built.
 */
using UnityEngine;

public class InterfaceUrl 
{
    /// <summary>
    /// C# runs static initializers in textual order, so this field must stay above every field that
    /// concatenates it. A field moved above it would read a null url and hold only the bare path.
    /// The ?? fallback applies only when the variable is absent, which is when
    /// GetEnvironmentVariable returns null.
    /// </summary>
    private static string url = System.Environment.GetEnvironmentVariable("DRUMLEARN_API") ?? "https://afinterface.drumlearn.example";
    /// <summary>
    /// Not combined with url and has no path appended in this class, so it is a separate host used
    /// as written.
    /// </summary>
    public static string audiourl = "https://manage.drumlearn.example";

    /*===== Login Interface =====*/
    public static string Loginpath = url + "/API/AfricaUser/CheckLogin_Person";
    /// <summary>
    /// Loginpath, just above, is posted to by both login flows. The JSON payload travels as the
    /// value of a single form field with an empty name, and the reply is read for its code, message
    /// and content fields.
    /// </summary>
    public static string GetAfVersion = url + "/API/AfricaUser/GetAfVersion";
    /// <summary>
    /// Posted a JSON object with a phone key. A Success reply carries content.phone, which the
    /// login screen keeps as the number that phone login must match.
    /// </summary>
    public static string GetAfYZM = url + "/API/AfricaUser/GetAfYZM";
    /// <summary>
    /// Unlike most login calls here it sits under /API/User rather than /API/AfricaUser, so a
    /// change to either prefix must be made per field.
    /// </summary>
    public static string LoginOutpath = url + "/API/User/LoginOut";
    /*[MySong]*/
    public static string MySongpath = url + "/API/SongInfo/GetCategoryList";
    public static string GetSongsList = url + "/API/AfricaUser/GetSongsList";
    public static string UpdateUserName = url + "/API/AfricaUser/UpdateUserName";
    public static string GetInvitation = url + "/API/AfricaUser/GetInvitation";
    public static string UpdateInvitation = url + "/API/AfricaUser/UpdateInvitation";
    public static string GetInvitationCount = url + "/API/AfricaUser/GetInvitationCount";
    public static string GetChallenged = url + "/API/AfricaUser/GetChallenged";

    public static string ShopSongListpath = url + "/API/SongInfo/ShopSongsByCategoryIdOrder";
    public static string MyBuySongListpath = url + "/API/SongInfo/GetSongsByUserOrder";
    /*[MyCourse]*/
    public static string MyCoursepath = url + "/API/Course/GetCategoryListWithuser";
    public static string MyCourseSongpath = url + "/API/Course/GetBuyCoursesByUserId";
    public static string MyLevelSongpath = url + "/API/Level/GetBuyLevelsByUserId";

    /*[Shop]*/
    /*===== Course Interface =====*/
    public static string ShopCoursepath = url + "/API/Course/GetCategoryListWithoutuser";
    public static string ShopCoursechildpath = url + "/API/Course/GetCategoryListWithParentid";
    public static string ShopCoursesongspath = url + "/API/Course/GetCoursesByCategoryId";
    /*===== Level Interface =====*/
    public static string ShopLevelSongpath = url + "/API/Level/GetLevelCategoryListWithuser";
    public static string Shoplevelschildpath = url + "/API/Level/GetLevelListWithParentid";
    public static string ShopLevelsongspath = url + "/API/Level/GetLevelsByCategoryId";

    public static string ShopLevelpath = url + "/API/Level/GetLevelCategoryListWithoutuser";

    /// <summary>
    /// Built from the same path as ShopLevelSongpath, so the two fields always hold identical
    /// strings.
    /// </summary>
    public static string MyLevelpath = url + "/API/Level/GetLevelCategoryListWithuser";

    public static string GetStudyCourseByfid = url + "/API/AfricaUser/GetStudyCourseByfid";

    // **************************支付接口**************************
    public static string PaySongs = url + "/API/SongInfo/PostBuySongs";
    /// <summary>
    /// Like every field here, these are public and not readonly, so any code may reassign them at
    /// runtime. Reassigning one does not affect the others, since each was concatenated
    /// independently.
    /// </summary>
    public static string PayCourse = url + "/API/Course/PostBuyCourses";
    public static string PayLevel = url + "/API/Level/PostBuyLevels";
    public static string PostBalance = url + "/API/User/Checkbalance";
    
    // **************************评分接口**************************
    public static string RecordSongs = url + "/API/SongInfo/PostSongStudyRecord";
    public static string RecordCourses = url + "/API/Course/PostCourseStudyRecord";
    public static string RecordLevels = url + "/API/Level/PostLevelStudyRecord";
    
    // **************************设备类型接口********************************
    public static string DeviceTypePath = url + "/API/Product/GetProduct";

    // **************************歌曲搜索接口********************************
    public static string SearchSongpath = url + "/API/SongInfo/GetSongsByKeyWords";
    public static string MyClassSerchSongpath = url + "/API/SongInfo/GetSongsByKeyWordsInClassRoom";

    // **************************更新用户信息接口********************************
    public static string UserDataPath = url + "/API/User/UpdateUserInfo";

    // **************************鼓点信号接口********************************
    public static string DrumSignalPath = url + "/API/DrumSignal/GetDrumSignalList";

    // **************************广告信号接口********************************
    public static string AdvertisementPath = url + "/API/Ad/GetAdList";

    // **************************公告接口********************************
    public static string NoticePath = url + "/API/Notice/GetNoticeList";

    // **************************我的积分接口********************************
    public static string IntegralPath = url + "/API/User/GetScoreArray";

    // **************************歌曲总数接口********************************
    public static string SongCountPath = url + "/API/User/GetSongCountArray";

    // **************************课程总数接口********************************
    public static string CourseCountPath = url + "/API/User/GetCourseCountArray";

    // **************************关卡总数接口********************************
    public static string LevelCountPath = url + "/API/User/GetLevelCountArray";

    // **************************学习时长接口********************************
    public static string StudyTimePath = url + "/API/User/GetStudyTimeArray";

    // **************************热点歌曲接口********************************
    public static string HotSongsPath = url + "/API/SongInfo/GetHotSongsArray";

    // **************************最新歌曲接口********************************
    public static string NewSongsPath = url + "/API/SongInfo/GetNEWSongsArray";

    // **************************资源占比接口********************************
    public static string ResoursesPath = url + "/API/User/GetResourcesArray";

    // **************************班级排名接口********************************
    public static string SongRankingPath = url + "/API/SongInfo/GetSongStudyRecord";

    // **************************作业接口********************************
    public static string HomeWorkPath = url + "/API/HomeWork/GetStuHomeWorkList";
    /// <summary>
    /// The homework endpoints differ only in their last path segment. Their names are kept exactly
    /// as written because other code refers to the fields by name.
    /// </summary>
    public static string HomeWorkRecordPath = url + "/API/HomeWork/GetHomeWorkRecordByStuToken";
    public static string SendHomeWorkRecordPath = url + "/API/HomeWork/AddHomeWorkRecord";
    public static string GetStadyRecordPath = url + "/API/HomeWork/GetStuStadyByStuToken";

    public static string AddSongStudyRecord = url + "/API/AfricaUser/AddSongStudyRecord";
    public static string AddChallenged = url + "/API/AfricaUser/AddChallenged";
    public static string GetChallengedList = url + "/API/AfricaUser/GetChallengedList";
    public static string UpdateChallenged = url + "/API/AfricaUser/UpdateChallenged";

    /// <summary>
    /// All four endpoints share the /API/AfricaUser prefix taken from url, so they follow the same
    /// host override as the login calls.
    /// </summary>
    public static string AddAfShoucang = url + "/API/AfricaUser/AddAfShoucang";
    public static string GetShoucangList = url + "/API/AfricaUser/GetShoucangList";
    public static string DeleteAFShoucang = url + "/API/AfricaUser/DeleteAFShoucang";
    public static string UpdateAFShoucang_u = url + "/API/AfricaUser/UpdateAFShoucang_u";

    //排行榜
    public static string GetUserRanking = url + "/API/AfricaUser/GetUserRanking";

}
