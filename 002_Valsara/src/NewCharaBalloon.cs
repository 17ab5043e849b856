using UnityEngine;
using DG.Tweening;

public class NewCharaBalloon : MonoBehaviour
{
	[SerializeField] private SpriteRenderer SpriteRenderer;
	[SerializeField] private float RangeY;
	[SerializeField] private float duration;

	Tween Sequence;

	public void SetChara(Chara chara, Transform parent)
	{
		// Killing the old loop keeps repeated SetChara calls from stacking bob tweens.
		if(Sequence != null) { Sequence.Kill();}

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
