using UnityEngine;

/// <summary>
/// Conversions shared by the stage objects and the coin display.
/// </summary>
public static class GameDefine
{
    /// <summary>
    /// Depth per world unit of height. Lower objects get a smaller z, nearer the camera, so they
    /// draw in front.
    /// </summary>
    private const float STAGE_DEPTH_PER_Y = 0.01f;

    /// <summary>
    /// The wallet text, in units (see NumUnitConverter).
    /// </summary>
    public static string ConvertToCoinString(long coin)
    {
        return NumUnitConverter.GetUnitStg(coin);
    }

    /// <summary>
    /// The same position with z taken from y.
    /// </summary>
    public static Vector3 ConvertToStagePos(Vector3 pos)
    {
        pos.z = pos.y * STAGE_DEPTH_PER_Y;
        return pos;
    }

    public static void CovertToStagePosAndSet(Transform target)
    {
        target.position = ConvertToStagePos(target.position);
    }
}
