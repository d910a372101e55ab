/*
 * Orbits a camera around a target through a pivot. Rotation axes turn the pivot, and a zoom axis
 * moves the camera along the pivot's local z. Each move is undone if a raycast along the camera's
 * path hits collisionLayers. UpdateMode decides which Unity callback samples input and runs
 * MoveCamera; in ManualUpdate mode an outside caller does this.
 */
using UnityEngine;

public class PivotCam : MonoBehaviour {
	
	public enum Mode
	{
		FixedUpdate,
		LateUpdate,
		Update,
		ManualUpdate
	}
	
	[SerializeField]
	public Mode UpdateMode;
	
	public static bool Enabled = true;
	
	public Transform target;
	public Transform cam;
	public Transform pivot;
	public bool AutoFindPlayer;
	public float moveSpeed = 6f;
	public float turnSpeed = 120f;
	
	private float move;
	private float turnX;
	private float turnY;
	private float LastTime;	
	
	public float MaxDistance;
	public float MinDistance;
	
	public LayerMask collisionLayers;
	
	public const string zoom = "CameraZoomAndroid";
	
	void Awake()
	{
		// These checks only report bad limits, and the values are still used as set. A MaxDistance
		// of zero means no upper limit, as ClampDistance shows.
		if(MaxDistance < MinDistance && MaxDistance != 0)
		{
			Debug.LogError("MaxDistance cannot be less than MinDistance.");
		}
		if(MaxDistance < 0)
		{
			Debug.LogError("MaxDistance cannot be negative.");
		}
		if(MinDistance < 0)
		{
			Debug.LogError("MinDistance cannot be negative.");
		}
		if(MaxDistance == 0)
		{
			Debug.LogWarning("MaxDistance is zero. Camera will be able to move infinitely far away from the target. Ignore this if it was intentional.");
		}
	}
	
	void OnEnable()
	{
		// The component stays on only while a controller is in use. Otherwise it switches itself
		// off and hands control to AndroidPivot.
		enabled = ButtonSelector.ControllerEnabled;
		GetComponent<AndroidPivot>().enabled = !enabled;
		if(AutoFindPlayer)
		{
			GameObject o = GameObject.FindWithTag("Player");
			if(o != null)
			{
				target = o.transform;
			}
		}
		// The camera starts halfway between the limits, so 2 and 10 put it at local z -6. With no
		// upper limit it starts at MinDistance instead.
		float startingDistance = (MaxDistance + MinDistance) / 2;
		pivot.transform.position = target.transform.position;
		if(target.GetComponent<Rigidbody>() != null)
		{
			Vector3 r = target.GetComponent<Rigidbody>().centerOfMass;
			r.y = 0.5f;
			transform.position = target.TransformPoint(r);
		}
		pivot.transform.eulerAngles = new Vector3(
			20.0f, target.transform.eulerAngles.y+200, 0
			);
		if(MaxDistance != 0)
		{
			cam.transform.localPosition = new Vector3(cam.transform.localPosition.x,cam.transform.localPosition.y,-startingDistance);
		}
		else
		{
			cam.transform.localPosition = new Vector3(cam.transform.localPosition.x,cam.transform.localPosition.y,-MinDistance);
		}
	}
	
