/*
 * Lets the player pick a server, an alias and a mood color, then starts networking. Awake fills
 * the dropdown from NetworkConfig and wires the listeners. Alias and mood changes write
 * PlayerData's static fields and call ValidateUIState, which enables the begin button only when a
 * server list exists and both values are set. The begin handler copies the chosen server's address
 * and port into UnityTransport, starts a host or client, and hides the screen.
 */
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Unity.Collections;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;

public class LobbyScreen : MonoBehaviour
{
    [SerializeField]
    TMP_Dropdown servers;
    [SerializeField]
    TMP_InputField aliasInputField;
    [SerializeField]
    Transform moodButtonsGroup;
    [SerializeField]
    Button beginButton;

    /// <summary>
    /// Set in Awake only when NetworkConfig reports at least one server, so the begin button stays
    /// disabled while the dropdown holds just the placeholder.
    /// </summary>
    private bool ok = false;

    /// <summary>
    /// Dropdown entry that carries a NetworkConfig key, so the begin handler looks the server up by
    /// key rather than by its displayed title.
    /// </summary>
    class ServerOptionData : TMP_Dropdown.OptionData
    {
        public string key;

        public ServerOptionData(string key) : base(key)
        {
            this.key = key;
        }
        public ServerOptionData(string title, string key) : base(title)
        {
            this.key = key;
        }
        public ServerOptionData(Sprite image, string key) : base(image)
        {
            this.key = key;
        }
        public ServerOptionData(string title, Sprite image, string key) : base(title, image)
        {
            this.key = key;
        }
    }

    protected void OnAliasInputChanged(string text)
    {
        // Three or more characters count as an alias; "ab" resets it to null, which disables the
        // begin button.
        if (text.Length > 2)
        {
            PlayerData.alias = text;
        }
        else
        {
            PlayerData.alias = null;
        }
        ValidateUIState();
    }

    protected void OnMoodButton(int color)
    {
        PlayerData.color = color;
        ValidateUIState();
    }

    protected void OnBeginButton()
    {
        // The cast holds because Awake adds only ServerOptionData entries to the dropdown.
        ServerOptionData opt = (ServerOptionData)servers.options[servers.value];
        string title;
        string serverIP;
        int port;

        NetworkConfig.GetNetworkConfig().GetServerInfo(opt.key, out title, out serverIP, out port);
        var utp = NetworkManager.Singleton.GetComponent<UnityTransport>();
        utp.ConnectionData.Address = serverIP;
        utp.ConnectionData.ServerListenAddress = serverIP;
        utp.ConnectionData.Port = (ushort)port;

        // Holding left Ctrl and left Alt while clicking starts a host; otherwise the game starts a
        // client.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt))
        {
            NetworkManager.Singleton.StartHost();
        }
        else
        {
            NetworkManager.Singleton.StartClient();
        }
        gameObject.SetActive(false);
    }

    protected void ValidateUIState()
    {
        if (ok && PlayerData.alias != null && PlayerData.color != -1)
        {
            beginButton.interactable = true;
        }
        else
        {
            beginButton.interactable = false;
        }
    }

    public void Awake()
    {
        // servers
        servers.ClearOptions();
        if (NetworkConfig.GetNetworkConfig().GetServerCount() == 0)
        {
            // insert dummy value because dropdown validates it itself
            servers.options.Add(new ServerOptionData("-", ""));
        }
        else
        {
            string title;
            string serverIP;
            int port;
            if (NetworkConfig.GetNetworkConfig().GetServerInfo("main", out title, out serverIP, out port))
            {
                servers.options.Add(new ServerOptionData(title, "main"));
            }
            if (NetworkConfig.GetNetworkConfig().GetServerInfo("backup", out title, out serverIP, out port))
            {
                servers.options.Add(new ServerOptionData(title, "backup"));
            }
            ok = true;
        }
        aliasInputField.onValueChanged.AddListener(OnAliasInputChanged);
        // Each child of the group needs Button and Image components. The lambda captures the
        // Image, so its color is read and converted when the button is clicked.
        for (int i = 0; i != moodButtonsGroup.childCount; ++i)
        {
            Transform curr = moodButtonsGroup.GetChild(i);
            Image img = curr.GetComponent<Image>();
            curr.GetComponent<Button>().onClick.AddListener(
                () => OnMoodButton(HelpersToClassify.ColorToInt(img.color)));
        }
        beginButton.onClick.AddListener(OnBeginButton);
    }

    public void Start()
    {
        beginButton.interactable = false;
    }

    public void Update()
    {
    }
}
