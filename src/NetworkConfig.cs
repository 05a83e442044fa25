/*
 * Holds connection settings: up to two servers, "main" and "backup", read from net.conf in the
 * data folder, plus helpers for the local address and the default port. The single instance is
 * created on the first call to GetNetworkConfig, so the file is read at that moment and never
 * again.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NetworkConfig
{
    // singleton kind of, behöver egentligen inte vara det i det här scriptet
    public static NetworkConfig GetNetworkConfig()
    {
        if (inst == null) { inst = new NetworkConfig(); }
        return inst;
    }
    private Dictionary<string, ServerInfo> servers = new Dictionary<string, ServerInfo>();
    static int DEFAULT_PORT = 65001;
    private static NetworkConfig inst = null; // internt bruk

    private NetworkConfig()
    {
        var file = new INIParser();
        file.Open(System.IO.Path.Combine(Application.dataPath, "net.conf"));

        ServerInfo serverInfo = new ServerInfo();
        serverInfo.title = file.ReadValue("main", "title", "Main");
        serverInfo.ip = file.ReadValue("main", "ip", "");
        serverInfo.port = file.ReadValue("main", "port", 0);
        // A section is kept only when it has a non-empty ip and a non-zero port. Missing entries
        // fall back to these defaults and so leave that server out, which makes GetServerCount
        // return 0, 1 or 2.
        if(serverInfo.ip != "" && serverInfo.port != 0)
        {
            servers.Add("main", serverInfo);
        }
        serverInfo = new ServerInfo();
        serverInfo.title = file.ReadValue("backup", "title", "Backup");
        serverInfo.ip = file.ReadValue("backup", "ip", "");
        serverInfo.port = file.ReadValue("backup", "port", 0);
        if (serverInfo.ip != "" && serverInfo.port != 0)
        {
            servers.Add("backup", serverInfo);
        }
    }

    public int GetServerCount()
    {
        return servers.Count;
    }
    public bool GetServerInfo(string key, out string title, out string ip, out int port)
    { 
        // An unknown key returns false with an empty title and ip and port 0 instead of throwing.
        try
        {
            ServerInfo si = servers[key];
            title = si.title;
            ip = si.ip;
            port = si.port;
            return true;
        }
        catch (KeyNotFoundException)
        {
            title = "";
            ip = "";
            port = 0;
            return false;
        }
    }

    struct ServerInfo
    {
        public string title;
        public string ip;
        public int port;
    }

    public static string GetLocalIP()
    {
        IPHostEntry host;
        host = Dns.GetHostEntry(Dns.GetHostName());
        foreach (IPAddress ip in host.AddressList)
        {
            if (!ip.ToString().Equals("127.0.0.1"))
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
        }
        return null;
    }

    public static int GetDefaultPort()
    {
        return DEFAULT_PORT;
    }
}
