/*
 * Serializable record of a skin's name, cost and ship Transform.
 */
using System;
using UnityEngine;

[Serializable]
public class SkinInfor {
	public string name;
	public int cost;
	public Transform spaceShip;
}
