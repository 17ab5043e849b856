/*
 * Places the room on the stage using the converted z of a marker transform, and unloads its sprite
 * textures when destroyed.
 */
using UnityEngine;

public sealed class Room : MonoBehaviour
{
    [SerializeField]
    private Transform zPoint;

    [SerializeField]
    private SpriteRenderer[] renders;

    private void Awake()
    {
        var pos = this.transform.position;
        pos.z = GameDefine.ConvertToStagePos(this.zPoint.position).z;

        GameDefine.CovertToStagePosAndSet(this.transform);
        // Writes back the position captured before the conversion call, with only z replaced by
        // the marker-derived value.
        this.transform.position = pos;
    }

    private void OnDestroy()
    {
        foreach(var render in this.renders)
        {
            if (render.sprite != null)
            {
                Resources.UnloadAsset(render.sprite.texture);
            }
            
        }
    }
}
