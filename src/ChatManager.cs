using UnityEngine;
using TMPro;
using Unity.Collections;
using UnityEngine.UI;

// lives in scene
// handles UI button clicks on scene object "Chatbox" and "Send"
public class ChatManager : MonoBehaviour
{
    [SerializeField]
    private TMP_InputField chatbox; // pekar på UI-chatboxen i sceneobjektet
    [SerializeField]
    public NetworkChatManager netChatManager; // sätts i inspektorn,
        // pekar på NetworkChatManager-instansen som själv är associerad med core player i player hirargen i unity

    public void Start()
    {
        chatbox.onSubmit.AddListener(OnSubmit);
    }

    public void OnSubmit(string text)
    {
        text = text.Trim();
        // Blank or whitespace-only input sends nothing and leaves the box as typed.
        if (text.Length == 0) { return; }
        chatbox.text = "";
        // Reselecting the box keeps focus in it, so the next message can be typed without
        // clicking.
        chatbox.Select();
        chatbox.ActivateInputField();
        netChatManager.DoSend(PlayerData.alias, text);
    }
}