	void MoveCamera()
	{
		// This static flag pauses every PivotCam at once.
		if(!Enabled) {return;}
		Vector3 pivotAngles = pivot.eulerAngles;
		Vector3 prevPivotAngles = pivot.eulerAngles;
		Vector3 prevCamPos = cam.position;
		pivotAngles.y += -turnY;
		pivotAngles.x += turnX;
		// eulerAngles reports pitch from 0 to 360, so an upward tilt such as 350 is 180 or above
		// and snaps to 5. Pitch therefore stays between 5 and 65 degrees.
		if(pivotAngles.x < 5 || pivotAngles.x >= 180)
		{
			pivotAngles.x = 5;
		}
		if(pivotAngles.x > 65)
		{
			pivotAngles.x = 65;
		}
		pivot.eulerAngles = pivotAngles;
		Vector3 dir = cam.position - prevCamPos;
		// The rotation is reverted when the camera's path, lengthened by 0.75, hits a collider on
		// collisionLayers. Triggers are ignored.
		if(Physics.Raycast(prevCamPos,dir,dir.magnitude+0.75f,collisionLayers.value,QueryTriggerInteraction.Ignore))
		{
			pivot.eulerAngles = prevPivotAngles;
		}
		prevCamPos = cam.position;
		// This clears any roll picked up from the Euler writes.
		Vector3 angles = pivot.transform.eulerAngles;
		angles.z = 0;
		pivot.transform.eulerAngles = angles;
		float distance = -cam.localPosition.z;
		// Distance is the negated local z, so a positive zoom input shortens it and brings the
		// camera closer.
		distance -= move;
		distance = ClampDistance(distance);
		cam.localPosition = new Vector3(
			cam.localPosition.x,
			cam.localPosition.y,
			-distance
		);
		dir = cam.position - prevCamPos;
		if(Physics.Raycast(prevCamPos,dir,dir.magnitude+0.75f,collisionLayers.value,QueryTriggerInteraction.Ignore))
		{
			cam.position = prevCamPos;
		}
	}
	
	/// <summary>
	/// Keeps a zoom distance within MinDistance and MaxDistance. A MaxDistance of zero sets no upper
	/// limit.
	/// </summary>
	public float ClampDistance(float distance)
	{
		return MaxDistance == 0 ? Mathf.Max(distance,MinDistance) : Mathf.Clamp(distance,MinDistance,MaxDistance);
	}
	
	void Update () {
		if (UpdateMode==Mode.Update) {
			// Input is scaled to a per-step amount. Every mode except FixedUpdate uses unscaled
			// time, so the camera still turns while timeScale is 0.
			turnY =  Input.GetAxisRaw("CameraRotateY") * turnSpeed * Time.unscaledDeltaTime;
			turnX =  Input.GetAxisRaw("CameraRotateX") * turnSpeed * Time.unscaledDeltaTime;
			move =  Input.GetAxisRaw(zoom) * moveSpeed * Time.unscaledDeltaTime;
			MoveCamera();
		}
	}
	void FixedUpdate () {
		if (UpdateMode == Mode.FixedUpdate) {
			turnY = Input.GetAxisRaw("CameraRotateY")* turnSpeed * Time.fixedDeltaTime;
			turnX = Input.GetAxisRaw("CameraRotateX")* turnSpeed * Time.fixedDeltaTime;
			move = Input.GetAxisRaw(zoom) * moveSpeed * Time.fixedDeltaTime;
			MoveCamera();
		}
	}
	
	void LateUpdate () {
		if (UpdateMode==Mode.LateUpdate) {
			turnY = Input.GetAxisRaw("CameraRotateY") * turnSpeed * Time.unscaledDeltaTime;
			turnX = Input.GetAxisRaw("CameraRotateX") * turnSpeed * Time.unscaledDeltaTime;
			move = Input.GetAxisRaw(zoom) * moveSpeed * Time.unscaledDeltaTime;
			MoveCamera ();
		}
	}
	public void ManualUpdate () {
	    if (UpdateMode==Mode.ManualUpdate) {
	        // The step is the unscaled time since the previous ManualUpdate, which is stored in
	        // LastTime after the move.
	        float delta = Time.unscaledTime - LastTime;
	        turnY = Input.GetAxisRaw("CameraRotateY") * turnSpeed * delta;
	        turnX = Input.GetAxisRaw("CameraRotateX") * turnSpeed * delta;
	        move = Input.GetAxisRaw(zoom) * moveSpeed * delta;
	        MoveCamera ();
	        LastTime = Time.unscaledTime;
	    }
	}
}
