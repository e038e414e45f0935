/*
 * Holds a parent object and an update-type string; OnEndDrag has no body.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SongListScrollRect : MonoBehaviour
{
    public GameObject ParentObj;

    public string UpdateType;

    public void OnEndDrag()
    {
    }
}
