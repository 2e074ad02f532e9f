/*
 * Spins a UI element about its z axis on each physics step while the game manager is playing and
 * unpaused. A click reverses the spin, mirrors CenterTrans to match and reports the current angle
 * and the trigger-overlap flag to the manager. StopBall saves the speed and ResetBall restores it,
 * or restores the Awake value if none was saved.
 */
using UnityEngine;

public class bl_Ball : MonoBehaviour
{
   [Range(1, 100)] public float Speed = 10f;

    [Header("References")]
    public RectTransform CenterTrans;

    RectTransform m_Transform;
    bl_GameManager Manager;
    bool isCollider = false;
    float CurrentSpeed = 0;
    float DefaultSpeed = 10;

    bool RotateRight = true; Vector3 Direction = Vector3.forward;
    void Awake()
    {
        m_Transform = GetComponent<RectTransform>();
        Manager = FindObjectOfType<bl_GameManager>();
        DefaultSpeed = Speed;
    }

    void Update()
    {
        if (!Manager.isPlaying || Manager.isPaused) { return; }
        InputControl();
    }

    void FixedUpdate()
    {
        // Rotation runs only while the game is playing and not paused, like the input in Update.
        if (Manager.isPlaying && !Manager.isPaused)
            RotateBall();       
    }

    void InputControl()
    {
       
        if (Input.GetMouseButtonDown(0))
        {
            RotateRight = !RotateRight;
            Direction = RotateRight ? Vector3.forward : -Vector3.forward;
            // Taking Mathf.Abs before setting the sign makes the scale depend only on the new
            // direction, not on its current sign.
            if (!RotateRight)
            {
                Vector3 center = CenterTrans.localScale;
                center.x = -Mathf.Abs(center.x);
                center.y = -Mathf.Abs(center.y);
                CenterTrans.localScale = center;
            }
            else
            {
                Vector3 center = CenterTrans.localScale;
                center.x = Mathf.Abs(center.x);
                center.y = Mathf.Abs(center.y);
                CenterTrans.localScale = center;
            }
            // The reported angle is the one at the moment of the click, together with whether a
            // trigger is currently overlapped.
            Manager.Calculate(m_Transform.localEulerAngles.z, isCollider);
        }
    }

    void RotateBall()
    {
        // Turns Speed times 4 degrees a second, so Speed 10 gives 40 degrees a second.
        m_Transform.Rotate(Direction * Time.deltaTime * (Speed * 4f));
    }

    public void ResetBall()
    {
        // Only StopBall sets CurrentSpeed, so every reset after the first stop uses the last saved
        // speed.
        if(CurrentSpeed > 0)
            Speed = CurrentSpeed;
        else
            Speed = DefaultSpeed;
    }
    public void StopBall()
    {
        // Game over stops the ball twice (on the last miss and on the life lost), so only a moving
        // ball's speed is saved.
        if (Speed > 0)
            CurrentSpeed = Speed;
        Speed = 0;
    }

    public void SlowBall()
    {
        // Speed falls while i rises, so the loop stops where they cross; from 10 it runs six times
        // and leaves Speed at 4.
        for (int i = 0; i <= Speed; i++)
        {
            Speed--;
        }
    }


    void OnTriggerEnter2D(Collider2D collision)
    {
        isCollider = true;
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        isCollider = false;
    }

    public void SetIsCollider()
    {
        isCollider = false;
    }
}
