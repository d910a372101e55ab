/*
 * Each LateUpdate reverses the camera while this control is held and sets it forward otherwise.
 * Holding counts as a touch whose first GraphicRaycaster hit is this object, Left Shift, or
 * joystick button 3 or 4 while a controller is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class swapcameraHelper : MonoBehaviour {

    GraphicRaycaster gr; 
	
    void Start()
    {
        gr = GetComponentInParent<GraphicRaycaster>();
    }
    public void Forward()
    {
        swapcamera.forward();
    }
    public void Reverse()
    {
        swapcamera.reverse();
    }

    void LateUpdate()
    {
        bool pass = false;
        // touchscreen
        if(Input.touchCount > 0)
        {
            for(int i = 0; i < Input.touchCount; i++)
            {
                PointerEventData ped = new PointerEventData(null);
                ped.position = Input.GetTouch(i).position;
                List<RaycastResult> rrs = new List<RaycastResult>();
                gr.Raycast(ped,rrs);
                if(rrs.Count > 0)
                {
                    // Only the first raycast result is checked, so a touch that reaches another
                    // graphic first does not count.
                    if(rrs[0].gameObject == gameObject)
                    {
                        pass = true;
                    }
                }
            }
        }
        // controller
        if (ButtonSelector.ControllerEnabled)
        {
            if (
                (Input.GetKey(KeyCode.JoystickButton4)) ||
                (Input.GetKey(KeyCode.JoystickButton3))
                )
            {
                pass = true;
            }
        }
        // keyboard
        if (Input.GetKey(KeyCode.LeftShift))
        {
            pass = true;
        }
        
        // A call is sent every frame, so releasing all inputs returns every swapcamera to its
        // normal camera.
        if (pass)
        {
            Reverse();
        }
        else
        {
            Forward();
        }
    }
}
