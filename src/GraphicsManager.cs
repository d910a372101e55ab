/*
 * Holds the paint shaders and spawnable prefabs as inspector fields, and on Awake stores itself in
 * the static instance so other scripts can reach them.
 */
using UnityEngine;

public class GraphicsManager : MonoBehaviour {

	public static GraphicsManager instance;

	[Header("Paint")]
	public Shader gloss;
	public Shader matte;
	public Shader pearlescent;
	public Shader metallic;

	[Header("Prefabs")]
	public GameObject Neon;
	public GameObject Cop;
	public GameObject CopFlash;
	public GameObject Racer;
	public GameObject BlobShadowNoScale;
	public GameObject OcclusionShadow;

	void Awake () {
		instance = this;
	}
}
