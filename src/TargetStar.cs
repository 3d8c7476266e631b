using UnityEngine;

/// <summary>
/// A target star that keeps the effect shown on it.
/// </summary>
public class TargetStar : MonoBehaviour
{
    private GameObject effectGameObject;

    public void SetEffectGameObject(GameObject effect)
    {
        effectGameObject = effect;
    }
}
