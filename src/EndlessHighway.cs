/*
 * When the player first enters this segment's trigger, every other segment tagged Highway goes
 * back to the object pool, and two pooled segments are placed 1000 units ahead of and behind this
 * one. The spawn flag limits this to once per enable.
 */
using UnityEngine;

public class EndlessHighway : MonoBehaviour {

	public GameObject player;
	GameObject me;
	Transform[] all;
	public float fz;
	bool spawn = true;

	void OnEnable()
	{
		me = transform.root.gameObject;
		me.tag = "Highway";
		spawn = true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(spawn)
		{
		if(player==null)
		{
			player = GameObject.FindWithTag("Player");
		}
		if(other.transform.root.gameObject==player)
		{
			fz = me.transform.position.z;
			// Retagging before the search keeps this segment out of FindGameObjectsWithTag, so it
			// is not pooled with the others.
			me.tag="Don't Destroy";
			GameObject[] x = GameObject.FindGameObjectsWithTag("Highway");
			for(int i = 0; i < x.Length; i++)
			{
				ObjectPool.instance.PoolObject(x[i]);
			}
			me.tag="Highway";

			GameObject o1 = ObjectPool.instance.GetObjectForType("endless highway", false);
				o1.transform.position = new Vector3(0,0,fz+1000);
				o1.GetComponentInChildren<EndlessHighway>().player = player;
			GameObject o2 = ObjectPool.instance.GetObjectForType("endless highway", false);
			o2.transform.position = new Vector3(0,0,fz-1000);
			o2.GetComponentInChildren<EndlessHighway>().player = player;
			spawn = false;
		}
		}
	}
}
