using UnityEngine;

/// <summary>
/// Holds the current save slot and world event; found by the scene object name "GameController".
/// </summary>
public class GameController : MonoBehaviour
{
	public int currentSlot;
	public FarmEvent currentEvent;
	public DelayedSell delayedSell;
	public GameSlots gameSlots;

	private static GameController _instance = null;

	/// <summary>
	/// Returns null while the scene has no GameController, which FarmProduct and FarmSellPoint
	/// check for.
	/// </summary>
	public static GameController getInstance()
	{
		if(_instance == null)
		{
			GameObject go = GameObject.Find("GameController");
			if(go != null)
			{
				_instance = go.GetComponent<GameController>();
			}
		}
		return _instance;
	}

	void Awake()
	{
		delayedSell = GetComponent<DelayedSell>();
		gameSlots = new GameSlots();
	}

	void Start()
	{
		FarmAssistants.GetInstance().Load();
	}

	/// <summary>
	/// Makes the slot current, then loads what belongs to it: its delayed sales and its vehicles.
	/// </summary>
	public void SetSlot(GameSlots.GameSlot slot)
	{
		currentSlot = slot.slotNumber;
		delayedSell.Load();
		VehiclesManager.GetInstance().Load(currentSlot);
	}
}
