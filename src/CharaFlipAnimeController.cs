/*
 * Per-character front end that switches between idle, walk and play animations. PreviousState
 * records the last requested mode so Play can resume after Pause. Initarize must run before use,
 * and CharaFlipAnime.GetController does so. Queries and character swaps are delegated to
 * CharaFlipAnime using this instance as the key.
 */
using UnityEngine;
using System;

public class CharaFlipAnimeController {

	ICharaFlipAnimeIdle IdleAnime;
	ICharaFlipAnime WalkAnime;
	ICharaFlipAnime PlayAnime;
	State PreviousState;
	Action endPlayAnimeAction;

	public void Initarize (ICharaFlipAnimeIdle idleAnime, ICharaFlipAnime walkAnime) {
		PreviousState = State.None;
		IdleAnime = idleAnime;
		WalkAnime = walkAnime;
	}

	public void ChangeChara(int CharaID)
	{
		Pause();
		CharaFlipAnime.ChangeChara(CharaID , this);
		Play();
	}

	/// <summary>
	/// The last requested speed, re-applied whenever a walk or play animation starts.
	/// </summary>
	float Speed = 1;

	public void ChangeSpeed(float speed)
	{
		Speed = speed;
		if(PlayAnime != null)
		{
			PlayAnime.ChangeSpeed(Speed);
		}

		if(WalkAnime != null)
		{
			WalkAnime.ChangeSpeed(Speed);
		}
		
	}

	public bool HasPlayAnime(Item item)
	{
		return CharaFlipAnime.HasPlayAnime(item , this);
	}

	/// <summary>
	/// Pauses walk and play first, so only the idle sprite shows.
	/// </summary>
	public void StartIdle () {
		PreviousState = State.Idle;
		Pause();
		IdleAnime.SetSprite();

	}



	public void StartWalkAnime () {
		PreviousState = State.WalkAnime;
		Pause();
		WalkAnime.Play();
		WalkAnime.ChangeSpeed(Speed);
	}

	public void StartPlayAnime (Item item, Action endAnimeAction) {
		SetUpPlayAnime(item , endAnimeAction);
		PlayAnime.Play();
		PlayAnime.ChangeSpeed(Speed);
	}

	/// <summary>
	/// The end action is held in a field so Stop can run it early. The completion callback destroys
	/// the play animation, resets to Idle, runs the action once and clears it.
	/// </summary>
	public void SetUpPlayAnime(Item item , Action endAnimeAction)
	{
		PreviousState = State.PlayAnime;
		endPlayAnimeAction = endAnimeAction;
		Pause();
		PlayAnime = CharaFlipAnime.GetCharaFlipPlayAnime(this, item, () => {
			PlayAnime.Destroy();
			PlayAnime = null;
			PreviousState = State.Idle;
			if(endPlayAnimeAction != null)
			{
				endPlayAnimeAction();
			}
			endPlayAnimeAction = null;
		});

	}

	/// <summary>
	/// None, Pause, Stop and Destroyed resume nothing.
	/// </summary>
	public void Play () {
		switch (PreviousState) {
			case State.Idle:
				StartIdle();
				break;
			case State.WalkAnime:
				if (WalkAnime != null) {
					WalkAnime.Play();
				}
				break;
			case State.PlayAnime:
				if (PlayAnime != null) {
					PlayAnime.Play();
				}
				break;
		}
	}

	public void Pause () {
		if (WalkAnime != null) {
			WalkAnime.Pause();
		}
		if (PlayAnime != null) {
			PlayAnime.Pause();
		}
	}

	/// <summary>
	/// Removes the play animation from the executer, then immediately runs any pending end action,
	/// so callers see the play as finished.
	/// </summary>
	public void Stop () {
		PreviousState = State.Stop;
		if (WalkAnime != null) {
			WalkAnime.Stop();
		}
		if (PlayAnime != null) {
			CharaFlipAnime.DestroyFlipAnime(PlayAnime);
		}
		if(endPlayAnimeAction != null)
		{
			endPlayAnimeAction();
		}

		endPlayAnimeAction = null;
	}

	public void Destroy () {
		PreviousState = State.Destroyed;
		CharaFlipAnime.DestroyController(this);
	}


	public enum State {
		None,
		Idle,
		WalkAnime,
		PlayAnime,
		Pause,
		Stop,
		Destroyed,
	}
}
