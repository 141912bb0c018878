using UnityEngine;
using UnityEngine.UI;

public enum PlayerState {
    Idle,
    Walking,
    JumpingUp,
    FallingDown,
    Death,
};

/// <summary>
/// Backed by a byte, so at most 256 states fit.
/// </summary>
public enum Player2State : byte {
    Idle,
    Run,
    Levitate,
    Magic,
    ThrowSnowBall
}

/// <summary>
/// The first character: walks by the Horizontal and Vertical axes, and carries what the stones
/// hand it. The stones freeze it by setting speed to 0.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public bool isHolding;
    public bool possibleToPut;
    public float speed = 1.5f;
    public Animator animator;
    public GameObject stonePuter;
    [SerializeField] private Image mark;

    void Update()
    {
        transform.position += new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical")) * speed * Time.deltaTime;
    }

    public void SetMark()
    {
        mark.enabled = true;
    }

    public void HideMark()
    {
        mark.enabled = false;
    }
}
