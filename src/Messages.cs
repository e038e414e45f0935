/*
 * Builds the JSON request bodies the client sends to its server, using LitJson. Each static method
 * creates a fresh JsonData object, assigns one field per argument and returns the serialized text,
 * so no state is shared between calls. String arguments become JSON strings, and the int arguments
 * (page size and page index) become JSON numbers.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// 请求 Json字段类，响应
/// </summary>
public class Messages
{
	#region 消息释义
	/// <summary>
	/// Both fields default to empty strings, so normalmsg() yields an object whose Message and
	/// Content are both "".
	/// </summary>
	public static string normalmsg(string message = "", string content = ""){
		JsonData data = new JsonData ();
		data ["Message"] = message;
		data ["Content"] = content;

		return data.ToJson ();
	}
	/// <summary>
	/// 6参数
	/// </summary>
	public static string RequestMsg1 (string key1, string value1,string key2,string value2,string key3,string value3)
	{
		// The caller supplies the keys. If two keys are equal, the later assignment replaces the
		// earlier value, and the object then holds fewer than three fields.
		JsonData data = new JsonData ();
		data [key1] = value1;
		data [key2] = value2;
		data [key3] = value3;
		return data.ToJson ();
	}
	/// <summary>
	/// 2参数
	/// </summary>
	public static string RequestMsg2 (string key1, string value1)
	{
		JsonData data = new JsonData ();
		data [key1] = value1;
		return data.ToJson ();
	}
	/// <summary>
	/// 4参数
	/// </summary>
	public static string RequestMsg3 (string key1, string value1,string key2,string value2)
	{
		JsonData data = new JsonData ();
		data [key1] = value1;
		data [key2] = value2;
		return data.ToJson ();
	}
	/// <summary>
	/// 2参数
	/// </summary>
	public static string RequestMsg1 (string message, string content)
	{
		// Gives the same output as normalmsg, but both arguments are required; it overloads the
		// six-argument RequestMsg1 by parameter count.
		JsonData data = new JsonData ();
		data ["Message"] = message;
		data ["Content"] = content;
		return data.ToJson ();
	}
	/// <summary>
	/// Paging request whose keys are written with exactly this casing, for example pageIndex in
	/// lower case beside PageSize. SortType is filled from sorttype.
	/// </summary>
	public static string RequestSongList (string Token, int PageSize, int pageIndex, string CategoryId,string sorttype)
	{
		JsonData data = new JsonData ();
		data ["Token"] = Token;
		data ["PageSize"] = PageSize;
		data ["pageIndex"] = pageIndex;
		data ["CategoryId"] = CategoryId;
        data["SortType"] = sorttype;
        return data.ToJson ();
	}
	/// <summary>
	/// 课程详情列表
	/// </summary>
	public static string RequestCourseSongList (string Token, int PageSize, int pageIndex, string CategoryId)
	{
		JsonData data = new JsonData ();
		data ["Token"] = Token;
		data ["PageSize"] = PageSize;
		data ["pageIndex"] = pageIndex;
		data ["CategoryId"] = CategoryId;
		return data.ToJson ();
	}
	/// <summary>
	/// 通关熟练列表
	/// </summary>
	public static string RequestLevelSongList (string Token, int PageSize, int pageIndex, string CategoryId)
	{
		JsonData data = new JsonData ();
		data ["Token"] = Token;
		data ["PageSize"] = PageSize;
		data["pageIndex"] = pageIndex;
		data ["CategoryId"] = CategoryId;
		return data.ToJson ();
	}
	/// <summary>
	/// 请求音乐 分类
	/// </summary>
	public static string RequestCourseCategory (string Token, int PageSize, int pageIndex)
	{
		JsonData data = new JsonData ();
		data ["Token"] = Token;
		data ["PageSize"] = PageSize;
		data ["pageIndex"] = pageIndex;
		return data.ToJson ();
	}
	public static string RequestCourseCategory (string Token, string pid, int PageSize, int pageIndex)
	{
		JsonData data = new JsonData ();
		data ["Token"] = Token;
		data ["Parentid"] = pid;
		data ["PageSize"] = PageSize;
		data ["pageIndex"] = pageIndex;
		return data.ToJson ();
	}
	#endregion
}
