/*
 * Formats "[context] scope, message" and sends it to the in-game DebugConsole and to the Unity
 * log, so a DebugConsole must already have run Awake.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class Log : MonoBehaviour
{
    public static void Message(string context, string scope, string message = null)
    {
        string output = "[" + context + "] " + scope;
        if (message != null) output += ", " + message;

        //Also log it in the debug console
        DebugConsole.GetDebugConsole().Log(output);
        Debug.Log(output);
    }

    public void Start()
    {

    }

    public void Update()
    {

    }
}
