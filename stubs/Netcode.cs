// Stand-in for Netcode for GameObjects (Unity.Netcode), its Unity Transport and FixedString64Bytes of
// Unity Collections. One process and no second peer: nothing is sent, and RPCs are plain calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Unity.Collections
{
    public struct FixedString64Bytes
    {
        public string Value { get; }

        public FixedString64Bytes(string value) => Value = value;

        public static implicit operator FixedString64Bytes(string value) => new FixedString64Bytes(value);
        public override string ToString() => Value;
    }
}

namespace Unity.Netcode
{
    public class ServerRpcAttribute : Attribute
    {
        public bool RequireOwnership = true;
    }

    public class ClientRpcAttribute : Attribute
    {
    }

    public enum NetworkVariableReadPermission { Everyone, Owner }

    public enum NetworkVariableWritePermission { Server, Owner }

    public class NetworkVariable<T>
    {
        T current;

        public delegate void OnValueChangedDelegate(T previousValue, T newValue);

        public OnValueChangedDelegate OnValueChanged;

        /// <summary>
        /// The read and write permissions are ignored in this stub; Netcode refuses a write to
        /// Value from a client without write permission.
        /// </summary>
        public NetworkVariable(T value, NetworkVariableReadPermission readPerm, NetworkVariableWritePermission writePerm)
        {
            current = value;
        }

        public T Value
        {
            get => current;
            set
            {
                if (EqualityComparer<T>.Default.Equals(current, value)) return;
                T previous = current;
                current = value;
                OnValueChanged?.Invoke(previous, value);
            }
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        internal bool spawned;

        public ulong OwnerClientId { get; internal set; }
        public NetworkManager NetworkManager => NetworkManager.Singleton;
        public bool IsOwner => spawned && OwnerClientId == NetworkManager.LocalClientId;
        public bool IsHost => NetworkManager.IsHost;

        public virtual void OnNetworkSpawn() { }
    }

    /// <summary>
    /// Lives on the manager object beside UnityTransport.
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton => Engine.Find<NetworkManager>();

        /// <summary>
        /// The scene's player object, spawned for the local client by StartHost and StartClient.
        /// </summary>
        public GameObject PlayerPrefab;

        public ulong LocalClientId { get; private set; }
        public bool IsListening { get; private set; }
        public bool IsServer { get; private set; }
        public bool IsClient { get; private set; }
        public bool IsHost => IsServer && IsClient;

        public bool StartServer() => Listen(true, false);
        public bool StartHost() => Listen(true, true);
        public bool StartClient() => Listen(false, true);

        bool Listen(bool server, bool client)
        {
            IsListening = true;
            IsServer = server;
            IsClient = client;
            // A client always gets id 1 here, where Netcode has the server assign the id when the
            // client connects.
            LocalClientId = server ? 0UL : 1UL;
            if (client)
            {
                // This stub spawns the prefab object itself at once, where Netcode instantiates a
                // copy of the prefab for each connected client.
                PlayerPrefab.SetActive(true);
                foreach (var behaviour in PlayerPrefab.components.OfType<NetworkBehaviour>().ToList())
                {
                    behaviour.OwnerClientId = LocalClientId;
                    behaviour.spawned = true;
                    behaviour.OnNetworkSpawn();
                }
            }
            return true;
        }
    }
}

namespace Unity.Netcode.Components
{
    public class NetworkTransform : NetworkBehaviour
    {
        public bool IsServerAuthoritative() => OnIsServerAuthoritative();

        protected virtual bool OnIsServerAuthoritative() => true;
    }
}

namespace Unity.Netcode.Transports.UTP
{
    public class UnityTransport : MonoBehaviour
    {
        public ConnectionAddressData ConnectionData;

        public struct ConnectionAddressData
        {
            public string Address;
            public ushort Port;
            public string ServerListenAddress;

            public string ServerEndPoint => ServerListenAddress + ":" + Port;
        }
    }
}
