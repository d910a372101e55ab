using UnityEngine;

public class FreeCamera : MonoBehaviour
{
    //The speed at which the camera is moved
    public float moveSpeed = 6;
    //The speed at which the camera is turned
    public float turnSpeed = 120;
    //The player of the game
    public Transform Player;
    //Should the player be automatically found?
    public bool AutoFindPlayer = false;

    /// <summary>
    /// Only the callback matching this mode moves the camera, so exactly one of the four paths
    /// runs. ManualUpdate moves it only when called from a script.
    /// </summary>
    [SerializeField]
    public Mode UpdateMode;
    public enum Mode
    {
        FixedUpdate,
        LateUpdate,
        Update,
        ManualUpdate
    }

    float move = 0;
    float turn = 0;
    // Below zero until the first ManualUpdate, which then moves nothing.
    float LastTime = -1;

    void Awake()
    {
        //If AutoFindPlayer is true, search for the player
        if (AutoFindPlayer)
        {
            // The lookup runs once, in Awake, so AutoFindPlayer must already be set by then. It
            // needs an object tagged "Player" to exist.
            Player = GameObject.FindWithTag("Player").transform;
        }
    }

    /// <summary>
    /// Player must be assigned by now. Each enable puts the camera 2 units above the player.
    /// </summary>
    void OnEnable()
    {
        //Position the camera in an uniform place
        transform.position = Player.transform.position + (Vector3.up * 2);
    }

    /// <summary>
    /// move and turn are per-call amounts already scaled by elapsed time. Translate and Rotate act
    /// in the camera's own local space.
    /// </summary>
    void MoveCamera()
    {
        //Translate the transform forwards.
        transform.Translate(Vector3.forward * move);
        //Turn the transform around its vertical axis
        transform.Rotate(0, turn, 0);
    }
    
    void Update()
    {
        //If the the mode selected is Update
        if (UpdateMode == Mode.Update)
        {
            //Get the turn and move values, based on the played controls
            turn = Input.GetAxisRaw("Horizontal") * turnSpeed * Time.unscaledDeltaTime;
            // Unscaled time keeps the camera moving while Time.timeScale is 0. For example, at 60
            // fps full right input turns 120 / 60 = 2 degrees per frame.
            move = Input.GetAxisRaw("Vertical") * moveSpeed * Time.unscaledDeltaTime;
            //Then, move the camera based on these values
            MoveCamera();
        }
    }

    void FixedUpdate()
    {
        //If the the mode selected is FixedUpdate
        if (UpdateMode == Mode.FixedUpdate)
        {
            //Get the turn and move values, based on the played controls
            turn = Input.GetAxisRaw("Horizontal") * turnSpeed * Time.fixedDeltaTime;
            // FixedUpdate is not called while Time.timeScale is 0, so in this mode the camera
            // stops during a pause.
            move = Input.GetAxisRaw("Vertical") * moveSpeed * Time.fixedDeltaTime;
            //Then, move the camera based on these values
            MoveCamera();
        }
    }

    void LateUpdate()
    {
        //If the the mode selected is LateUpdate
        if (UpdateMode == Mode.LateUpdate)
        {
            //Get the turn and move values, based on the played controls
            turn = Input.GetAxisRaw("Horizontal") * turnSpeed * Time.unscaledDeltaTime;
            move = Input.GetAxisRaw("Vertical") * moveSpeed * Time.unscaledDeltaTime;
            //Then, move the camera based on these values
            MoveCamera();
        }
    }

    //If ManualUpdate is selected, the camera will not be moved by Unity itself but instead by calling ManualUpdate from using a script, for example
    public void ManualUpdate()
    {
        if (UpdateMode == Mode.ManualUpdate)
        {
            //Get the time that has passed since the last update
            float DeltaTime = LastTime < 0 ? 0 : (Time.unscaledTime - LastTime);
            //Get the turn and move values, based on the played controls
            turn = Input.GetAxisRaw("Horizontal") * turnSpeed * DeltaTime;
            move = Input.GetAxisRaw("Vertical") * moveSpeed * DeltaTime;
            //Then, move the camera based on these values
            MoveCamera();
            //Finally, update LastTime so that the next time ManualUpdate is called, it knows what the deltaTime is
            LastTime = Time.unscaledTime;
        }
    }
}
