/*
 * Chooses how the program starts from the transport settings and the command-line arguments. The
 * address and port begin as the machine's first non-loopback IPv4 address and a fixed default.
 * Non-empty inspector values replace them, and -host and -port arguments replace those in turn.
 * Alias and color are stored in PlayerData for the avatar to publish when it spawns. The -mode
 * argument then starts a server, host or client through the NetworkManager, and any other mode, or
 * none, shows the lobby screen for interactive use.
 */
using UnityEngine;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine.UIElements;
using System.Net.Sockets;

// lives on manager
public class GameManager : MonoBehaviour
{
    [SerializeField]
    GameObject lobbyScreen;

    /// <summary>
    /// Set in Awake, so GetGameManager returns null until this component has woken.
    /// </summary>
    public static GameManager inst = null;

    public static GameManager GetGameManager()
    {
        return inst;
    }

    public void Awake()
    {
        inst = this;
        // Hidden at wake and shown again only when Start finds no recognized mode.
        lobbyScreen.SetActive(false);
    }

    public void Start()
    {
        string ip = "";
        ushort port = 0;
        var utp = NetworkManager.Singleton.GetComponent<UnityTransport>();

        ip = NetworkConfig.GetLocalIP();
        Log.Message("NetworkCommandLine", "Start", "local ip: " + ip);
        port = (ushort)NetworkConfig.GetDefaultPort();
        Log.Message("NetworkCommandLine", "Start", "default port: " + port);

        // inspector overrides default port and host
        if (utp.ConnectionData.Address != null && utp.ConnectionData.Address != "")
        {
            ip = utp.ConnectionData.Address;
        }
        // Port 0 counts as unset, so only a positive inspector port replaces the default.
        if (utp.ConnectionData.Port > 0) 
        { 
            port = utp.ConnectionData.Port; 
        }

        var args = HelpersToClassify.GetCommandlineArgs();
        string value;
        // validera argument
        string alias = null;
        if (args.TryGetValue("-alias", out value))
        { 
            alias = value; 
        }
        PlayerData.alias = alias;
        Log.Message("NetworkCommandLine", "Start", "alias: " + alias);
        // läs kommandoradsargument
        int color = -1;
        if (args.TryGetValue("-color", out value))
        {
            try
            {
                color = int.Parse(value);
            }
            catch (System.FormatException)
            {
                Log.Message("NetworkCommandLine", "Start", "Error parsing color");
            }
            catch (System.OverflowException)
            {
                Log.Message("NetworkCommandLine", "Start", "Color out of range");
            }
        }
        PlayerData.color = color;
        if (args.TryGetValue("-host", out value))
        {
            ip = value;
        }
        if (args.TryGetValue("-port", out value))
        {
            try
            {
                // On a bad or out-of-range value such as "70000", port keeps the inspector or
                // default value chosen above.
                port = ushort.Parse(value);
            }
            catch (System.FormatException)
            {
                Log.Message("NetworkCommandLine", "Start", "Error parsing port, reverting to default");
            }
            catch (System.OverflowException)
            {
                Log.Message("NetworkCommandLine", "Start", "Port out of range, reverting to default");
            }
        }
        string mode = null;
        if (args.TryGetValue("-mode", out value))
        {
            // Lowercased so "Host" and "HOST" both match the cases below.
            mode = value?.ToLower();
        }
        Log.Message("NetworkCommandLine", "Start", "mode: " + mode);

        if(mode != null)
        {
            if (mode.Equals("host") || mode.Equals("client"))
            {
                // Host and client modes need both an alias and a parsed color, or the application
                // quits with exit code 1; server mode needs neither.
                if (alias == null || color == -1) { Application.Quit(1); }
            }
        }

        utp.ConnectionData.Address = ip;
        // The same address is used for connecting and for listening, so a server binds to the
        // chosen address.
        utp.ConnectionData.ServerListenAddress = ip;
        Log.Message("NetworkCommandLine", "Start", "host: " + ip);
        utp.ConnectionData.Port = port;
        Log.Message("NetworkCommandLine", "Start", "port: " + port);

        switch(mode)
        {
        case "server":
            Log.Message("NetworkCommandLine", "Start", "starting server");
            Application.targetFrameRate = 60;
            NetworkManager.Singleton.StartServer();
            Log.Message(GetType().ToString(), "Start", utp.ConnectionData.ServerEndPoint.ToString());
            break;
        case "host":
            Log.Message("NetworkCommandLine", "Start", "starting host");
            NetworkManager.Singleton.StartHost();
            break;
        case "client":
            Log.Message("NetworkCommandLine", "Start", "starting client");
            NetworkManager.Singleton.StartClient();
            break;
        default:
            Log.Message("NetworkCommandLine", "Start", "No command-line mode specified, starting in interactive mode");
            lobbyScreen.SetActive(true);
            break;
        }
    }
}
