/*
 * Chara variant that leaves by itself after 20 seconds if it is still in the Ready state then.
 */
using UnityEngine;
using System.Collections;

public sealed class ReaChara : Chara
{
	static readonly float GO_OUT_TIME_LIMIT = 20f;

	void Start()
	{
		StartCoroutine(GoOutTimeLimit());
	}

	IEnumerator GoOutTimeLimit()
	{
		yield return new WaitForSeconds(GO_OUT_TIME_LIMIT);
		// Checked only once; any other state at that moment cancels the exit.
		if (CurrentState == State.Ready)
		{
			MoveToGoOut();
		}
	}
}
