using UnityEngine;

/// <summary>
/// Base of the page controllers.
/// </summary>
public class BasePageController : MonoBehaviour
{
    protected virtual void Update()
    {
    }
}
