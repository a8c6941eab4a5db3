/*
 * Moves a 2D camera across up to three screens 12.8 units wide. It moves either by pointer drag
 * with a fling through the Rigidbody2D, or by a one-second glide started by CameraMove or
 * OverMove. Each frame, Update reports the normalised x to BackgroundMoveControl, runs the glide
 * or the drag, then clamps x to 0..EndPos and puts the body to sleep at either edge so a fling
 * stops there. IsButtonMove blocks dragging while a glide runs, and IsOver makes a glide the last
 * one.
 */
using UnityEngine;

public class CameraMoveControl : MonoBehaviour {
    private BackgroundMoveControl BackgroundMove_Control;
    private Rigidbody2D rb2D;
    private Vector3 mousePos;
    private float mouseXPos;

    private Vector3 originalPos;
    // previous position of box
    private float originalXPos;
    // The difference between pos 1 and pos 2
    private float diff;

    private bool IsOver;

    public int Index = 0;
    public int ScreenNum = 1;

    private float[] TargetDistance = { 0 , 1 };

    private float StartPos;
    private float EndPos;

    private float LastDistance;
    private float CurrentDistance;
    private float OverTargetPos;

    private float MoveSpeed = 1;

    private bool IsButtonMove = false;

    private int MoveMode;

    private int memoryIndex = 0;
    /// <summary>
    /// Ring buffer of the last ten pointer x positions in screen pixels, used to size the fling on
    /// release.
    /// </summary>
    private float[] memoryPos = new float[10];
    
    // Use this for initialization
    void Start () {
        rb2D = GetComponent<Rigidbody2D>();
        BackgroundMove_Control = FindObjectOfType<BackgroundMoveControl>();
        ScreenNum = Mathf.Clamp(ScreenNum , 1 , 3);
        // ScreenNum 2 gives EndPos 25.6, so glides stop at 0, 12.8 or 25.6.
        EndPos = 12.8f * ScreenNum;
    }

    // Update is called once per frame
    void Update () {
        BackgroundMove_Control.setPos(this.transform.position.x / EndPos, EndPos);
        
        if (IsButtonMove) {
            // MoveSpeed serves as the Lerp fraction and rises by elapsed seconds, so a glide takes
            // about one second whatever its length.
            MoveSpeed += Time.deltaTime;
            this.transform.position = Vector3.Lerp(new Vector3(LastDistance, 0 , -10f) , new Vector3(OverTargetPos , 0 , -10f) , MoveSpeed);
            if (MoveSpeed >= 1) {
                if (!IsOver){
                    IsButtonMove = false;
                }
                else {
                    // After an OverMove glide, the component disables itself, so Update no longer
                    // runs.
                    this.enabled = false;
                }
            }
        }
        else {
            if (Camera.main.ScreenToWorldPoint(Input.mousePosition).y > -2.43f && IsOver == false) {
                TouchMoveCamera();
            }
        }

        if (this.transform.position.x >= EndPos) {
            rb2D.Sleep();
            this.transform.position = new Vector3(EndPos, this.transform.position.y, this.transform.position.z);
        }
        else if (this.transform.position.x <= 0) {
            rb2D.Sleep();
            this.transform.position = new Vector3(0, this.transform.position.y, this.transform.position.z);
        }
    }

    public void OverMove(float Value) {
        OverTargetPos = Value;
        IsButtonMove = true;
        LastDistance = this.transform.position.x;
        MoveSpeed = 0;
        IsOver = true;
    }

    /// <summary>
    /// Steps one screen in Dir. It is ignored while a glide is running. The target is clamped to
    /// screens 0..ScreenNum: with ScreenNum 1, x 15 gives floor 1, +1 gives 2, which clamps to 1,
    /// so the target is 12.8.
    /// </summary>
    public void CameraMove(int Dir) {
        if (IsButtonMove == false) {
            IsButtonMove = true;
            Index = (int)Mathf.Floor(this.transform.position.x / 12.8f);
            Index += Dir;
            Index = Mathf.Clamp(Index , 0 , ScreenNum);
            LastDistance = this.transform.position.x;
            OverTargetPos = Index * 12.8f;
            MoveSpeed = 0;
        }
    }

    public void CloseCameraMove(){
        this.enabled = false;
        // Making the body kinematic also stops any fling force from moving it while the camera is
        // closed.
        rb2D.isKinematic = true;
    }

    public void OpenCameraMove() {
        this.enabled = true;
        rb2D.isKinematic = false;
    }

    public void TouchMoveCamera(){
        memoryPos[memoryIndex] = Input.mousePosition.x;
        memoryIndex++;
        if (memoryIndex >= memoryPos.Length) {
            memoryIndex = 0;
        }

        if (Input.GetMouseButtonDown(0)){
            memoryIndex = 0;
            rb2D.Sleep();
            // Records the world x under the pointer at press. Each held frame then moves the
            // camera by the gap, which keeps the grabbed world point under the pointer.
            originalPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);      
            originalXPos = originalPos.x;
        }
        if (Input.GetMouseButton(0)) {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mouseXPos = mousePos.x;
            diff = originalXPos - mouseXPos;
            transform.position += new Vector3(diff, 0, 0);
            mouseXPos = originalXPos;
        }
        if (Input.GetMouseButtonUp(0)) {
            // memoryPos[0] holds the sample from the frame the buffer last wrapped, 0 to 9 frames
            // back. Moving from 500 px there to 400 px on release gives a force of +200, pushing
            // the camera right.
            rb2D.AddForce(new Vector2((memoryPos[0] - Input.mousePosition.x) * 2 , 0));
        }

        if (this.transform.position.x <= StartPos) {
            rb2D.Sleep();
            this.transform.position = new Vector3(StartPos, this.transform.position.y, this.transform.position.z);
        }
        else if (this.transform.position.x >= EndPos) {
            rb2D.Sleep();
            this.transform.position = new Vector3(EndPos, this.transform.position.y, this.transform.position.z);
        }

        // This final floor at 0 applies even when StartPos lies below 0.
        if (this.transform.position.x <= 0){
            rb2D.Sleep();
            this.transform.position = new Vector3(0, this.transform.position.y, this.transform.position.z);
        }
    }
}
