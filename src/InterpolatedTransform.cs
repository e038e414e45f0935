using UnityEngine;

/// <summary>
/// Smooths an object moved in fixed steps: the position after each fixed step is recorded
/// (LateFixedUpdate, called by InterpolatedTransformUpdater), and each frame shows the position
/// between the last two records, one fixed step behind.
/// </summary>
public class InterpolatedTransform : MonoBehaviour
{
    private Vector3 previous_position;
    private Vector3 latest_position;
    private float previous_time;
    private float latest_time;

    void OnEnable()
    {
        previous_position = latest_position = transform.localPosition;
        previous_time = latest_time = Time.time;
    }

    /// <summary>
    /// Puts the object back on its last recorded position, so the fixed step moves it from there
    /// and not from the shown in-between position.
    /// </summary>
    void FixedUpdate()
    {
        transform.localPosition = latest_position;
    }

    public void LateFixedUpdate()
    {
        previous_position = latest_position;
        previous_time = latest_time;
        latest_position = transform.localPosition;
        latest_time = Time.time;
    }

    void Update()
    {
        float step = latest_time - previous_time;
        float factor = step > 0 ? (Time.time - latest_time) / step : 1f;
        transform.localPosition = Vector3.Lerp(previous_position, latest_position, factor);
    }
}
