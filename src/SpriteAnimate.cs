/*
 * Cycles the material's main texture through Sprites every UpdateRate seconds, restarting from the
 * first sprite on each enable. CancelInvoke stops repeats from an earlier enable from stacking.
 */
using UnityEngine;
public class SpriteAnimate : MonoBehaviour {
    public Material material;
    public Texture[] Sprites;
    public float UpdateRate;
    int i;
    void OnEnable()
    {
        i = 0;
        material.mainTexture = Sprites[0];
        CancelInvoke();
        InvokeRepeating("UpdateSprite", UpdateRate, UpdateRate);
    }
    void UpdateSprite()
    {
        i++;
        if (i >= Sprites.Length) { i = 0; }
        material.mainTexture = Sprites[i];
    }
}
