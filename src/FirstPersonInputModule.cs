/*
 * Lets the UI event system use the mouse while the cursor is locked. Each override saves the lock
 * mode, unlocks the cursor, runs the base StandaloneInputModule step and then restores the saved
 * mode, so the game keeps its lock.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FirstPersonInputModule : StandaloneInputModule
{
    protected override MouseState GetMousePointerEventData(int id)
    {
        // Transform cursorLockState to previous state
        CursorLockMode state = Cursor.lockState;
        Cursor.lockState = CursorLockMode.None;

        // Pointer data is read while the cursor is unlocked.
        var mouseState = base.GetMousePointerEventData(id);

        Cursor.lockState = state;
        return mouseState;
    }

    protected override void ProcessMove(PointerEventData pointerEvent)
    {
        // Transform cursorLockState to previous state
        CursorLockMode state = Cursor.lockState;
        Cursor.lockState = CursorLockMode.None;

        base.ProcessMove(pointerEvent);

        Cursor.lockState = state;
    }

    protected override void ProcessDrag(PointerEventData pointerEvent)
    {
        // Transform cursorLockState to previous state
        CursorLockMode state = Cursor.lockState;
        Cursor.lockState = CursorLockMode.None;

        base.ProcessDrag(pointerEvent);

        Cursor.lockState = state;
    }
}
