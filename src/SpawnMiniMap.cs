/*
 * Spawns a minimap tracker that follows this object. Racers get a Racer icon and the component
 * removes itself at once. Cops get a Cop icon, which is replaced by a CopFlash icon once ChaseAI
 * becomes enabled.
 */
using UnityEngine;

public class SpawnMiniMap : MonoBehaviour {

    [SerializeField]
    public enum iconType
    {
        Racer,
        Cop
    }

    public iconType IconType;
    ChaseAI chaseAI;
    GameObject minimap;
    void Awake()
    {
        MiniMapTracker mi;
        switch (IconType)
        {

            case iconType.Cop:
                mi = Instantiate(GraphicsManager.instance.Cop).GetComponent<MiniMapTracker>();
                minimap = mi.gameObject;
                mi.target = transform;
                // Turned off so the tracker follows this transform instead.
                mi.autoTargetPlayer = false;
                chaseAI = GetComponent<ChaseAI>();
                break;
            default:
                mi = Instantiate(GraphicsManager.instance.Racer).GetComponent<MiniMapTracker>();
                mi.target = transform;
                mi.autoTargetPlayer = false;
                Destroy(this);
                break;
        }
    }

    void LateUpdate()
    {
        // Checked each frame until it fires. Destroying the component makes the swap happen only
        // once.
        if (chaseAI.enabled)
        {
            Destroy(minimap);
            MiniMapTracker mi = Instantiate(GraphicsManager.instance.CopFlash).GetComponent<MiniMapTracker>();
            mi.target = transform;
            mi.autoTargetPlayer = false;
            Destroy(this);
        }
    }
}
