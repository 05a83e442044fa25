/*
 * Relays chat lines from any client through the server to every client and appends them to a
 * shared log text. A sender calls DoSend, which invokes the server RPC. The server fans the line
 * out through the client RPC, and each receiving client appends it and scrolls the log to the
 * bottom.
 */
using UnityEngine;
using TMPro;
using Unity.Netcode;
using Unity.Collections;
using UnityEngine.UI;
using System.Collections;

// lives on  "NetworkObject" in Core Player
public class NetworkChatManager : NetworkBehaviour
{
    [SerializeField]
    public TMP_Text chatlog; // pekar på chatlog-textfältet i sceneobjektets UI

    // anropas från ChatManager
    public void DoSend(string player, string message)
    {
        // propagera vidare till servern
        OnChatMessageServerRpc(player, message);
    }

    // körs på servern
    [ServerRpc(RequireOwnership = false)]
    public void OnChatMessageServerRpc(string player, string message)
    {
        if(NetworkManager == null || !NetworkManager.IsListening) { return; }
        if (NetworkManager.IsServer || NetworkManager.IsHost)
        {
            // A dedicated server never runs the append in the client RPC, so it logs the line
            // here. A host skips this step because it also receives the client RPC and would
            // otherwise log the line twice.
            if(!IsHost)
            {
                chatlog.text += "[" + EscapeRichText(player) + "] " + EscapeRichText(message) + "\n";
            }
            OnChatMessageClientRpc(player, message);
        }
    }

    // spawnfunktion, körs på alla clients and server-hosten 
    [ClientRpc]
    public void OnChatMessageClientRpc(string player, string message) 
    {
        if(NetworkManager == null || !NetworkManager.IsListening) { return; }
        if (NetworkManager.IsClient || NetworkManager.IsHost)
        {
            chatlog.text += "[" + EscapeRichText(player) + "] " + EscapeRichText(message) + "\n";
            StartCoroutine(ScrollToBottom());
        }
    }

    // visar tecknet '<' bokstavligt i TMP-texten
    private static string EscapeRichText(string s)
    {
        return s == null ? s : s.Replace("<", "<noparse><</noparse>");
    }

    // hack: gör scroll-to-bottom
    protected IEnumerator ScrollToBottom()
    {
        // wait one frame so that content size re-evaluation is done
        yield return new WaitForEndOfFrame();
        // make this frame scroll to bottom
        chatlog.transform.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 0.0f;
    }
}
