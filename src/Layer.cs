using UnityEngine;

/// <summary>
/// Layer masks of the physics layers the game names.
/// </summary>
public static class Layer
{
    public static int BlockingGround => 1 << LayerMask.NameToLayer("Blocking Ground");

    public static int AllGround => (1 << LayerMask.NameToLayer("Ground")) | BlockingGround;
}
