using static Valsara.Host.SceneKit;

namespace Valsara.Host
{
    /// <summary>
    /// <c>numbers</c>: NumUnitConverterTest, which logs one value with its unit string per frame.
    /// </summary>
    public sealed class NumbersScene : SceneBuilder
    {
        public override string Name => "numbers";

        public override void Build()
        {
            var common = CreateCommon();
            var test = Obj("NumUnitConverterTest");
            Add<NumUnitConverterTest>(test);
            Activate(common.Camera, common.EventSystem, common.AppManager, common.Canvas, test);
        }
    }
}
