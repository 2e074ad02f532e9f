using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class bl_Rotator : MonoBehaviour
{
    private RectTransform m_Transform;
    public Vector3 Direction = Vector3.forward;
    public float Speed = 50;

    // Use this for initialization
    void Awake()
    {
        m_Transform = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is scaled by four: Speed 50 turns 200 degrees per second about Direction.
        m_Transform.Rotate(Direction * Time.deltaTime * Speed * 4);
    }
}
