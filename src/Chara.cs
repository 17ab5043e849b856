/*
 * Drives one on-screen character through a small state machine. It wanders between random points
 * in the move area (Ready), can be sent to an item (GoItemPos), plays that item's animation
 * (Play), then walks off the nearer side edge and destroys itself (GoOut). Every move goes through
 * MoveTo, which replaces any running DOTween move and switches the flip animation controller
 * between walk and idle. The speed-up manager scales both tween time and animation speed, and the
 * layout callback keeps the character attached to its item when slots shift. SetChara must run
 * before any move, because MoveTo and the goal-position code use the controller and move area it
 * sets.
 */
using System;
using Valsara;
using DG.Tweening;
using UnityEngine;

public class Chara : MonoBehaviour , ISlotLayoutGroupChangePos , ISlotLayoutGroupScale , ISpeedUpContent
{
	static readonly string NEW_CHARA_BALLOON_PREFAB_PATH = "Chara/NewCharaBalloon";

	/// <summary>
	/// Walking covers TARGET_DISTANCE units per TARGET_DURATION seconds; moves toward an item use
	/// TARGET_DISTANCE_MOVE_TO_ITEM instead, so they cover distance twice as fast.
	/// </summary>
	static readonly float TARGET_DURATION = 3;
	static readonly float TARGET_DISTANCE = 1;
	static readonly float TARGET_DISTANCE_MOVE_TO_ITEM = 2;

	/// <summary>
	/// Starts with an empty handler so OnDestroy can invoke it without a null check.
	/// </summary>
	public event Action<Chara> OnDestroyChara = (Chara a ) => {}; 

	public SpriteRenderer CharaRender {get { return Renderer; }}

	public Item CurrentItem { get; private set; }
	public State CurrentState { get; private set; }
	public int CharaID { get; private set; }
	[SerializeField]
	private SpriteRenderer Renderer;
	private CharaFlipAnimeController FlipAnimeController;

	private Tweener Tweener;
	private Transform Transform;
	private NewCharaBalloon NewCharaBalloon;

	private Action MoveToItemArrivalAction;

	private void Awake ()
	{
		Transform = transform;
		// The unscaled x scale is kept so SetScale always multiplies from the prefab size, not
		// from an earlier scaled value.
		DefaultScale = Transform.localScale.x;
	}


	#region public method

	public void SetChara (int charaID, bool isNew , CharaMoveArea moveArea) {
		CurrentState = State.Ready;
		CharaID = charaID;
		charaMoveArea = moveArea;
		
		// The first call creates and registers a controller. Later calls stop the existing one and
		// swap its sprites rather than registering a second controller.
		if (FlipAnimeController == null) {
			FlipAnimeController = CharaFlipAnime.GetController (CharaID, Renderer);
		}
		else
		{
			FlipAnimeController.Stop();
			FlipAnimeController.ChangeChara(charaID);
		}
		
		// When a speed-up manager was already assigned, the new or swapped animation adopts its
		// current speed.
		if(SpeedUpManager != null)
		{
			FlipAnimeController.ChangeSpeed(SpeedUpManager.CurrentSpeed);
		}
		

		if(isNew)
		{
			SetNewCharaBalloon();
		}
	}

	void SetNewCharaBalloon () {
		// Only one balloon exists per character; OnDestroy removes it.
		if(NewCharaBalloon != null) return;

		NewCharaBalloon = Instantiate(Resources.Load<NewCharaBalloon>(NEW_CHARA_BALLOON_PREFAB_PATH));
		NewCharaBalloon.SetChara(this , transform);

		// Places the balloon one sprite height above the character's position.
		NewCharaBalloon.transform.position =  transform.position + new Vector3(0 , Renderer.bounds.size.y , 0);
	}

	public bool HasPlayAnime(Item item)
	{
		return FlipAnimeController.HasPlayAnime(item);
	}

