/*
 * A serializable pair of a bonus Hash string and its Probability.
 */
using UnityEngine;
using System;

[Serializable]
public class BonusData
{

	public string Hash;

	public float Probability;

}
