using UnityEngine;
using DG.Tweening;

public class NewCharaBalloon : MonoBehaviour
{
	[SerializeField] private SpriteRenderer SpriteRenderer;
	[SerializeField] private float RangeY;
	[SerializeField] private float duration;

	Tween Sequence;
	Vector3 SpriteLocalPos;

	public void SetChara(Chara chara, Transform parent)
	{
		// Killing the old loop and putting the sprite back where the first call found it keeps
		// repeated SetChara calls from stacking bob tweens and raises.
		if(Sequence != null) { Sequence.Kill(); SpriteRenderer.transform.localPosition = SpriteLocalPos; }
		SpriteLocalPos = SpriteRenderer.transform.localPosition;

		transform.parent = parent;
		transform.position = chara.transform.position;

		// The start point is raised by half the sprite height plus half RangeY. Relative moves of
		// -RangeY and +RangeY then bob within RangeY, forever.
		Sequence = DOTween.Sequence()
		.OnStart(() =>
		{
			var pos = SpriteRenderer.transform.position;
			pos.y += SpriteRenderer.bounds.extents.y;
			pos.y += (RangeY * 0.5f);
			SpriteRenderer.transform.position = pos;
		})
		.Append(SpriteRenderer.transform.DOLocalMoveY(-RangeY, duration).SetEase(Ease.InOutSine))
		.Append(SpriteRenderer.transform.DOLocalMoveY(RangeY, duration).SetEase(Ease.InOutSine))
		.SetRelative(true)
		.SetLoops(-1);
	}
}
