using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Curved flight paths for coins and hint particles.
/// </summary>
public static class GetMovePath
{
    private const int POINT_COUNT = 10;

    /// <summary>
    /// Points on a curve from <paramref name="from"/> to <paramref name="to"/>, ending at
    /// <paramref name="to"/>. LeftUp bends the curve to the upper left; Circle swings it sideways in
    /// an arc.
    /// </summary>
    public static List<Vector3> GetDiamondMovePath(Vector3 from, Vector3 to, ParticleMoveType type)
    {
        float distance = Vector3.Distance(from, to);
        Vector3 middle = (from + to) / 2;
        Vector3 control;
        if (type == ParticleMoveType.LeftUp)
        {
            control = middle + new Vector3(-distance * 0.3f, distance * 0.3f);
        }
        else
        {
            Vector3 side = distance > 0 ? new Vector3(-(to.y - from.y), to.x - from.x) / distance : Vector3.zero;
            control = middle + side * (distance * 0.5f);
        }

        var points = new List<Vector3>();
        for (int i = 1; i <= POINT_COUNT; i++)
        {
            float t = i / (float)POINT_COUNT;
            points.Add(from * ((1 - t) * (1 - t)) + control * (2 * (1 - t) * t) + to * (t * t));
        }
        return points;
    }
}
