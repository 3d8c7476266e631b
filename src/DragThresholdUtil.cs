/*
 * Raises the current EventSystem's pixel drag threshold in proportion to screen DPI over 160,
 * never lowering it below its default.
 */
using UnityEngine;

public class DragThresholdUtil : MonoBehaviour
{
    void Start()
    {
        //Before
        int defDragThreshold = UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold;
        //After
        UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold = (int)Mathf.Max( defDragThreshold, defDragThreshold * Screen.dpi / 160 );
    }
}
