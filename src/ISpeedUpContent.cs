/// <summary>
/// Something that runs faster during a speed-up: SpeedUpManager hands itself over when the
/// content is added.
/// </summary>
public interface ISpeedUpContent
{
	void SetSpeedUpManager(SpeedUpManager manager);
}
