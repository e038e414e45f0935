/*
 * Tracks one falling note: its start, end and destroy points, its speed, and the pooled GameObject
 * that displays it. The constructor sets positions for a horizontal or a vertical lane.
 * LoadGameObject places the object, offset by time already elapsed. UpdatePosition_y then moves it
 * each frame until it is hit or reaches Destroy_Position, and returns the object to
 * ResourceManager's pool. Hited measures how close the note is to End_Position.
 */
using UnityEngine;

/// <summary>
/// 音符移动脚本
/// </summary>
public class NoteFunc{
    #region Property
    private GameObject obj;
    public HitType hittype;
    public HitType audiotype;
    float Speed;//(音符移动速度)
    public Vector3 Start_positon;//底部管理者
    public Vector3 End_Position;//钢琴Q
    public Vector3 Destroy_Position;//音符销毁点
    float BufferTime;//（音符延时创建）
    public float Top_Limit;//最大击中边界
    public float Bottom_Limit;//最小击中边界
    //总共1600毫秒的延时，从中央开始移动，再反方向对应移动
    const float Delaytime = 800;
    
    //是否开始移动动画
    bool toendpos;
    //记录音符ID
    public int NoteID;
    public bool IsAlive = true;
    /// <summary>
    /// 音符移动距离
    /// </summary>
    float distance;

    public bool Is_Hited = false;
    //左右手
    public int hand;
    public bool islefthand = true;//左手为真
    public float End_Time { get; set; } //移动结束时间
    #endregion

    /// <summary>
    /// 音符类Note实例化
    /// </summary>
    public NoteFunc(float x, float endtime,HitType ht=HitType.Low,bool horizontal = true,int _left = 0)
    {
        hittype = ht;
        audiotype = ht;
        // A _left of 1 sets islefthand to true; any other value means the right hand.
        if(!horizontal){//左右手演奏
            hand = _left;
            islefthand = _left == 1 ? true : false;
            
            Instance_y(x, endtime);
        }else{
            Instance(x, endtime);
        }
    }
    public void Instance(float x, float endtime)
    {
        End_Time = endtime;
        Start_positon = new Vector3(x, -0.15f);
        End_Position = new Vector3(-4.562f, -0.15f);

        distance = Vector2.Distance(Start_positon, End_Position);
        // Speed is distance per unit of endtime, so the note covers the gap in exactly endtime.
        // For example, x = 5.438 gives a distance of 10, and with endtime 2 the speed is 5.
        Speed = distance / endtime;
    }

    public void Instance_y(float y,float endtime)
    {
        End_Time = endtime;  
        Start_positon = new Vector3(End_Position.x, y);
    }
    /// <summary>
    /// 重新出现在起点（专用于循环falldown）
    /// </summary>
    public void InitPosition() {

        // Puts the start on the end's x so the path is purely vertical, then derives the speed the
        // same way Instance does.
        Start_positon.x = End_Position.x;
        distance = Vector2.Distance(Start_positon, End_Position);
        Speed = distance / End_Time;
    }
    /// <summary>
    /// 加载音符实体
    /// </summary>
    /// <param name="_obj">音符实体</param>
    public void LoadGameObject(GameObject _obj, float time,bool hori = true)
    {
       
        obj = _obj;
        obj_tranform = obj.transform;
        obj_tranform.localPosition = Start_positon;
        if (hori)
        {
            // Starting the object Speed*time closer to the end makes a late-created note appear
            // where it would be if it had spawned on time.
            obj_tranform.localPosition = new Vector3((obj_tranform.localPosition.x - (Speed * time)), obj_tranform.localPosition.y, obj_tranform.localPosition.z);
        }
        else
        {
            // Speed is infinite when End_Time is zero and the distance is nonzero. In that case
            // the offset is skipped and the object stays at the start.
            if (!float.IsInfinity (Speed))
                obj_tranform.localPosition = new Vector3(Start_positon.x, (obj_tranform.localPosition.y - (Speed * time)), obj_tranform.localPosition.z);
        }
        IsAlive = true;
	}
    private Transform obj_tranform;

    /// <summary>
    /// 正确击打音符
    /// </summary>
    public float Hited()
    {
        // Returns the distance to End_Position only when y lies within [Bottom_Limit, Top_Limit].
        // Otherwise it returns float.MaxValue, so a caller taking the minimum ignores this note.
        float offset =  Vector3.Distance(obj_tranform.localPosition, End_Position);
        if (obj_tranform.localPosition.y >= Bottom_Limit)
        {
            if (obj_tranform.localPosition.y <= Top_Limit)
            {
                return Mathf.Abs(offset);
            }
        }
        return float.MaxValue;
    }

    /// <summary>
    /// 移动音符动画（横向）
    /// </summary>
    /// <param name="deltaTime"></param>
    public void UpdatePosition(float deltaTime)
    {
    }

    /// <summary>
    /// 移动音符动画（纵向）
    /// </summary>
    /// <param name="deltaTime">Delta time.</param>
    public bool UpdatePosition_y(float deltaTime, System.Action<string> DestroyCallBack = null)
    {
        if (obj == null || !IsAlive)
            return false;
        // The note moves toward Destroy_Position, not End_Position, so it travels past the hit
        // point before being recycled.
        obj_tranform.localPosition = Vector2.MoveTowards(obj_tranform.localPosition, Destroy_Position, Speed *	deltaTime);
        // A hit note is recycled without the callback. DestroyCallBack, with an empty string, runs
        // only for a note that reaches the destroy point.
        if (Is_Hited)
        {
            ResourceManager.Instance.ReturnObjectToPool(obj);
            obj = null;
            IsAlive = false;
            return false;
        }
        
        // MoveTowards lands exactly on its target, so a distance of zero means travel has ended.
        if (Vector2.Distance(obj_tranform.localPosition, Destroy_Position) <= 0)
        {
            if (DestroyCallBack != null)
                DestroyCallBack(string.Empty);
            ResourceManager.Instance.ReturnObjectToPool(obj);
            obj = null;
            IsAlive = false;
            return false;
        }
       
        return true;
    }
    public void Destroy()
    {
        if (obj != null)
        {
            ResourceManager.Instance.ReturnObjectToPool(obj);
        }
        IsAlive = false;
    }
}
