using System;
using System.Collections.Generic;

/// <summary>
/// 用户基类
/// </summary>
public abstract class UserBase
{
    private static List<UserBase> m_Users;

    /// <summary>
    /// The first constructor call makes the list that all users share; later ones keep it.
    /// </summary>
    public UserBase()
    {
        if (m_Users == null)
            m_Users = new List<UserBase>();
    }

    public static List<UserBase> Users
    {
        get { return m_Users; }
    }

	// 用户的类型
	public UserType Utype;
	// 用户的名字
	public string UserName;
	// 用户的账户
	public string Account;
	// 学校的名字
	public string ParentName;
	// 角色ID
	public string RoleId;
	// 当前的Token
	public string Token;
	// 当前登录的时间
	public DateTime Logintime;
	// 数据在什么时候更新
	public DateTime Updatetime;
	// 学校名称
	public string SchoolName;
	// 学校ID
	public string SchoolId;
	// 当前金币数
	public int money;
	// 当前游戏币数
	public int gamecurrency;
	// 当前钻石数
	public int diamonds;
	// 歌曲数量
	public int SongsCount;
	// 课程数量
	public int CourseCount;
	// 关卡数量
	public int LevelCount;
	// 用户的地址
	public string Address;
	// 用户的联系电话
	public string Phone;
	// 用户设备的数量
	public int DeviceCount;
	// 设备的名称
	public string ProductName;
	// 设备的类型
	public string ProductModel;
	/// <summary>
	/// 用户信息的更新
	/// </summary>
	/// <param name="userName">用户名字</param>
	/// <param name="token">当前登录Token</param>
	/// <param name="account">登录账户</param>
	/// <param name="role">担任角色ID</param>
	/// <param name="p">联系电话</param>
	public void Updatename(string userName, string token, string account, string role, string p)
	{
		UserName = userName;
		Token = token;
		Account = account;
		Phone = p;
		// Only "configuration", "teacher" and "student" map to a label. Any other value, including
		// null, gives "未知".
		switch (role)
		{
		case "configuration":
			RoleId = "管理员";
			break;
		case "teacher":
			RoleId = "老师";
			break;
		case "student":
			RoleId = "学生";
			break;
		default:
			RoleId = "未知";
			break;

		}
	
	}
	/// <summary>
	/// 学校信息的更新
	/// </summary>
	/// <param name="sname">学校的名字</param>
	/// <param name="address">学校的地址</param>
	/// <param name="fid">学校的ID</param>
	public void UpdateSchool( string sname, string address, string fid)
	{

		SchoolName = sname;
		SchoolId = fid;
		Address = address;
	}
	/// <summary>
	/// 用户得分初始化
	/// </summary>
	/// <param name="m">钱</param>
	/// <param name="s">游戏币</param>
	/// <param name="d">钻石</param>
	public void UpdateScore(int m, int s, int d)
	{
		money = m;
		gamecurrency = s;
		diamonds = d;
	}
	/// <summary>
	/// 用户账户总量初始化
	/// </summary>
	/// <param name="scount">歌曲数</param>
	/// <param name="lcount">关数统计</param>
	/// <param name="ccount">课程数统计</param>
	public void UpdateCount(int scount, int lcount, int ccount)
	{
		SongsCount = scount;
		LevelCount = lcount;
		CourseCount = ccount;
	}
	/// <summary>
	/// 设备的初始化
	/// </summary>
	/// <param name="dcount">设备数量</param>
	/// <param name="dname"> 设备名称</param>
	/// <param name="did">设备类型</param>

	public void UpdateDevice(int dcount, string dname , string did)
	{
		DeviceCount = dcount;
		ProductName = dname;
		ProductModel = did;
	}
	/// <summary>
	/// 用户清除
	/// </summary>
	public void Clear()
	{
		// A cleared user always becomes UserType.Normal.
		Utype = UserType.Normal;
		UserName = string.Empty;
		Account = string.Empty;
		ParentName = string.Empty;
		RoleId = string.Empty;
		Token = string.Empty;
		SchoolName = string.Empty;
		SchoolId = string.Empty;
		money = 0;
		gamecurrency = 0;
		diamonds = 0;
		SongsCount = 0;
		CourseCount = 0;
		LevelCount = 0;
		Address = string.Empty;
		Phone = string.Empty;
	}
	
}
