/*
 * Spawns a level's bots. Generate reads random victim and hunter counts from LevelGenerator and
 * builds the list of victim pool keys. It takes each bot from its pool and places it on a random
 * path node. Static GetActiveObjects helpers return filtered copies of lists, which BotVictim uses
 * to prune its followers and victims. Awake stores the singleton instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class BotsGenerator : MonoBehaviour
{
    [HideInInspector]
    public static BotsGenerator Instance;

    public string VictimsHashCountLevel = "Victims";
    public string HashPenguinPool = "Penguin";
    public string HashSealPool = "Seal";
    public string HashArcticFoxPool = "Fox";
    public string HashBearPool = "Bear";

    public string PoachersHashCountLevel = "Hunter";
    public string HashPoacherPool = "Hunter";

    private List<string> mVictims = new List<string>();
    /// <summary>
    /// Default counts; Generate overwrites both with values from LevelGenerator.
    /// </summary>
    private int mVictimsCount = 3;

    private List<string> hunters = new List<string>();
    private int mHuntersCount = 3;

    public void Init()
    {
        Generate();
    }

    public void Generate()
    {
        mVictims = GetVictims();
        mVictimsCount = LevelGenerator.Instance.GetPrefabsRandomCount(VictimsHashCountLevel);
        mHuntersCount = LevelGenerator.Instance.GetPrefabsRandomCount(PoachersHashCountLevel);

        // Assumes there is at least one path node. Nodes are drawn with replacement, so two bots
        // can land on the same node.
        List<NodeFront> nodeFront = SurfaceGenerator.Instance.GetNodesByPath(true);
        for (int i = 0; i < mVictimsCount; i++)
        {
            // Cycles through the keys. For example, with [Penguin, Seal] and 3 victims, it spawns
            // Penguin, Seal, Penguin.
            BotVictim victimBuf = GenerateVictim(mVictims[i % mVictims.Count]);
            victimBuf.SetPosition(nodeFront[Random.Range(0, nodeFront.Count)]);
        }
        for (int i = 0; i < mHuntersCount; i++)
        {
            BotHunter hunterBuf = GenerateHunter();
            hunterBuf.SetPosition(nodeFront[Random.Range(0, nodeFront.Count)]);
        }
    }

    /// <summary>
    /// Fox and bear keys are added only when the GUI flags allow them; penguin and seal are always
    /// present.
    /// </summary>
    private List<string> GetVictims()
    {
        List<string> hashes = new List<string>();
        if (GUIController.Instance.GetParameterFox())
        {
            hashes.Add(HashArcticFoxPool);
        }
        if (GUIController.Instance.GetParameterBear())
        {
            hashes.Add(HashBearPool);
        }
        hashes.Add(HashPenguinPool);
        hashes.Add(HashSealPool);
        return hashes;
    }

    private BotVictim GenerateVictim(string hash)
    {
        return (BotVictim)PoolManagerVictim.Instance.GetObjectByHash(hash);
    }

    private BotHunter GenerateHunter()
    {
        hunters.Clear();
        hunters.Add(HashPoacherPool);
        // The list holds one key, so Random.Range(1, 2) always yields 1 and the poacher pool is
        // used.
        int number = Random.Range(1, hunters.Count + 1);
        return (BotHunter)PoolManagerHunter.Instance.GetObjectByHash(hunters[number-1]);
    }

    static public List<T> GetActiveObjects<T>(List<T> list) where T : MonoBehaviour
    {
        List<T> result = new List<T>();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].gameObject.activeSelf)
            {
                result.Add(list[i]);
            }
        }

        return result;
    }

    /// <summary>
    /// Like the overload above, but also drops every entry equal to item.
    /// </summary>
    static public List<T> GetActiveObjects<T>(List<T> list, T item) where T : MonoBehaviour
    {
        List<T> result = new List<T>();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].gameObject.activeSelf && list[i] != item)
            {
                result.Add(list[i]);
            }
        }

        return result;
    }

    private void Awake()
    {
        Instance = this;
    }

}
