/*
 * When the scene starts, turns off multi-touch input, unloads unused assets and then initializes
 * the game's singleton controllers one after another in a fixed order.
 */
using UnityEngine;

public class Initializator : MonoBehaviour
{
	public static Initializator Instance;

	void Awake()
	{
		Input.multiTouchEnabled = false;
		Instance = this;
	}

	void Start () {
		// Called from Start, so every controller has already run Awake, where the shown ones set
		// Instance, before Init uses it.
		Init();
	}

	public void Init(){
		Resources.UnloadUnusedAssets();
		GUIWrapper.Instance.Init();
		AudioController.Instance.Init();
		LevelGenerator.Instance.Init();
		CameraController.Instance.Init();
		GUIController.Instance.Init();
		TutorialsController.Instance.Init();
		ResultController.Instance.Init();
        PerksSaveController.Instance.Init();
		MarketContainerScrollController.Instance.Init();
		ScoresController.Instance.Init();
		AchievementsController.Instance.Init();
		ControllerPricesInTheStore.Instance.Init();
		ControllerButtonMoreSardines.Instance.Init();
		TurnOffMusicForAdvertising.Instance.Init();
	    BonusPriceController.Instance.Init();
	}
}
