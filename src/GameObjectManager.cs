/*
 * Turns parsed note and bar lists into NoteFunc entries with precomputed timing and lane
 * positions, then hands them out one at a time with a pooled GameObject attached. A lazily created
 * singleton holds all of this state. Callers first pass fourteen reference transforms to
 * InitLimitPosition, then build the lists with Init_y and Init_Bar, and finally pull entries in
 * NoteID order through GetNextObject_y or GetNextObject_y3 for notes and GetNextObjectBar for
 * bars. Each list has its own cursor, which its Init method resets; the two note getters share one
 * cursor.
 */
using UnityEngine;
using System.Collections.Generic;
using AnasysSheet;

[AddComponentMenu("GameObjectManager")]
[DisallowMultipleComponent]
public class GameObjectManager : MonoBehaviour
{
    static private GameObjectManager mInstance = null;
    static public GameObjectManager Instance
    {
        get
        {
            // The first access creates a new GameObject carrying this component and keeps the
            // component added there. mInstance is set only in this getter, so a manager placed in
            // a scene by hand is not picked up.
            if (mInstance == null)
            {
                GameObject gameObject = new GameObject("GameObjectManager", new System.Type[]
            {
                typeof(GameObjectManager)
            });
                mInstance = gameObject.GetComponent<GameObjectManager>();

                // Outside play mode DontDestroyOnLoad is not called, so the object is only warned
                // about.
                if (Application.isPlaying)
                {
                    DontDestroyOnLoad(mInstance.gameObject);
                }
                else
                {
                    Debug.LogWarning("[GameObjectManager] You'd better ignore GameObjectManager in Editor mode");
                }
            }

            return mInstance;
        }
    }

    private GameObject Parent_Obj;
    /// <summary>
    /// Fourteen reference positions. Indices 0-2 are the end positions for Low, Middle and High
    /// when LR is 1, and 3-5 are the same for any other LR. Indices 6-11 are the matching destroy
    /// positions, at end index plus 6. Indices 12 and 13 supply the top and bottom y limits.
    /// </summary>
    private Vector3[] LimitPosition = new Vector3[14];
    /// <summary>
    /// Holds the notes built by Init_y, where each NoteID equals its position in this list.
    /// </summary>
    private List<NoteFunc> gameobjlist = new List<NoteFunc>();
	private List<NoteFunc> BarObjlist = new List<NoteFunc>();
	/// <summary>
	/// Cursors for the next NoteID to hand out. They start at -1 because the getters pre-increment,
	/// so the first call fetches ID 0.
	/// </summary>
	private int id = -1;
    private int bid = -1;
    /// <summary>
    /// Expects at least 14 transforms, in the order LimitPosition uses; fewer throws
    /// ArgumentOutOfRangeException. Must run before Init_y and Init_Bar, which otherwise read zero
    /// vectors.
    /// </summary>
    public void InitLimitPosition(List<Transform> param)
    {
        for (int i = 0; i < 14; i++)
        {
            LimitPosition[i] = param[i].localPosition;
        }
    }

