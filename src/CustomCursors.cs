/*
 * Keeps a hand cursor texture in a static field, so static methods can switch the system cursor to
 * it on hover and back to the default on exit.
 */
using UnityEngine;

public class CustomCursors : MonoBehaviour
{
    public Texture2D CustomHandCursor; //here we will add our hand cursor that we chose

    public static Texture2D CustomHandCursorStatic; //here we will add our hand cursor that we chose

    public static CursorMode cursorMode = CursorMode.Auto;
    public static Vector2 hotSpot = Vector2.zero;

    private void Start()
    {
        if (CustomHandCursor != null)
        {
            CustomHandCursorStatic = CustomHandCursor;
        }
    }

    /// <summary>
    /// Calling Start from Awake fills the static texture before other scripts' Start runs; Unity
    /// still calls Start later, which repeats the same copy.
    /// </summary>
    private void Awake()
    {
        Start();
    }

    public static void StaticOnMouseEnter()
    {
        //this function will change our cursor to the custom hand cursor
        Cursor.SetCursor(CustomHandCursorStatic, hotSpot, cursorMode);
    }

    public static void StaticOnMouseExit()
    {
        //this function will change our cursor to null for reseting it to the default state
        Cursor.SetCursor(null, Vector2.zero, cursorMode);
    }
}
