/*
 * Chooses which car model is shown and remembers the choice. Start selects slot 0 in the showroom
 * and the saved index otherwise, while nextCar and previousCar step the index unless loadDirect is
 * set. ChangeVehicle wraps the index, skips empty or unowned slots, saves the choice outside the
 * showroom, shows only that model and broadcasts SetParts to it. OnDestroy hands the matching
 * prefab to SpawnPlayer.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class CarChooser : MonoBehaviour
{	public const string CarKey = "Current Car";

	public List<GameObject> CarModels = new List<GameObject> ();
	/// <summary>
	/// Matched by index with CarModels.
	/// </summary>
	public List<GameObject> CorrespondingPrefabs = new List<GameObject>();

	int currentCar;

	int Index;
	public int index{ get { return Index; } }

	public static CarChooser instance = null;
	public static bool initialized = false;

	public GameObject CurrentCar { get { return CarModels[Index]; } }
	public GameObject CurrentPrefab { get { return CorrespondingPrefabs[index]; } }
	
	void Start () {
		initialized = true;

		instance = this;
		if (Showroom.IsShowroom)
			ChangeVehicle (0);
		else
			ChangeVehicle (PlayerPrefs.GetInt (CarKey, 0));
	}

	void OnDestroy()
	{	instance = null;
		SpawnPlayer.Prefab = CorrespondingPrefabs [index];
	}

	bool up = false;
	public void nextCar ()
	{ if (PersistentWorld.instance.loadDirect)
			return;
		up = true;
		Index ++;
		
		ChangeVehicle (Index);
	}
	
	public void previousCar ()
	{ if (PersistentWorld.instance.loadDirect)
			return;
		up = false;
		Index --;
		
		ChangeVehicle (Index);
	}
	
	int prevIndex;
	void ChangeVehicle (int index)
	{ if (CarModels.Count == 0)
			return;
		
		// Wraps the index into range: with 5 models, 7 becomes 2 and -1 becomes 4.
		for (; index >= CarModels.Count; index -= CarModels.Count);
		while (index < 0)
			index += CarModels.Count;
		
		prevIndex = index;
		// Steps in the direction of the last move until a non-null owned car is found, and stops
		// after a full lap back at the start slot.
		while (CarModels [index] == null || (!ArrayPrefs.GetBool ("OwnsCar" + index, false) && !Showroom.IsShowroom))
		{	if (up)
			{	index ++;
				for (; index >= CarModels.Count; index -= CarModels.Count);
			}
			else
			{	index --;
				while (index < 0)
					index += CarModels.Count;
			}
			if (index == prevIndex)
				break;
		}
		if (!Showroom.IsShowroom)
		{	PlayerPrefs.SetInt (CarKey, index);
			PlayerPrefs.Save ();
		}

		for(int i = 0; i < CarModels.Count; i++)
			if (CarModels [i])
				CarModels [i].SetActive (false);
		Index = index;
		CarModels [index].SetActive (true);
		CarModels [index].BroadcastMessage ("SetParts");
	}
}
