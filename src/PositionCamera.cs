/*
 * Each frame this looks for a GameObject named ParentName. Once found, it parents this object to
 * it with zero local position and rotation, then disables itself. While the parent is missing,
 * destroy removes this object instead of waiting.
 */
using UnityEngine;

public class PositionCamera : MonoBehaviour {

    public string ParentName;
    
    bool isDone;
    
    public bool destroy;

    void Update () {
        if(isDone) {return;}
        GameObject o = GameObject.Find(ParentName);
        if(!o)
        {
            if(destroy)
            {
                Destroy(gameObject);
            }
            return;
        }
        isDone = true;
        transform.parent = o.transform;
        transform.localEulerAngles = Vector3.zero;
        transform.localPosition = Vector3.zero;
        enabled=false;
    }
}
