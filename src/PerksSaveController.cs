/*
 * Keeps per-perk counts, stored in GUIWrapper parameters, in step with the perk slots on two
 * panels. Perks are keyed by string: Phone, Rescue, SlowDown, HelicopterDropDown and Exemption map
 * to the Divert, Help, Blizzard, Hit and Key parameters. Init reads the saved counts and fills
 * empty slots, SlowDown and Phone on MyPerkManagerEnviroment and the other three on
 * MyPerkManagerTarget. RecordPerkInMemory raises a count by one up to 2, and RemoveFromMemoryPerk
 * lowers it by one without going below 0. Every method reads GUIWrapper.Instance, which must exist
 * before any is called.
 */
using UnityEngine;

public class PerksSaveController : MonoBehaviour 
{
	
	/// <summary>
	/// Set to whichever PerksSaveController ran Awake last.
	/// </summary>
	public static PerksSaveController Instance;
	public GameObject MyPerkManagerTarget; // !!!!Designed to Do not confuse:  Manipulation of the target is the control panel
	/// <summary>
	/// Panel that receives SlowDown and Phone perks in InitPerk.
	/// </summary>
	public GameObject MyPerkManagerEnviroment;
	
	
	
	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Each InitPerk call places the saved number of that perk into slots.
	/// </summary>
	public void Init()
	{
		InitPerk(GUIWrapper.Instance.ParameterPerkDivert.ValueAsInteger, "Phone");
		InitPerk(GUIWrapper.Instance.ParameterPerkHit.ValueAsInteger, "HelicopterDropDown");
		InitPerk(GUIWrapper.Instance.ParameterPerkHelp.ValueAsInteger, "Rescue");
		InitPerk(GUIWrapper.Instance.ParameterPerkBlizzard.ValueAsInteger, "SlowDown");
		InitPerk(GUIWrapper.Instance.ParameterPerkKey.ValueAsInteger, "Exemption");
	}
	
	/// <summary>
	/// Skips counts of 0 or above 2, and a negative count places nothing because the loop never
	/// runs. For a count of 2, two empty slots on the matching panel each get the perk and are set
	/// full; a key matching neither branch places nothing.
	/// </summary>
	private void InitPerk(int countPerk, string hash) // Ininit Panel
	{
		if(countPerk == 0 || countPerk > 2)
			return;
		
		for (int i = 0; i < countPerk; i++) 
		{
			
			if(hash == "SlowDown" || hash == "Phone")
			{
				GameObject targetSlot = MyPerkManagerEnviroment.GetComponent<PerkManager>().GetEmptySlot();
				PerkSlot mySlot = targetSlot.GetComponent<PerkSlot>();
				mySlot.AddPerk(hash);
				mySlot.SetFullState();
			}
			else if(hash == "HelicopterDropDown" || hash == "Rescue" || hash == "Exemption")
			{
				GameObject targetSlot = MyPerkManagerTarget.GetComponent<PerkManager>().GetEmptySlot();
				PerkSlot mySlot = targetSlot.GetComponent<PerkSlot>();
				mySlot.AddPerk(hash);
				mySlot.SetFullState();
			}
		}
	}
	

	/// <summary>
	/// Unknown keys match no case and change nothing.
	/// </summary>
	public void RecordPerkInMemory(string hash) // Ininit Save
	{
		switch (hash)
		{
			case "Phone":
			AddInMemoryDivert();
			break;
			
			case "Rescue":
			AddInMemoryHelp();
			break;
			
			case "SlowDown":
			AddInMemoryBlizzard();
			break;
			
			case "HelicopterDropDown":
			AddInMemoryHit();
			break;
			
			case "Exemption":
			AddInMemoryKey();
			break;
		}
	}
	


	/// <summary>
	/// Adds one only while the count is 0 or 1, so 1 becomes 2, while 2 stays 2 and logs an error,
	/// as does a negative count.
	/// </summary>
	private void AddInMemoryHit()
	{
		if(GUIWrapper.Instance.ParameterPerkHit.ValueAsInteger < 2 && GUIWrapper.Instance.ParameterPerkHit.ValueAsInteger >= 0)
		{
			GUIWrapper.Instance.ParameterPerkHit.Value = GUIWrapper.Instance.ParameterPerkHit.ValueAsInteger + 1;
		}
		else
		{
			Debug.LogError("Error Save Perk Hit!");
		}
	}
	
	/// <summary>
	/// Same rule as AddInMemoryHit, applied to the Divert count.
	/// </summary>
	private void AddInMemoryDivert()
	{
		if(GUIWrapper.Instance.ParameterPerkDivert.ValueAsInteger < 2 && GUIWrapper.Instance.ParameterPerkDivert.ValueAsInteger >= 0)
		{
			GUIWrapper.Instance.ParameterPerkDivert.Value = GUIWrapper.Instance.ParameterPerkDivert.ValueAsInteger + 1;
		}
		else
		{
			Debug.LogError("Error Save Perk Diver!");
		}
	}
	