    /// <summary>
    /// Rebuilds the note list and rewinds the note cursor. Parent_Obj is shared with Init_Bar, so
    /// whichever Init runs last sets the parent used for every pooled object.
    /// </summary>
    public void Init_y(GameObject _parentobj, List<Note> _list, float factor)
    {
        gameobjlist.Clear();
        id = -1;
        Parent_Obj = _parentobj;
        for (int i = 0; i < _list.Count; i++)
        {			
			Note note =  _list [i];
			HitType _ht = HitType.Low;
			// Note ids 47, 45 and 43 select High, Middle and Low; any other id falls back to Low.
			switch( note.Noteid)
			{
			case 47:
				_ht = HitType.High;
				break;
			case 45:
				_ht = HitType.Middle;
				break;
			case 43:
				_ht = HitType.Low;
				break;
			default:
				break;
			}

			// The start time is scaled by factor, so 2.0 with factor 0.5 gives 1.0. The absolute
			// time is instead shifted by the global buffer time.
			float start_time  = note.Starttime * factor;
			float abs_time = note.Absolutetime + GrobalVariable.Buffer_Time;		 
			int _lr = note.LR;

            NoteFunc nf = new NoteFunc(start_time, abs_time
                , _ht,false, _lr);
            nf.NoteID = i;
            nf.Top_Limit = LimitPosition[12].y;
            nf.Bottom_Limit = LimitPosition[13].y;
            

            // LR equal to 1 selects indices 0-2; any other value selects 3-5. For example, a High
            // note with LR 2 ends at LimitPosition[5] and is destroyed at [11].
            if (_lr == 1)
            {
                if (_ht == HitType.High)
                {
                    nf.End_Position = LimitPosition[2];
                    nf.Destroy_Position = LimitPosition[8];
                }
                else if (_ht == HitType.Middle)
                {

                    nf.End_Position = LimitPosition[1];
                    nf.Destroy_Position = LimitPosition[7];
                }
                else
                {

                    nf.End_Position = LimitPosition[0];
                    nf.Destroy_Position = LimitPosition[6];
                }
            }
            else
            {
                if (_ht == HitType.High)
                {
                    nf.End_Position = LimitPosition[5];
                    nf.Destroy_Position = LimitPosition[11];
                }
                else if (_ht == HitType.Middle)
                {

                    nf.End_Position = LimitPosition[4];
                    nf.Destroy_Position = LimitPosition[10];
                }
                else
                {

                    nf.End_Position = LimitPosition[3];
                    nf.Destroy_Position = LimitPosition[9];
                }
            }

            nf.InitPosition();
            gameobjlist.Add(nf);
        }
    }

    /// <summary>
    /// Advances the cursor and returns the note with that NoteID, or null once past the list. The
    /// cursor keeps advancing on null, so later calls also return null until Init_y resets it.
    /// Entries are never removed, and each call searches the list linearly.
    /// </summary>
    public NoteFunc GetNextObject_y(float time,bool hori=true)
    {
        id++;
        NoteFunc nf = gameobjlist.Find((NoteFunc t) => { return t.NoteID == id; });
            GameObject _tmpb = null;
        if (nf == null)
        {
            return null;
        }

		// The pool key depends only on the hit type; every hand value leads to the same key within
		// a branch.
		if(nf.hittype == HitType.High){
			if(nf.hand == 1){
				_tmpb= ResourceManager.Instance.GetObjectFromPool("Slap",true,0);	
			}else if (nf.hand == 2){
				_tmpb = 	ResourceManager.Instance.GetObjectFromPool("Slap",true,0);					
			}else{
				_tmpb = ResourceManager.Instance.GetObjectFromPool("Slap", true,0);	
			}
					
			// If the pool yields nothing, the note is still returned, just without a loaded
			// GameObject.
			if (_tmpb != null) {				
				_tmpb.transform.SetParent (Parent_Obj.transform, false);
				nf.audiotype = HitType.High;
				nf.LoadGameObject (_tmpb,time,hori);
			}			
		}else if(nf.hittype == HitType.Middle){
			if(nf.hand == 1){
			_tmpb= ResourceManager.Instance.GetObjectFromPool("Tone",true,0);	
			}else if (nf.hand == 2){
			_tmpb = ResourceManager.Instance.GetObjectFromPool("Tone",true,0);	
			}else{
				_tmpb = ResourceManager.Instance.GetObjectFromPool("Tone",true,0);	
			}
			if (_tmpb != null) {
				nf.hittype = HitType.Middle;
				nf.audiotype = HitType.Middle;
				_tmpb.transform.SetParent (Parent_Obj.transform, false);
				nf.LoadGameObject (_tmpb,time,hori);
			}			
		}else{			
			if(nf.hand == 1){
			_tmpb= ResourceManager.Instance.GetObjectFromPool("Bass",true,0);	
			}else if (nf.hand == 2){
				_tmpb = 	ResourceManager.Instance.GetObjectFromPool("Bass",true,0);						
			}else{
				_tmpb = ResourceManager.Instance.GetObjectFromPool("Bass",true,0);
			}
			if (_tmpb != null) {				
				_tmpb.transform.SetParent (Parent_Obj.transform, false);
				nf.audiotype = HitType.Low;
				nf.LoadGameObject (_tmpb,time,hori);
			}			
		}
        return nf;
    }

