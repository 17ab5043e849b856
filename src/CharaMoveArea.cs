/*
 * Computes once, in Awake, the world-space rectangle characters move in. It spans the full width
 * from Utils.ScreenSizeToWorlodPos and the offsetTop fraction of its height. The corners are
 * cached in LeftTop and RightBottom for Chara and CharaSpawner.
 */
using Valsara;
using UnityEngine;

public sealed class CharaMoveArea : MonoBehaviour {

	[SerializeField]
	private Color gizmozColor = Color.yellow;

	[SerializeField , Range(0 , 1)]
	private float offsetTop;

	public Bounds Bounds {get ; private set;}

	public Vector3 LeftTop {get ; private set;}
	public Vector3 RightBottom {get ; private set;}

	private void Awake ()
	{
		Bounds = GetBounds();
		LeftTop = GetTopLeft();
		RightBottom = GetBottomRight();
	}
	
	private Bounds GetBounds () {
		Vector3 area = GetArea();
		return new Bounds(GetCenter(area) , area);
	}

	private Vector3 GetCenter (Vector3 area) {

		// area.y is already the height times offsetTop. Example: height 10 and offsetTop 0.6 give
		// area.y 6 and 6/0.6=10; |6-10|/-2 = -2. The centre y is -2 and the size is 6, so the area
		// spans y -5 to 1.
		float areaTop = Mathf.Abs(area.y - (area.y * (1f / offsetTop))) / -2f;
		return new Vector3(0 , areaTop , 0);
	}

	private Vector3 GetArea () {
		Vector2 screenSizeToWorlodPos = Utils.ScreenSizeToWorlodPos();
		screenSizeToWorlodPos.y *= offsetTop;
		return screenSizeToWorlodPos;
	}

 	private Vector3 GetTopLeft () {
		 Vector3 topLeft = Bounds.center;
		 topLeft.x -= Bounds.size.x / 2;
		 topLeft.y += Bounds.size.y / 2;
		 return topLeft;
	}
	
	private Vector3 GetBottomRight () {

		 Vector3 bottomRight = Bounds.center;
		 bottomRight.x += Bounds.size.x / 2;
		 bottomRight.y -= Bounds.size.y / 2;
		return bottomRight;
	}

	void OnDrawGizmosSelected () {
		Gizmos.color = gizmozColor;
		// Recomputes the bounds here, so the gizmo draws even when Awake has not run.
		Bounds bounds = GetBounds();
		Gizmos.DrawWireCube(bounds.center , bounds.size);
	}

}
