/*
 * Declares CamelotWinGlow as a WinGlow subclass that adds only an empty constructor.
 */
using UnityEngine;

public class CamelotWinGlow : WinGlow {

    public CamelotWinGlow()
    {
    }
}
