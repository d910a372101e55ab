/*
 * Switches every live instance between a normal and a reversed camera at once. Each instance joins
 * the static list sc in Start and leaves it in OnDestroy, and the static forward and reverse calls
 * set isForward and walk the list. Enabling an instance resets it to the normal camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class swapcamera : MonoBehaviour {
    public Camera normal;
    public Camera reversed;

    private GameObject normalObject;
    public static bool isForward;

    void Start()
    {
        normalObject = normal.gameObject;
        sc.Add(this);
    }
    void OnDestroy()
    {
        sc.Remove(this);
    }
    void OnEnable()
    {
        normal.enabled = true;
        reversed.enabled = false;
        CameraManager.SetCurrent(normal);
        isForward = true;
    }
    public static void reverse()
    {
        isForward = false;
        for(int i = 0; i < sc.Count; i++)
        {
            sc[i].m_reverse();
        }
    }
    public static void forward()
    {
        isForward = true;
        for(int i = 0; i < sc.Count; i++)
        {
            sc[i].m_forward();
        }
    }
    public static List<swapcamera> sc = new List<swapcamera>();
    void m_reverse()
    {
        // An instance is skipped when it is disabled or its normal camera's object is inactive, so
        // it keeps its current camera.
        if(!enabled) {return;}
        if(!normalObject.activeSelf) {return;}
        normal.enabled = false;
        reversed.enabled = true;
        CameraManager.SetCurrent(reversed);
    }
    void m_forward()
    {
        if(!enabled) {return;}
        if(!normalObject.activeSelf) {return;}
        normal.enabled = true;
        reversed.enabled = false;
        CameraManager.SetCurrent(normal);
    }
}
