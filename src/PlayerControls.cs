/*
 * Holds one Move input action under Movement, which Enable and Disable switch on and off.
 */
using UnityEngine.InputSystem;

public class PlayerControls
{
    public MovementActions Movement { get; } = new MovementActions();

    public void Enable()
    {
        Movement.Move.Enable();
    }

    public void Disable()
    {
        Movement.Move.Disable();
    }

    public class MovementActions
    {
        public InputAction Move { get; } = new InputAction();
    }
}
