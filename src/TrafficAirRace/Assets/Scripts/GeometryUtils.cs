/// <summary>
/// Wraps an angle into -180..180 after modulo, e.g. 270 → -90 and -190 → 170.
/// </summary>
public static class GeometryUtils
{
    public static float Angle360ToSigned180(float angle)
    {
        angle %= 360f;

        if (angle > 180f)
        {
            angle -= 360f;
        }
        else if (angle < -180f)
        {
            angle += 360f;
        }

        return angle;
    }
}
