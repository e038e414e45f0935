/*
 * Hides the assigned WaittingUI half a second after HidePending is set, by adding up frame time in
 * Update and then clearing the flag.
 */
using UnityEngine;

public class Waitting : MonoBehaviour
{
    public bool HidePending;
    private float _time;
    public WaittingUI _wattingUi;

    // Use this for initialization
    void Start()
    {
        HidePending = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (HidePending)
        {
            _time += Time.deltaTime;
            if (_time >= 0.5f)
            {
                // Resetting here makes the next pending hide wait a full 0.5 seconds.
                _time = 0.0f;
                _wattingUi.Hide();
                HidePending = false;
            }
        }
    }
}
