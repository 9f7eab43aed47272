/*
 * Stateless helpers for distances between bots and objects, for picking a random bot-map node and
 * for jittering timer values.
 */
using UnityEngine;

public static class Lib {

	public static float GetDistance (BotHunter hunter, BotVictim victim) {
		return Vector3.Distance(hunter.transform.position, victim.transform.position);
	}

    public static float GetDistanceToVictimIgnorY (GameObject hunter, BotVictim victim) {
        // A missing or inactive victim yields 0, the same as a victim standing on the hunter's
        // spot.
        if(victim == null || !victim.gameObject.activeSelf)
            return 0;

        // Y is zeroed on both points, so only the ground-plane (XZ) distance counts.
        Vector3 posHunter = new Vector3(hunter.transform.position.x, 0, hunter.transform.position.z);
        Vector3 posVactim = new Vector3(victim.transform.position.x, 0, victim.transform.position.z);

        return Vector3.Distance(posHunter, posVactim);
    }

    public static float GetDistanceToVictimIgnorY (GameObject hunter, GameObject victim) {
        if(victim == null || !victim.gameObject.activeSelf)
            return 0;

        Vector3 posHunter = new Vector3(hunter.transform.position.x, 0, hunter.transform.position.z);
        Vector3 posVactim = new Vector3(victim.transform.position.x, 0, victim.transform.position.z);
        
        return Vector3.Distance(posHunter, posVactim);
    }


    public static  NodeFront FindFreeNodeFront () {
        
        int count = ZoneGenerator.Instance.BotMap.Count;
        if(count == 0)
            return null;

        // The int Range excludes its upper bound, so any BotMap entry can be picked; the chosen
        // entry is not checked for being free.
        NodeIndex index = ZoneGenerator.Instance.BotMap[UnityEngine.Random.Range(0, count)];

        return  SurfaceGenerator.Instance.NodesMapFront[index.i, index.j];
    }


    public static float RandomizeTimer (float timer) {
        // Jitters by up to 20% either way: a timer of 10 comes back between 8 and 12.
        float randomize = timer/5;
        return timer + UnityEngine.Random.Range(-randomize, randomize);
    }


}
