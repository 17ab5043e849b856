/*
 * Common contract that lets the camera component use either converter interchangeably.
 */
namespace Valsara.AspectFit
{
    public interface IAspectFitCamera
    {
        float Value { get; }
        float Get(float targetAspect);
    }
}
