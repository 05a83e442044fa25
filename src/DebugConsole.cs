/*
 * Keeps a rolling log of messages and draws it as a scrolling panel along the bottom of the
 * screen, three quarters of its width. Awake publishes the instance through a static so other code
 * can reach it. Escape slides the panel height between 0 and 200 in Update, and OnGUI draws only
 * while the height is above 0.1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugConsole : MonoBehaviour
{
    private List<string> messages = new List<string>(100);
    private string text = "";

    private static float DEFAULT_HEIGHT = 200f;
    private static float DEFAULT_DURATION = 0.05f;

    private float height = 0;

    /// <summary>
    /// Start height, target height and elapsed time of the current slide, shared between the Escape
    /// toggle and the animation step.
    /// </summary>
    private float a = 0;
    private float b = 0;
    private float t = 0;

    private Vector2 scrollPos;

    private static DebugConsole inst = null;

    public static DebugConsole GetDebugConsole()
    {
        return inst;
    }

    public void Log(string s)
    {
        // Removal happens only when the count exceeds 100, so a full list holds 101 entries.
        if (messages.Count > 100) messages.RemoveAt(0);
        messages.Add(s);

        // The whole text is rebuilt on each call so OnGUI can draw a single string.
        text = "";
        foreach (string m in messages) text += m + "\n";
    }

    public void Awake()
    {
        inst = this;
    }

    public void Start()
    {

    }

    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape acts only when the panel is fully open or fully closed, and is ignored during
            // a slide.
            if (Mathf.Abs(DEFAULT_HEIGHT - height) < 0.1f) {
                a = height;
                b = 0;
                t = 0;
            }
            else if(height < 0.1f) {
                a = 0;
                b = DEFAULT_HEIGHT;
                t = 0;
            }
        }

        if(Mathf.Abs(b - height) > 0.1f) {
            // Mathf.Lerp clamps its fraction, so after 0.05 seconds height lands exactly on b and
            // the slide stops.
            height = Mathf.Lerp(a, b, t / DEFAULT_DURATION);
            t += Time.deltaTime;
        }
    }

    public void OnGUI()
    {
        if (height > 0.1f)
        {
			Rect r = new Rect(0, Screen.height - height, Screen.width * 0.75f, height);
   
            var labelStyle = new GUIStyle(GUI.skin.label);
            labelStyle.padding = new RectOffset(0, 0, 0, 0);
            labelStyle.margin = new RectOffset(0, 0, 0, 0);
     
            var areaStyle = new GUIStyle(GUI.skin.label);
            areaStyle.padding = new RectOffset(10, 10, 10, 10);
            areaStyle.margin = new RectOffset(0, 0, 0, 0);

            var boxStyle = new GUIStyle(GUI.skin.box);
            boxStyle.padding = new RectOffset(7, 7, 10, 10);
            boxStyle.margin = new RectOffset(0, 0, 0, 0);

			GUILayout.BeginArea(r, areaStyle);
			GUILayout.BeginVertical(boxStyle, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true));
            scrollPos = GUILayout.BeginScrollView(scrollPos, labelStyle);
			GUILayout.Label(text, labelStyle);
            GUILayout.EndScrollView();
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
    }
}
