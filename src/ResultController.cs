/*
 * Records level results: Init stores the starting victim count, and СalculateTheResultDialogWin
 * copies the current level into the best level and the lived-days achievement when it ties or
 * beats the best.
 */
using UnityEngine;

public class ResultController : MonoBehaviour 
{
	public static ResultController Instance;
	
	void Awake()
	{
		Instance = this;
	}
	
	public void Init()
	{
		SetCountStartVictims();
	}
	
	public void СalculateTheResultDialogWin()
	{
		int currentResult = GUIController.Instance.GetLevel();
		if(currentResult >= GUIWrapper.Instance.ParameterBestLevel.ValueAsInteger)
		{
			GUIWrapper.Instance.ParameterBestLevel.Value = currentResult;
			AchievementsController.Instance.ParameterLivedDays.Value = currentResult;
		}
	}
	
	public void SetCountStartVictims()
	{
		GUIWrapper.Instance.ParameterCountVictimStart.Value = BotVictim.GetVictims().Count;
	}
}
