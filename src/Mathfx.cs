using UnityEngine;

/// <summary>
/// Various functions to help with Smooth movement scripting. Particularly good for moving UI elments in a more natural manner.
/// </summary>
public class Mathfx
{

    /// <summary>
    /// Find the nearest point to point on the line
    /// </summary>
    /// <returns>The point.</returns>
    /// <param name="lineStart">The start of the line.</param>
    /// <param name="lineEnd">The end of the line</param>
    /// <param name="point">The point.</param>
    public static Vector3 NearestPoint(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
    {
        // A zero length line gives a zero direction and the result collapses to lineStart.
        var lineDirection = Vector3.Normalize(lineEnd - lineStart);

        // Dividing by the squared length of a unit vector is 1, so this is the projection length
        // along the line.
        var closestPoint = Vector3.Dot(point - lineStart, lineDirection) / Vector3.Dot(lineDirection, lineDirection);
        return lineStart + (closestPoint * lineDirection);
    }

    public static Vector2 NearestPoint(Vector2 lineStart, Vector2 lineEnd, Vector2 point)
    {
        // This overload uses Mathfx.Normalize, which divides by zero when start equals end.
        Vector2 lineDirection = Mathfx.Normalize(lineEnd - lineStart);
        float closestPoint = Vector2.Dot(point - lineStart, lineDirection) / Vector2.Dot(lineDirection, lineDirection);
        return lineStart + closestPoint * lineDirection;
    }

    /// <summary>
    /// Find the nearest point on the line segment between start and end.
    /// </summary>
    /// <returns>The point.</returns>
    /// <param name="lineStart">Line start of the line</param>
    /// <param name="lineEnd">Line end of the line</param>
    /// <param name="point">Point.</param>
    public static Vector3 NearestPointStrict(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
    {
        var fullDirection = lineEnd - lineStart;
        var lineDirection = Vector3.Normalize(fullDirection);

        var closestPoint = Vector3.Dot(point - lineStart, lineDirection) / Vector3.Dot(lineDirection, lineDirection);
        // Clamped between 0 and the segment length; e.g. start (0,0,0), end (2,0,0), point (5,1,0)
        // gives (2,0,0).
        return lineStart + (Mathf.Clamp(closestPoint, 0.0f, Vector3.Magnitude(fullDirection)) * lineDirection);
    }

    public static Vector2 NearestPointStrict(Vector2 lineStart, Vector2 lineEnd, Vector2 point)
    {
        Vector2 fullDirection = lineEnd - lineStart;
        Vector2 lineDirection = Normalize(fullDirection);

        float closestPoint = Vector2.Dot(point - lineStart, lineDirection) / Vector2.Dot(lineDirection, lineDirection);
        return lineStart + (Mathf.Clamp(closestPoint, 0.0f, fullDirection.magnitude) * lineDirection);
    }

    /// <summary>
    /// Scales the vector to unit length
    /// </summary>
    /// <param name="p">P.</param>
    public static Vector2 Normalize(Vector2 p)
    {

        // No zero check: a zero vector yields NaN components.
        float mag = p.magnitude;
        return p / mag;
    }
    public static float GaussFalloff(float distance, float inRadius)
    {
        // Equals 360 to the power minus 0.01 at distance 0, about 0.94, and drops steeply once
        // distance passes inRadius.
        return Mathf.Clamp01(Mathf.Pow(360.0f, -Mathf.Pow(distance / inRadius, 2.5f) - 0.01f));
    }
}
