using UnityEngine;
using Valsara.AspectFit;
using static Valsara.Host.SceneKit;

namespace Valsara.Host
{
    /// <summary>
    /// <c>aspect</c>: an orthographic camera (size 5) and a perspective camera (field of view 60), each fitted to the
    /// screen by its AspectFitCamera at Start.
    /// </summary>
    public sealed class AspectScene : SceneBuilder
    {
        public override string Name => "aspect";

        public override void Build()
        {
            var common = CreateCommon();
            Activate(common.AppManager, common.Camera, common.Canvas, common.EventSystem);
            var ortho = FittedCamera("Ortho Camera", ("orthographic", true), ("orthographicSize", 5f));
            Activate(ortho, FittedCamera("Perspective Camera", ("orthographic", false), ("fieldOfView", 60f)));
        }

        private static GameObject FittedCamera(string name, params (string, object)[] settings)
        {
            var go = Obj(name);
            go.transform.position = new Vector3(0, 0, -10);
            Add<AspectFitCamera>(go, ("targetCamera", Add<Camera>(go, settings)));
            return go;
        }
    }
}
