/*
 * Empty marker whose transform Bonus.TakeHeart finds as the heart's flight target.
 */
using UnityEngine;

public class LivesPosition : MonoBehaviour {

	void Start () {}

	void Update () {}

}
