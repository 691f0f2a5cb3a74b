// Stand-in for the Time of Day asset's TOD_Sky component: the sky's state as plain data (no rendering).
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
    /// <summary>Hour of the day, 0 to 24.</summary>
    public float hour = 12f;

    /// <summary>0 (clear air) to 1 (thickest fog).</summary>
    public float fogginess = 0f;

    /// <summary>0 (clear sky) to 1 (overcast).</summary>
    public float cloudCoverage = 0f;

    /// <summary>0 (calm) to 1 (strongest wind).</summary>
    public float windSpeed = 0f;
}
