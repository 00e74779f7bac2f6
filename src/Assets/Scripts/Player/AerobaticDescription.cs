/// <summary>
/// Pairs an aerobatic manoeuvre with a time value, both set by the constructor.
/// </summary>
public class AerobaticDescription
{
    public Aerobatics aerobatic;
    public float time;

    public AerobaticDescription(Aerobatics aerobatic, float time)
    {
        this.aerobatic = aerobatic;
        this.time = time;
    }
}