	public void StartPlayItemAnime(Item item , Action animeEnd = null) {
		CurrentItem = item;
		CurrentState = State.Play;
		// The character's own sprite is hidden, because the play animation draws on the item's
		// renderer (see CharaFlipAnime.GetCharaFlipPlayAnime).
		Renderer.gameObject.SetActive(false);
		FlipAnimeController.StartPlayAnime(item , () => {
			Renderer.gameObject.SetActive(true);
			MoveToGoOut();
			if(animeEnd != null)
			{
				animeEnd();
			}
			CurrentItem = null;

		});
	}

	public void SetOnFieldPos()
	{
		// Places the character directly at a random wander goal. The -1 delay makes it pause
		// 30–120 s before its first walk.
		transform.position = (Vector3)GenerateAutoMoveGoalPos();
		StartAutoMove(-1);
	}


	public void MoveToItem(Item item , Action arrivalAction = null)
	{
		CurrentState = State.GoItemPos;
		// Kept in a field so ChangeLayoutObjPos can re-issue the move with the same callback. It
		// is cleared after arrival so it fires once.
		MoveToItemArrivalAction = arrivalAction;
		CurrentItem = item;
		MoveTo(CollisionItemPos(item) , () => {
			// On arrival the character snaps onto the item's position, raised 0.1 units.
			transform.position = item.GetPos()+new Vector3(0,+0.1f);
			if(MoveToItemArrivalAction != null)
			{
				MoveToItemArrivalAction();
			}
			MoveToItemArrivalAction = null;
		});

	}

	/// <summary>
	/// Finds where the character's centre must stop so its sprite bounds touch the item's bounds
	/// along the line between the two centres; both centres are corrected by the sprite offsets.
	/// Example: item centre (2,0), character centre (0,0), both extents (0.5,0.5). Then distance is
	/// (2,0), angle is 0 and closestPoint is (1,1). 1/sin(0) is infinite and not below 1/cos(0)=1,
	/// so the else branch gives y=0 and returns (2,0)-(1,0)=(1,0).
	/// </summary>
	Vector2 CollisionItemPos(Item item)
	{
		Bounds charaBounds = Renderer.bounds;
		charaBounds.center = (Vector2)charaBounds.center - Renderer.sprite.GetOffset();

		Bounds itemBounds = item.Renderer.bounds;
		itemBounds.center = (Vector2)itemBounds.center - item.Renderer.sprite.GetOffset();

		Vector2 closestPoint;
		Vector2 distance = itemBounds.center - charaBounds.center;

		var angle = Mathf.Atan2(distance.y, distance.x);

		closestPoint.x = (itemBounds.extents.x+ charaBounds.extents.x) * Mathf.Sign(distance.x);
		closestPoint.y = (itemBounds.extents.y+ charaBounds.extents.y) * Mathf.Sign(distance.y);

		// Picks the face the line crosses first: whichever of the two distances along the line is
		// shorter.
		if (closestPoint.y / Mathf.Sin(angle) < closestPoint.x / Mathf.Cos(angle))
		{
			var x = closestPoint.y / Mathf.Sin(angle) * Mathf.Cos(angle);

			return (Vector2)itemBounds.center - new Vector2(x, closestPoint.y );
		}
		else
		{
			var y = closestPoint.x / Mathf.Cos(angle) * Mathf.Sin(angle);

			return (Vector2)itemBounds.center - new Vector2(closestPoint.x , +y);
		}
	}


	/// <summary>
	/// The target lies half a sprite width beyond the nearer horizontal edge of the move area, at
	/// the area's top y. Destroying the GameObject on arrival triggers OnDestroy and
	/// OnDestroyChara.
	/// </summary>
	public void MoveToGoOut()
	{
		CurrentState = State.GoOut;
		CurrentItem = null;
		Vector3 topLeft = charaMoveArea.LeftTop;
		Vector3 bottomRight = charaMoveArea.RightBottom;

		var leftDist = Mathf.Abs(Transform.position.x - topLeft.x);
		var rightDist = Mathf.Abs(Transform.position.x - bottomRight.x);
		var sizeX = Renderer.sprite.bounds.size.x / 2f;
		// Example: area x from -3 to 3 and character at x=-1 gives leftDist 2 and rightDist 4, so
		// it exits left at -3 - sizeX. A tie goes left.
		var x = leftDist <= rightDist ? topLeft.x - sizeX : bottomRight.x + sizeX;

		Vector3 pos= new Vector3(x,topLeft.y,0);
		MoveTo(pos , ()=>{
			Destroy(gameObject);
		});
	}