    /// <summary>
    /// Works like GetNextObject_y but uses the Friuts_ pool keys. It advances the same cursor, so
    /// alternating calls to both getters skips notes for each of them.
    /// </summary>
    public NoteFunc GetNextObject_y3(float time,bool hori=true)
    {
        id++;
        NoteFunc nf = gameobjlist.Find((NoteFunc t) => { return t.NoteID == id; });
        GameObject _tmpb = null;
        if (nf == null)
        {
            return null;
        }

        if (nf.hittype == HitType.High)
        {
            if (nf.hand == 1)
            {
                _tmpb = ResourceManager.Instance.GetObjectFromPool("Friuts_Slap", true, 0);
            }
            else if (nf.hand == 2)
            {
                _tmpb = ResourceManager.Instance.GetObjectFromPool("Friuts_Slap", true, 0);
            }
            else
            {
                _tmpb = ResourceManager.Instance.GetObjectFromPool("Friuts_Slap", true, 0);
            }

            if (_tmpb != null)
            {
                _tmpb.transform.SetParent(Parent_Obj.transform, false);
                nf.audiotype = HitType.High;
                nf.LoadGameObject(_tmpb, time, hori);
            }
        }
        else if (nf.hittype == HitType.Middle)
        {
            if (nf.hand == 1)
            {
                _tmpb = ResourceManager.Instance.GetObjectFromPool("Friuts_Tone", true, 0);
            }
            else if (nf.hand == 2)
            {
                _tmpb = ResourceManager.Instance.GetObjectFromPool("Friuts_Tone", true, 0);
            }
            else
            {
                _tmpb = ResourceManager.Instance.GetObjectFromPool("Friuts_Tone", true, 0);
            }
            if (_tmpb != null)
            {
                nf.hittype = HitType.Middle;
                nf.audiotype = HitType.Middle;
                _tmpb.transform.SetParent(Parent_Obj.transform, false);
                nf.LoadGameObject(_tmpb, time, hori);
            }
        }
        else
        {
            if (nf.hand == 1)
            {
                _tmpb = ResourceManager.Instance.GetObjectFromPool("Friuts_Bass", true, 0);
            }
            else if (nf.hand == 2)
            {
                _tmpb = ResourceManager.Instance.GetObjectFromPool("Friuts_Bass", true, 0);
            }
            else
            {
                _tmpb = ResourceManager.Instance.GetObjectFromPool("Friuts_Bass", true, 0);
            }
            if (_tmpb != null)
            {
                _tmpb.transform.SetParent(Parent_Obj.transform, false);
                nf.audiotype = HitType.Low;
                nf.LoadGameObject(_tmpb, time, hori);
            }
        }
        return nf;
    }

    /// <summary>
    /// Builds bar-line entries the way Init_y builds notes, but with a fixed Low type and LR 1, and
    /// with Top_Limit and Bottom_Limit left unset.
    /// </summary>
    public void Init_Bar(GameObject _parentobj, List<Bar> _list, float factor)
    {
        BarObjlist.Clear();
		bid = -1;
        Parent_Obj = _parentobj;
        for (int i = 0; i < _list.Count; i++)
        {
            Bar bar = _list[i];
            float start_time = bar.StartTime*factor;
            float abs_time = bar.Absolutetime + GrobalVariable.Buffer_Time;

            NoteFunc nf = new NoteFunc(start_time, abs_time
                , HitType.Low, false, 1);
            nf.NoteID = i;
            // Bars sit at x 0 and take only the y values of the LR-1 High end and destroy
            // positions.
            nf.End_Position = new Vector3(0, LimitPosition[2].y,0) ;
            nf.Destroy_Position = new Vector3(0, LimitPosition[8].y, 0);

            nf.InitPosition();
            BarObjlist.Add(nf);
        }

    }

    /// <summary>
    /// Walks the bars with its own cursor, giving each entry an object from the BarLine pool
    /// parented under Parent_Obj.
    /// </summary>
    public NoteFunc GetNextObjectBar(float time,bool hori=true)
    {
		bid++;
        NoteFunc nf = BarObjlist.Find((NoteFunc t) => { return t.NoteID == bid; });
        if (nf == null)
        {
            return null;
        }


        GameObject _tmpb = ResourceManager.Instance.GetObjectFromPool("BarLine", true,0);       
        _tmpb.transform.SetParent(Parent_Obj.transform, false);
        nf.LoadGameObject(_tmpb, time,hori);
        return nf;
    }
}
