/*
 * Builds a SlotsCountX by SlotsCountY grid of perk slot objects under this object, scales it to
 * the camera view and slides it in from a screen edge or corner, then back out. Enabling runs
 * SetInitState, which builds the grid once and picks the border anchor from Camera2D. SetShowState
 * or SetShowInMarketState then sets the scale, the target position and an off-screen start point,
 * and a repeating Invoke moves the object in until it reaches the Stay state. SetHideState
 * reverses the slide. The manager also hands out slots by the PerkHash they hold and shifts child
 * sprite sorting orders by 10.
 */
using System.Collections.Generic;
using UnityEngine;

public class PerkManager : MonoBehaviour 
{
	#region Public vars
	public Sprite SlotSprite;
	public Camera Camera2D;
	public ManagerType TypeOfManager;
	[Range(1, 10)]
	public int SlotsCountX = 1;
	[Range(1, 10)]
	public int SlotsCountY = 1;
	public float SlotsPaddingX = 1f;
	public float SlotsPaddingY = 1f;
	public PerkManagerState State;
	public bool IsActive;
	public GameObject Slot;
	/// <summary>
	/// Sign of the inward shift applied in GetPosition: a Left anchor moves right by half the grid
	/// width, a Right anchor moves left, and Center stays on the anchor.
	/// </summary>
	public static Dictionary<HorizontalPosition, int> HorDictionary = new Dictionary<HorizontalPosition, int>() { 
		{ HorizontalPosition.Left, 1}, 
		{ HorizontalPosition.Right, -1}, 
		{ HorizontalPosition.Center, 0}
	};
	/// <summary>
	/// Same rule for height: a Bottom anchor moves up by half the grid height, a Top anchor moves
	/// down, and Middle stays.
	/// </summary>
	public static Dictionary<VerticalPosition, int> VerDictionary = new Dictionary<VerticalPosition, int>() { 
		{ VerticalPosition.Bottom, 1}, 
		{ VerticalPosition.Top, -1}, 
		{ VerticalPosition.Middle, 0}
	};

	public HorizontalPosition HorizontalPos;
	public VerticalPosition VerticalPos;
	public float MarginX;
	public float MarginY;
	/// <summary>
	/// Filled by GenerateSlots and indexed [column, row]. SetInitState builds the grid only while
	/// this is null, so the grid is built once per component.
	/// </summary>
	public GameObject[,] Slots;
	public int Width;
	public int Height;
	public CameraAspect[] CameraAspect;
	[HideInInspector]
	public SpriteRenderer[] AllSprite;
	[HideInInspector]
	public GameObject TargetActiveButton;
	#endregion
	#region Private vars
	#region Min - max slots count
	/// <summary>
	/// Working size and margins read by SetSize and GetPosition. SetShowState copies them from
	/// Width, Height, MarginX and MarginY. SetShowInMarketState takes the first three from
	/// ChooseAspect and sets a fixed vertical margin of 2.5.
	/// </summary>
	private int mWidth;
	private int mHeight;
	private float mMarginX;
	private float mMarginY;
	#endregion
	//Для слоов меню
	private int[] AllLayers;

	/// <summary>
	/// Slide speed; each step divides it by the remaining distance.
	/// </summary>
	private float mSpeed = 1f;
	private Vector3 TopLeft = new Vector3();
	private Vector3 TopCenter = new Vector3();
	private Vector3 TopRight = new Vector3();
	private Vector3 MiddleLeft = new Vector3();
	private Vector3 MiddleCenter = new Vector3();
	private Vector3 MiddleRight = new Vector3();
	private Vector3 BottomLeft = new Vector3();
	private Vector3 BottomCenter = new Vector3();
	private Vector3 BottomRight = new Vector3();

	/// <summary>
	/// Screen-edge anchor chosen by FindNeededPosition from VerticalPos and HorizontalPos.
	/// </summary>
	private Vector3 NeededPosition = new Vector3();
	/// <summary>
	/// On-screen end point of the show slide.
	/// </summary>
	private Vector3 MainPosition;
	/// <summary>
	/// Off-screen points 1 unit right or left of MainPosition; GoToPosition sets only the one that
	/// matches HorizontalPos.
	/// </summary>
	private Vector3 mRightStartPos;
	private Vector3 mLeftStartPos;
	private float SizeX;
	private float SizeY;
	private PerkManagerBehaviorDelegate PerkManagerBehavior;

