using UnityEngine;

/// <summary>
/// Marks the hint button.
/// </summary>
public class HintButtonAnim : MonoBehaviour
{
}
