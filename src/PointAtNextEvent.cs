/*
 * Hides the pointer when there is no current event or the player is wanted. Otherwise it rotates
 * the pointer to show the event's bearing relative to the minimap. A helper placed at the
 * minimap's position, at the event's height, looks at the event and is then parented to the
 * minimap. Its local yaw, negated, becomes the pointer's Z rotation.
 */
using UnityEngine;

public class PointAtNextEvent : MonoBehaviour {

    MiniMap m;
    public Transform Pointer;
    Transform helper;

	// Use this for initialization
	void Start () {
        m = FindObjectOfType<MiniMap>();
        helper = new GameObject().transform;
	}

	// Update is called once per frame
	void Update () {
        if (!RaceProgression.CurrentEvent || ChaseManager.isPlayerWanted)
        {
            Pointer.gameObject.SetActive(false);
            return;
        }
        else
        {
            Pointer.gameObject.SetActive(true);
        }
        Vector3 v = m.transform.position;
        // Matching the heights keeps LookAt level, so only yaw changes.
        v.y = RaceProgression.CurrentEvent.position.y;
        helper.position = v;
        helper.LookAt(RaceProgression.CurrentEvent.position);

        // Reparenting keeps the world pose, so the local yaw is measured in the minimap's frame.
        helper.parent = m.transform;

        Pointer.localEulerAngles = new Vector3(0, 0, -helper.localEulerAngles.y);
	}

    void OnDestroy()
    {
        if (helper)
            Destroy(helper.gameObject);
    }
}
