/*
 * Sets a hue each frame from the fractional part of time times rate, so rate 0.1 cycles once every
 * 10 seconds. It stores the colour in a shared static and applies it to every listed material.
 */
using UnityEngine;

public class BridgeColorer : MonoBehaviour
{
    public static Color color;
    public Material[] materials;
    public float rate = 0.1f;
	void Update ()
	{
        float n = Time.time * rate;
        color = HSBColor.ToColor(new HSBColor(n - Mathf.Floor(n), 1, 1));
        for (int i = 0; i < materials.Length; i++)
        {
            materials[i].SetColor("_Color", color);
        }
    }
}
