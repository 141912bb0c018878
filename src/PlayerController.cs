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
