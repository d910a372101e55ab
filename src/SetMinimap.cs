/*
 * At start, requests one minimap icon per listed garage position and then per repair shop position
 * through MiniMapIcons. The lists are read only once, so later edits have no effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetMinimap : MonoBehaviour {
    public List<Vector3> Garages = new List<Vector3>();
    public List<Vector3> RepairShops = new List<Vector3>();

	// Use this for initialization
	void Start ()
	{
        for (int i = 0; i < Garages.Count; i++)
            MiniMapIcons.Request(MiniMapIcons.IconType.Garage, Garages[i]);
        for (int i = 0; i < RepairShops.Count; i++)
            MiniMapIcons.Request(MiniMapIcons.IconType.RepairShop, RepairShops[i]);
	}
}
