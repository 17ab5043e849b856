/// <summary>
/// An object that scales with a slot layout.
/// </summary>
public interface ISlotLayoutGroupScale
{
	void SetScale(float scale);
}
