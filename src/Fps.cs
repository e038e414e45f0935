using UnityEngine;

public class Fps : MonoBehaviour
{
    public GUISkin MyGUIskin;
    public string m_FPS;
    private float _accum = 0; // FPS accumulated over the interval
    private int _frames = 0; // Frames drawn over the interval
    private float _timeLeft; // Left time for current interval
    private float _updateInterval = 1;// How often should the number update?
    void Start()
    {
        _timeLeft = _updateInterval;
    }
    void Update()
    {
        // A paused game (time scale 0) has no frame time to count.
        if (Time.deltaTime == 0)
        {
            return;
        }
        _timeLeft -= Time.deltaTime;
        // Averages per-frame rates scaled by time scale. For example, frames of 0.02 and 0.04
        // seconds at scale 1 give (50 + 25) / 2 = 37.50FPS.
        _accum += Time.timeScale / Time.deltaTime;
        ++_frames;
        // Interval ended - update GUI text and start new interval
        if (_timeLeft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = _accum / _frames;
            m_FPS = System.String.Format("{0:F2}FPS", fps);

            _timeLeft = _updateInterval;
            _accum = 0.0f;
            _frames = 0;
        }
    }

    void OnGUI()
    {

        GUI.skin = MyGUIskin;
        // This writes into the assigned skin's label style itself on every GUI pass.
        GUI.skin.label.fontSize = 50;
        GUI.Label(new Rect(1000, 100, 500, 100), m_FPS);
    }
}
