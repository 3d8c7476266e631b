using UnityEngine.UI;

public static class GraphicExtension
{
    /// <summary>
    /// Sets the colour's alpha and keeps its red, green and blue.
    /// </summary>
    public static void SetAlpha(this Graphic graphic, float alpha)
    {
        var color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }
}
