/*
 * Each frame applies the assigned replacement shader to RenderCamera, or clears it when none is
 * set, so changes take effect within a frame.
 */
using UnityEngine;

public class RenderShader : MonoBehaviour
{
    public Shader renderShader;
    public Camera RenderCamera;
	void Update ()
	{
        if (renderShader != null) { RenderCamera.SetReplacementShader(renderShader, string.Empty); }
        else { RenderCamera.ResetReplacementShader(); }
	}
}
