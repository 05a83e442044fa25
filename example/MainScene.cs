// The main scene as the Unity scene holds it, with its [SerializeField] fields wired as the inspector
// would. There is no editor here to load it, so it is built by hand, for the example and the tests alike.
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainScene
{
    public GameObject lobby, player;
    public TMP_Dropdown servers;
    public TMP_InputField alias, chatbox;
    public Transform moods;
    public Button begin;
    public TMP_Text chatlog, nameTag;

    List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Loads the scene anew; its objects have run Awake when this returns.
    /// </summary>
    public MainScene()
    {
        Engine.LoadScene();
        Make("DebugConsole").AddComponent<DebugConsole>();
        Make("EventSystem").AddComponent<EventSystem>();
        Make("Main Camera").AddComponent<Camera>();

        var canvas = Make("Canvas").transform;
        lobby = Make("LobbyScreen", canvas);
        servers = Make("Servers", lobby.transform).AddComponent<TMP_Dropdown>();
        alias = Make("Alias", lobby.transform).AddComponent<TMP_InputField>();
        moods = Make("Moods", lobby.transform).transform;
        foreach (var color in new[] { new Color(1, 0.8f, 0), new Color(0, 0.6f, 1), new Color(0.6f, 0, 0.8f) })
        {
            var mood = Make("Mood", moods);
            mood.AddComponent<Image>().color = color;
            mood.AddComponent<Button>();
        }
        begin = Make("Begin", lobby.transform).AddComponent<Button>();
        Wire(lobby.AddComponent<LobbyScreen>(), ("servers", servers), ("aliasInputField", alias),
            ("moodButtonsGroup", moods), ("beginButton", begin));

        chatbox = Make("Chatbox", canvas).AddComponent<TMP_InputField>();
        var chatManager = chatbox.gameObject.AddComponent<ChatManager>();
        var scrollView = Make("Chat Scroll View", canvas);
        scrollView.AddComponent<ScrollRect>();
        chatlog = Make("Chatlog", Make("Viewport", scrollView.transform).transform).AddComponent<TMP_Text>();
        chatlog.text = "";
        chatManager.netChatManager = Make("Core Player").AddComponent<NetworkChatManager>();
        chatManager.netChatManager.chatlog = chatlog;
        Wire(chatManager, ("chatbox", chatbox));

        player = Make("Player");
        Make("Body", Make("Abstravatar", player.transform).transform).AddComponent<SkinnedMeshRenderer>();
        var billboard = Make("Billboard", player.transform);
        billboard.AddComponent<Billboard>();
        nameTag = Make("Name", Make("Canvas", billboard.transform).transform).AddComponent<TMP_Text>();
        player.AddComponent<AbstravatarAppearance>();
        player.AddComponent<AbstravatarController>();
        Wire(player.AddComponent<PlayerNetwork>(), ("animator", player.AddComponent<Animator>()));
        player.AddComponent<ClientNetworkTransform>();

        var manager = Make("Manager");
        Wire(manager.AddComponent<GameManager>(), ("lobbyScreen", lobby));
        manager.AddComponent<NetworkManager>().PlayerPrefab = player;
        manager.AddComponent<UnityTransport>();

        // The player object waits for its spawn; the lobby wakes before the manager hides it.
        roots.Remove(player);
        foreach (var root in roots) root.SetActive(true);
    }

    /// <summary>
    /// A root waits, inactive, until the scene is wired.
    /// </summary>
    GameObject Make(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        if (parent == null)
        {
            go.SetActive(false);
            roots.Add(go);
        }
        return go;
    }

    static void Wire(Component target, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .SetValue(target, value);
        }
    }
}
