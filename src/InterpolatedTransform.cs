using UnityEngine;

/// <summary>
/// The object that InterpolatedTransformUpdater drives after each fixed step. No view of the app
/// puts either on an object, so only the member that the updater calls is here.
/// </summary>
public class InterpolatedTransform : MonoBehaviour
{
    public void LateFixedUpdate()
    {
    }
}
