/// <summary>
/// A frame animation driven by CharaFlipAnimeExecuter (walk and play). Speed scales its time.
/// </summary>
public interface ICharaFlipAnime
{
	CharaFlipAnimeState CurrentState { get; }
	void Play();
	void Pause();
	/// <summary>
	/// Ends the animation, running its end action.
	/// </summary>
	void Stop();
	/// <summary>
	/// Called once per frame by the executer.
	/// </summary>
	void Update();
	void ChangeSpeed(float speed);
	/// <summary>
	/// Marks the animation destroyed, so the executer drops it.
	/// </summary>
	void Destroy();
}