	/// <summary>
	/// Each arrival calls this again with the default -1, so wandering continues with a random
	/// 30–120 s pause before every leg. Any pending item arrival callback is dropped, so an
	/// interrupted item move never fires it.
	/// </summary>
	public void StartAutoMove(float delay = -1)
	{
		MoveToItemArrivalAction = null;
		if(delay <= -1){
			delay = UnityEngine.Random.Range(30f, 120);
		}
		CurrentState = State.Ready;
		MoveTo((Vector3)GenerateAutoMoveGoalPos() , ()=>{ StartAutoMove();} , delay);
	}

	/// <summary>
	/// StopMove kills the previous tween first, so only one tween moves the transform. Duration
	/// comes from GetMoveDuration, which reads CurrentState; callers therefore set the state before
	/// calling. The walk animation starts in OnStart, after any delay, and OnUpdate maps the
	/// position to stage coordinates each frame.
	/// </summary>
	public void MoveTo (Vector3 pos , Action arrivalAction = null , float delay = 0) {
		StopMove();
		Tweener = Transform.DOMove(pos , GetMoveDuration(Transform.position , pos))
		.OnStart(()=>{FlipAnimeController.StartWalkAnime();})
		.OnUpdate(()=>{ GameDefine.CovertToStagePosAndSet(Transform);})
		.OnComplete(()=>{ 
			FlipAnimeController.StartIdle();
			if(arrivalAction != null)
			{
				arrivalAction();
			}
		})
		.SetEase(Ease.Linear)
		.SetDelay(delay);

		// Each MoveTo builds a fresh tween, so the current speed-up factor must be applied again
		// here.
		if(SpeedUpManager != null)
		{
			Tweener.timeScale = SpeedUpManager.CurrentSpeed;
			FlipAnimeController.ChangeSpeed(SpeedUpManager.CurrentSpeed);
		}
	}

	public void StopAction()
	{
		// Ready and GoOut are left unchanged. An item move falls back to wandering, and a playing
		// animation is stopped before the character walks out.
		switch (CurrentState) {
			case State.GoItemPos:
				StartAutoMove();
				break;
			case State.Play:
				FlipAnimeController.Stop();
				MoveToGoOut();
				break;
		}
	}
	#endregion

	/// <summary>
	/// Raises the bottom bound to the area's vertical midpoint, so goals come from the upper half.
	/// Random.Range with ints excludes its maximum, so id is 0..2 and the consecutive corner pair
	/// is the left edge (0,1), the diagonal (1,2) or the right edge (2,3). The result is a random
	/// point on that segment, pushed 0.2–1.2 units along the segment's direction rotated 90°
	/// counter-clockwise.
	/// </summary>
	Vector2 GenerateAutoMoveGoalPos()
	{
		Vector3 topLeft = charaMoveArea.LeftTop;
		Vector3 bottomRight = charaMoveArea.RightBottom;
		bottomRight.y = topLeft.y - (topLeft.y - bottomRight.y) / 2;

		Vector2[] itemPoss = new Vector2[]{
			new Vector2(topLeft.x , topLeft.y),
			new Vector2(topLeft.x , bottomRight.y),
			new Vector2(bottomRight.x , topLeft.y),
			new Vector2(bottomRight.x , bottomRight.y),	
		};

		var id = UnityEngine.Random.Range(0 , itemPoss.Length - 1);
		var startPos = new Vector2[]{itemPoss[id] , itemPoss[id+1]};

		Vector2 distance = startPos[0] - startPos[1];
		Vector2 normal = new Vector2(-distance.y , distance.x).normalized;

		return Vector2.Lerp(startPos[0] , startPos[1] , UnityEngine.Random.value) + (normal * (UnityEngine.Random.value + 0.2f));


	}

