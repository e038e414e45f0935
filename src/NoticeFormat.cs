/*
 * Notice message with a Type and a Content. ToJason turns it into a LitJson object with those two
 * keys, and AnalyzeJson parses one back from JSON text.
 */
using UnityEngine;
using LitJson;

public class NoticeFormat{
	/// <summary>
	/// 写消息内容类
	/// </summary>
	/// <value>The type.</value>
	public string Type { get; set; }
	public string Content { get; set; }
	public static string Xiaoxi = "Xiaoxi";
	public static string Tongzhi = "Tongzhi";
	public JsonData ToJason () {

		return new JsonData { ["Type"] = Type, ["Content"] = Content };

	}
	//将JSon解析成对象
	public NoticeFormat AnalyzeJson (string param) {
		return JsonMapper.ToObject <NoticeFormat> (param);
	}

}