	#endregion
	#region Enums

	public enum HorizontalPosition
	{
		Left,
		Center,
		Right,
	}
	private delegate void PerkManagerBehaviorDelegate();
	public enum VerticalPosition
	{
		Top,
		Middle,
		Bottom,
	}
	#endregion

	/// <summary>
	/// Scans every slot and keeps the last one whose PerkHash equals string.Empty, so in an
	/// all-empty 2 by 2 grid the result is Slots[1,1]. It claims that slot by writing hash into it,
	/// or returns null when every slot already holds a hash.
	/// </summary>
	public GameObject GetEmptySlot(string hash)
	{
		GameObject emptySlot = null;
		for (int i = 0; i < SlotsCountX; i++)
			for (int j = 0; j < SlotsCountY; j++)
				if (Slots[i, j].GetComponent<PerkSlot>().PerkHash == string.Empty)
					emptySlot = Slots[i, j];

		if (emptySlot == null)
			return null;
		else
		{
			emptySlot.GetComponent<PerkSlot>().PerkHash = hash;
			return emptySlot;
		}
	}
	/// <summary>
	/// Same scan as the overload above, but PerkHash is left untouched, so the slot is found
	/// without being claimed.
	/// </summary>
	public GameObject GetEmptySlot()
	{
		GameObject emptySlot = null;
		for (int i = 0; i < SlotsCountX; i++)
			for (int j = 0; j < SlotsCountY; j++)
				if (Slots[i, j].GetComponent<PerkSlot>().PerkHash == string.Empty)
					emptySlot = Slots[i, j];

		if (emptySlot == null)
			return null;
		else			
			return emptySlot;
	}
	/// <summary>
	/// Active slots go back to Full through SecondTap. Every other slot gets SetDevastationState,
	/// which acts only on slots in Using and ignores the rest.
	/// </summary>
	public void ResetSlotActivity()
	{
		for (int i = 0; i < SlotsCountX; i++)
			for (int j = 0; j < SlotsCountY; j++)
				if (Slots[i, j].GetComponent<PerkSlot>().State == PerkSlotState.Active)
					Slots[i,j].GetComponent<PerkSlot>().SecondTap();
				else
					Slots[i, j].GetComponent<PerkSlot>().SetDevastationState();
	}

	public void Init()
	{
		SetInitState();
	}

