/*
 * Hides its GameObject instead of destroying it when OnDisDroy is called.
 */
using UnityEngine;

public class HitFx : MonoBehaviour
{
    public void OnDisDroy()
    {
       this.gameObject.SetActive(false);
    }
}