	/// <summary>
	/// Same rule, applied to the Help count.
	/// </summary>
	private void AddInMemoryHelp()
	{
		if(GUIWrapper.Instance.ParameterPerkHelp.ValueAsInteger < 2 && GUIWrapper.Instance.ParameterPerkHelp.ValueAsInteger >= 0)
		{
			GUIWrapper.Instance.ParameterPerkHelp.Value = GUIWrapper.Instance.ParameterPerkHelp.ValueAsInteger + 1;
		}
		else
		{
			Debug.LogError("Error Save Perk Help!");
		}
	}
	
	/// <summary>
	/// Same rule, applied to the Blizzard count.
	/// </summary>
	private void AddInMemoryBlizzard()
	{
		if(GUIWrapper.Instance.ParameterPerkBlizzard.ValueAsInteger < 2 && GUIWrapper.Instance.ParameterPerkBlizzard.ValueAsInteger >= 0)
		{
			GUIWrapper.Instance.ParameterPerkBlizzard.Value = GUIWrapper.Instance.ParameterPerkBlizzard.ValueAsInteger + 1;
		}
		else
		{
			Debug.LogError("Error Save Perk Blizzard!");
		}
	}
	
	/// <summary>
	/// Same rule, applied to the Key count.
	/// </summary>
	private void AddInMemoryKey()
	{
		if(GUIWrapper.Instance.ParameterPerkKey.ValueAsInteger < 2 && GUIWrapper.Instance.ParameterPerkKey.ValueAsInteger >= 0)
		{
			GUIWrapper.Instance.ParameterPerkKey.Value = GUIWrapper.Instance.ParameterPerkKey.ValueAsInteger + 1;
		}
		else
		{
			Debug.LogError("Error Save Perk Key!");
		}
	}
	
	
	/// <summary>
	/// Uses the same key-to-parameter mapping as RecordPerkInMemory; unknown keys change nothing.
	/// </summary>
	public void RemoveFromMemoryPerk(string hash) // Ininit Delete
	{
		switch (hash)
		{
		case "Phone":
			RemoveFromMemoryDivert();
			break;
			
		case "Rescue":
			RemoveFromMemoryHelp();
			break;
			
		case "SlowDown":
			RemoveFromMemoryBlizzard();
			break;
			
		case "HelicopterDropDown":
			RemoveFromMemoryHit();
			break;
			
		case "Exemption":
			RemoveFromMemoryKey();
			break;
		}
	}
	


	/// <summary>
	/// A count of 0 or below is set to 0, so it never goes negative.
	/// </summary>
	private void RemoveFromMemoryHit()
	{
		if(GUIWrapper.Instance.ParameterPerkHit.ValueAsInteger <= 0)
		{
			GUIWrapper.Instance.ParameterPerkHit.Value = 0;
		}
		else
		{
			GUIWrapper.Instance.ParameterPerkHit.Value = GUIWrapper.Instance.ParameterPerkHit.ValueAsInteger - 1;
		}
	}
	
	/// <summary>
	/// Same clamp as RemoveFromMemoryHit: 2 becomes 1, 0 stays 0, and a negative count is reset to
	/// 0.
	/// </summary>
	private void RemoveFromMemoryDivert()
	{
		if(GUIWrapper.Instance.ParameterPerkDivert.ValueAsInteger <= 0)
		{
			GUIWrapper.Instance.ParameterPerkDivert.Value = 0;
		}
		else
		{
			GUIWrapper.Instance.ParameterPerkDivert.Value = GUIWrapper.Instance.ParameterPerkDivert.ValueAsInteger - 1;
		}
	}
	
	/// <summary>
	/// Same clamp, applied to the Help count.
	/// </summary>
	private void RemoveFromMemoryHelp()
	{
		if(GUIWrapper.Instance.ParameterPerkHelp.ValueAsInteger <= 0)
		{
			GUIWrapper.Instance.ParameterPerkHelp.Value = 0;
		}
		else
		{
			GUIWrapper.Instance.ParameterPerkHelp.Value = GUIWrapper.Instance.ParameterPerkHelp.ValueAsInteger - 1;
		}
	}
	
	/// <summary>
	/// Same clamp, applied to the Blizzard count.
	/// </summary>
	private void RemoveFromMemoryBlizzard()
	{
		if(GUIWrapper.Instance.ParameterPerkBlizzard.ValueAsInteger <= 0)
		{
			GUIWrapper.Instance.ParameterPerkBlizzard.Value = 0;
		}
		else
		{
			GUIWrapper.Instance.ParameterPerkBlizzard.Value = GUIWrapper.Instance.ParameterPerkBlizzard.ValueAsInteger - 1;
		}
	}
	
	/// <summary>
	/// Same clamp, applied to the Key count.
	/// </summary>
	private void RemoveFromMemoryKey()
	{
		if(GUIWrapper.Instance.ParameterPerkKey.ValueAsInteger <= 0)
		{
			GUIWrapper.Instance.ParameterPerkKey.Value = 0;
		}
		else
		{
			GUIWrapper.Instance.ParameterPerkKey.Value = GUIWrapper.Instance.ParameterPerkKey.ValueAsInteger - 1;
		}
	}
}