	/// <summary>
	/// The M and N keys call the two layer shifts directly.
	/// </summary>
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.M))
		{
			ChangeLayerToMin();
		}
		if (Input.GetKeyDown(KeyCode.N))
		{
			ChangeLayerToMax();
		}
	}
	/// <summary>
	/// Lowers each child sprite with a positive sortingOrder by 10, so 5 becomes -5; sprites at 0
	/// or below are not changed. Skipped while the grid is shown in the market.
	/// </summary>
	public void ChangeLayerToMin()
	{

		if (State == PerkManagerState.ShowInMarket)
			return;
		FindLayers();
		for (int i = 0; i < AllSprite.Length; i++)
		{
			if (AllSprite[i].sortingOrder > 0)
			    AllSprite[i].sortingOrder -= 10;
		}
	}

	/// <summary>
	/// Reverses ChangeLayerToMin: each active sprite with a negative order gains 10, so -5 returns
	/// to 5. Skipped in the plain Show state, and inactive sprites stay low.
	/// </summary>
	public void ChangeLayerToMax()
	{

		if (State == PerkManagerState.Show)
			return;
		FindLayers();
		for (int i = 0; i < AllSprite.Length; i++)
		{
			if (AllSprite[i].sortingOrder < 0 && AllSprite[i].gameObject.activeSelf)
				AllSprite[i].sortingOrder += 10;
		}
	}

	/// <summary>
	/// Runs only from Init or Hide. OnEnable reaches it through Init, so every enable recomputes
	/// the edge anchor from the current screen, while the grid is built only on the first call.
	/// </summary>
	public void SetInitState()
	{
		if (State != PerkManagerState.Init && State != PerkManagerState.Hide)
			return;
		State = PerkManagerState.Init;
		if (Slots == null)
			GenerateSlots();
		FindNeededPosition();
	}

	/// <summary>
	/// The order matters. CancelInvoke stops a running hide slide, ChooseAspect sets the size
	/// inputs before SetSize scales the object, and GoToPosition reads that scale before
	/// ShowProccess starts moving.
	/// </summary>
	public void SetShowInMarketState()
	{
		State = PerkManagerState.ShowInMarket;
		CancelInvoke();
		mMarginY = 2.5f;
		ChooseAspect();
		SetSize();
		GoToPosition();
		ShowProccess();
		ChangeLayerToMax();
	}
	/// <summary>
	/// Same sequence as the market state, but it uses the Inspector size and margins and moves
	/// sprites to the lower layers instead of raising them.
	/// </summary>
	public void SetShowState()
	{
		State = PerkManagerState.Show;
		mMarginY = MarginY;
		mMarginX = MarginX;
		mWidth = Width;
		mHeight = Height;
		CancelInvoke();
		SetSize();
		GoToPosition();
		ShowProccess();
		ChangeLayerToMin();
	}

	/// <summary>
	/// Reached when the show slide arrives; any other starting state is ignored.
	/// </summary>
	public void SetStayState()
	{
		if (State != PerkManagerState.Show && State != PerkManagerState.ShowInMarket)
			return;
		State = PerkManagerState.Stay;
		IsActive = true;
	}

	/// <summary>
	/// Allowed from Stay or either show state. Because it sets Hide, the later call from
	/// HideProccess on arrival does nothing, and that loop ends.
	/// </summary>
	public void SetHideState()
	{
		if (State != PerkManagerState.Stay && State != PerkManagerState.Show && State != PerkManagerState.ShowInMarket)
			return;
		CancelInvoke();
		State = PerkManagerState.Hide;
		IsActive = false;
		HideProccess();
	}

	/// <summary>
	/// Each step interpolates with t = deltaTime * mSpeed / distance, so with mSpeed 1, a 0.02 s
	/// frame and 3 units left, t is about 0.0067. t grows as the object nears MainPosition. The
	/// method reschedules itself every 0.02 s until the object is within 0.01, then enters Stay.
	/// </summary>
	void ShowProccess()
	{
		if (Vector3.Distance(transform.position, MainPosition) < 0.01f)
		{
			SetStayState();
			return;
		}
		if (HorizontalPos == HorizontalPosition.Left)
		{
			float distance = Vector3.Distance(transform.position, MainPosition);
			transform.position = Vector3.Slerp(transform.position, MainPosition, Time.deltaTime * mSpeed / distance);
		}
		else
		{
			float distance = Vector3.Distance(transform.position, MainPosition);
			transform.position = Vector3.Slerp(transform.position, MainPosition, Time.deltaTime * mSpeed / distance);
		}
		Invoke("ShowProccess", 0.02f);
	}
	/// <summary>
	/// Mirror of ShowProccess toward the start point for the current side. It stops once the object
	/// is within 0.01 of either stored start point.
	/// </summary>
	void HideProccess()
	{
		if (Vector3.Distance(transform.position, mLeftStartPos) < 0.01f || Vector3.Distance(transform.position, mRightStartPos) < 0.01f)
		{
			SetHideState();
			return;
		}
		if (HorizontalPos == HorizontalPosition.Left)
		{
			float distance = Vector3.Distance(transform.position, mLeftStartPos);
			transform.position = Vector3.Slerp(transform.position, mLeftStartPos, Time.deltaTime * mSpeed / distance);
		}
		else
		{
			float distance = Vector3.Distance(transform.position, mRightStartPos);
			transform.position = Vector3.Slerp(transform.position, mRightStartPos, Time.deltaTime * mSpeed / distance);
		}
		Invoke("HideProccess", 0.02f);
	}

	/// <summary>
	/// Takes the first CameraAspect entry whose Aspect is larger than the camera's, so the array
	/// order decides which entry wins. If no entry is larger, the earlier mWidth, mHeight and
	/// mMarginX stay.
	/// </summary>
	void ChooseAspect()
	{
		for (int i = 0; i < CameraAspect.Length; i++)
		{
			if (CameraAspect[i].Aspect - Camera2D.aspect > 0)
			{
				mWidth = CameraAspect[i].Size;
				mHeight = CameraAspect[i].Size;
				mMarginX = CameraAspect[i].XMargin;
				break;
			}
		}
	}
	/// <summary>
	/// Refreshes AllSprite from the child SpriteRenderers that GetComponentsInChildren returns and
	/// records their current sorting orders in AllLayers.
	/// </summary>
	void FindLayers()
	{
		AllSprite = GetComponentsInChildren<SpriteRenderer>();
		AllLayers = new int[AllSprite.Length];
		for (int i = 0; i < AllSprite.Length; i++)
		{
			AllLayers[i] = AllSprite[i].sortingOrder;
		}
	}

	void OnEnable()
	{
		Init();
	}

	/// <summary>
	/// Places the object at the anchored target and stores it as MainPosition. It then steps 1
	/// world unit outward (left for a Left anchor, right otherwise) and stores that as the start
	/// point, so the show slide covers 1 unit.
	/// </summary>
	public void GoToPosition()
	{
		transform.position = GetPosition(NeededPosition);
		MainPosition = transform.position;
		if (HorizontalPos == HorizontalPosition.Left)
		{
			transform.position = new Vector3(transform.position.x - 1f, transform.position.y, transform.position.z);
			mLeftStartPos = transform.position;
		}
		else
		{
			transform.position = new Vector3(transform.position.x + 1f, transform.position.y, transform.position.z);
			mRightStartPos = transform.position;
		}
	}

	/// <summary>
	/// Converts the screen corners and edge midpoints to world points through Camera2D. Integer
	/// division means an odd width such as 1081 gives a centre x of 540.
	/// </summary>
	private void FindNeededPosition()
	{
		TopLeft = Camera2D.ScreenToWorldPoint(new Vector3(0, Screen.height, 0));
		TopCenter = Camera2D.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height, 0));
		TopRight = Camera2D.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		MiddleLeft = Camera2D.ScreenToWorldPoint(new Vector3(0, Screen.height / 2, 0));
		MiddleCenter = Camera2D.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		MiddleRight = Camera2D.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2, 0));
		BottomLeft = Camera2D.ScreenToWorldPoint(new Vector3(0, 0, 0));
		BottomCenter = Camera2D.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0));
		BottomRight = Camera2D.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
		NeededPosition = FindBorderPosition(VerticalPos, HorizontalPos);
	}
	/// <summary>
	/// Returns one of the nine points; an enum value outside the listed cases falls through to the
	/// zero vector.
	/// </summary>
	Vector3 FindBorderPosition(VerticalPosition VPos, HorizontalPosition HPos)
	{
		switch (VPos)
		{
			case VerticalPosition.Top:
				{
					switch (HPos)
					{
						case HorizontalPosition.Left:
							return TopLeft;
						case HorizontalPosition.Center:
							return TopCenter;
						case HorizontalPosition.Right:
							return TopRight;
					}
				}
				break;
			case VerticalPosition.Middle:
				{
					switch (HPos)
					{
						case HorizontalPosition.Left:
							return MiddleLeft;
						case HorizontalPosition.Center:
							return MiddleCenter;
						case HorizontalPosition.Right:
							return MiddleRight;
					}
				}
				break;
			case VerticalPosition.Bottom:
				{
					switch (HPos)
					{
						case HorizontalPosition.Left:
							return BottomLeft;
						case HorizontalPosition.Center:
							return BottomCenter;
						case HorizontalPosition.Right:
							return BottomRight;
					}
				}
				break;
		}
		return new Vector3();
	}
	/// <summary>
	/// SizeX = n * (scale * collider width) + (n - 1) * padding + margin. For example, 3 slots of 1
	/// unit with padding 0.5 and margin 0 give 4. The anchor is then shifted by half of that times
	/// the manager's scale, 2 at scale 1, inward.
	/// </summary>
	Vector3 GetPosition(Vector3 borderPos)
	{
		SizeX = SlotsCountX * (Slot.transform.localScale.x * Slot.GetComponent<BoxCollider>().size.x) + (SlotsCountX - 1) * SlotsPaddingX + mMarginX;
		SizeY = SlotsCountY * (Slot.transform.localScale.y * Slot.GetComponent<BoxCollider>().size.y) + (SlotsCountY - 1) * SlotsPaddingY + mMarginY;
		float posX = borderPos.x + HorDictionary[HorizontalPos] * (SizeX * transform.localScale.x / 2);
		float posY = borderPos.y + VerDictionary[VerticalPos] * (SizeY * transform.localScale.y / 2);
		return new Vector3(posX, posY, 0);
	}

	/// <summary>
	/// The slot pitch is padding plus scaled collider size, and slot (i, j) is placed at (i *
	/// pitchX, j * pitchY). With pitch 1.5 and 3 columns, the x positions are 0, 1.5 and 3. Each
	/// copy gets SlotSprite and a back reference to this manager, and is flagged as target type
	/// when the manager is.
	/// </summary>
	void GenerateSlots()
	{
		Slots = new GameObject[SlotsCountX, SlotsCountY];
		for (int i = 0; i < SlotsCountX; i++)
		{
			for (int j = 0; j < SlotsCountY; j++)
			{
				float sizeX = SlotsPaddingX + Slot.transform.localScale.x * Slot.GetComponent<BoxCollider>().size.x;
				float sizeY = SlotsPaddingY + Slot.GetComponent<BoxCollider>().size.y * Slot.transform.localScale.y;
				Vector3 pos = new Vector3(i * sizeX, j * sizeY, 0);
				Slots[i, j] = Instantiate(Slot, pos, Quaternion.identity) as GameObject;
				if (TypeOfManager == ManagerType.Target)
					Slots[i, j].GetComponent<PerkSlot>().IsTargetType = true;
				Slots[i, j].GetComponent<SpriteRenderer>().sprite = SlotSprite;
				Slots[i, j].GetComponent<PerkSlot>().mPerkManager = this;

			}
		}
		// The manager moves to the grid centre before the slots are parented. Assigning
		// transform.parent keeps world positions, so the slots end up centred around the manager's
		// pivot.
		GetStartPosition();
		PutSlots(Slots);
	}

	void PutSlots(GameObject[,] objects)
	{
		for (int i = 0; i < SlotsCountX; i++)
		{
			for (int j = 0; j < SlotsCountY; j++)
			{
				objects[i, j].transform.parent = transform;
			}
		}
	}

	/// <summary>
	/// Half a pitch times (count - 1) is the midpoint between the first and last slot: 0.75 * 2 =
	/// 1.5 for the three-column example.
	/// </summary>
	void GetStartPosition()
	{
		float posX = (SlotsPaddingX + Slot.transform.localScale.x * Slot.GetComponent<BoxCollider>().size.x) / 2;
		float posY = (SlotsPaddingY + Slot.transform.localScale.y * Slot.GetComponent<BoxCollider>().size.y) / 2;
		transform.position = new Vector3(posX * (SlotsCountX - 1), posY * (SlotsCountY - 1) , transform.position.z);
	}

	public void SetSize()
	{
		FindProportion();
	}

	/// <summary>
	/// Scales the grid to the smaller of two values: the view height / 100 * mHeight and the view
	/// width / 100 * mWidth.
	/// </summary>
	private void FindProportion()
	{
		int heightPixels = Camera2D.pixelHeight;
		int widthPixels = Camera2D.pixelWidth;
		Vector3 screenTopRight = new Vector3(widthPixels, heightPixels, 0);
		Vector3 screenBottomRight = new Vector3(widthPixels, 0, 0);
		Vector3 screenBottomLeft = new Vector3(0, 0, 0);
		Vector3 rt = Camera2D.ScreenToWorldPoint(screenTopRight);
		Vector3 rb = Camera2D.ScreenToWorldPoint(screenBottomRight);
		Vector3 lb = Camera2D.ScreenToWorldPoint(screenBottomLeft);
		
		// World-space view size measured between screen corners. With a 10 by 18 unit view and
		// mHeight = mWidth = 5, the candidates are 0.5 and 0.9, so the scale is 0.5.
		float viewHeight = Vector3.Distance(rt, rb);
		float viewWidth = Vector3.Distance(rb, lb);
		float scaleByHeight = viewHeight / 100 * mHeight;
		float scaleByWidth = viewWidth / 100 * mWidth;
		float scale;
		if (scaleByHeight > scaleByWidth)
			scale = scaleByWidth;
		else
			scale = scaleByHeight;
		// Only x and y are scaled; z is kept.
		transform.localScale = new Vector3(scale, scale, transform.localScale.z);
	}
}

/// <summary>
/// Inspector entry read by ChooseAspect: Size feeds both mWidth and mHeight, and XMargin feeds
/// mMarginX.
/// </summary>
[System.Serializable]
public class CameraAspect
{
	public float Aspect;
	public int Size;
	public float XMargin;
}