	/// <summary>
	/// Kills only an active tween, but always switches to the idle sprite.
	/// </summary>
	void StopMove()
	{
		if(Tweener != null && Tweener.IsActive())
		{
			Tweener.Kill();
		}
		FlipAnimeController.StartIdle();
	}

	void OnDisable () {
		FlipAnimeController.Pause();
	}

	/// <summary>
	/// Unregisters the animation controller, lets listeners such as CharaSpawner drop this
	/// character, removes the balloon and unsubscribes from speed-up events.
	/// </summary>
	void OnDestroy () {
		FlipAnimeController.Destroy();
		OnDestroyChara(this);
		if (NewCharaBalloon != null) {
			Destroy(NewCharaBalloon.gameObject);
		}

		if(SpeedUpManager != null)
		{
			SpeedUpManager.OnStartSpeedUp -= StartSpeedUp;
			SpeedUpManager.OnEndSpeedUp -= EndSpeedUp;
		}
	}
	
	#region move helper	

	float GetMoveDuration (Vector3 pos1, Vector3 pos2) {
		float radius = (pos1 - pos2).magnitude;
		float DISTANCE = CurrentState == State.GoItemPos? TARGET_DISTANCE_MOVE_TO_ITEM : TARGET_DISTANCE;
		return TARGET_DURATION * (radius / DISTANCE);
	}
 	#endregion
	#region ISlotLayoutGroupData

	/// <summary>
	/// Acts only when the moved slot holds the item this character is heading to or playing. A
	/// pending move is re-targeted with the same arrival callback; a playing character is snapped
	/// to the item's new position.
	/// </summary>
	public void ChangeLayoutObjPos (ItemSlot itemSlot , Vector3 newPos) {


		if (CurrentItem != null && itemSlot.GetData().Item != null && CurrentItem == itemSlot.GetData().Item) {
			
			switch (CurrentState)
			{
				case State.GoItemPos:

					MoveToItem(itemSlot.GetData().Item , MoveToItemArrivalAction);				
				break;
				case State.Play:
				    Transform.position = itemSlot.GetData().Item.GetPos();	
				break;
			}
		}
	}

	float PrevScale;
	float DefaultScale;
	/// <summary>
	/// Writes the transform only when the scale actually changes.
	/// </summary>
	public void SetScale(float scale)
	{
		if(PrevScale != scale)
		{
			transform.localScale = DefaultScale * scale * Vector3.one;
		}
		PrevScale = scale;
		
	}	
	#endregion
	#region ISpeedUpContent
	SpeedUpManager SpeedUpManager;
	/// <summary>
	/// Subscriptions made here are removed in OnDestroy.
	/// </summary>
	public void SetSpeedUpManager(SpeedUpManager manager)
	{
		SpeedUpManager = manager;
		SpeedUpManager.OnStartSpeedUp += StartSpeedUp;
		SpeedUpManager.OnEndSpeedUp += EndSpeedUp;
	}

	/// <summary>
	/// This and EndSpeedUp both read CurrentSpeed, so the manager's speed at the time of the event
	/// is applied to the tween and the animation.
	/// </summary>
	public void StartSpeedUp()
	{

		if(Tweener != null)
		{
			Tweener.timeScale = SpeedUpManager.CurrentSpeed;
		}
		FlipAnimeController.ChangeSpeed(SpeedUpManager.CurrentSpeed);
	}

	public void EndSpeedUp()
	{

		if(Tweener != null)
		{
			Tweener.timeScale = SpeedUpManager.CurrentSpeed;
		}
		FlipAnimeController.ChangeSpeed(SpeedUpManager.CurrentSpeed);
	}

	#endregion

	/// <summary>
	/// Assigned in SetChara; supplies the corners used for wandering and exiting.
	/// </summary>
	CharaMoveArea charaMoveArea;
	public enum State {
		Ready ,
		GoItemPos , 
		Play ,
		GoOut ,
	}
}
