/*
 * On every physics step, calls LateFixedUpdate on the sibling InterpolatedTransform, which is
 * looked up once in Awake.
 */
using UnityEngine;

public class InterpolatedTransformUpdater : MonoBehaviour
{
    private InterpolatedTransform m_interpolatedTransform;

    void Awake()
    {
        m_interpolatedTransform = GetComponent<InterpolatedTransform>();
    }

    void FixedUpdate()
    {
        m_interpolatedTransform.LateFixedUpdate();
    }
}
