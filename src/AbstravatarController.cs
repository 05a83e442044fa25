using UnityEngine;
using Unity.Netcode;

/// <summary>
/// Per-avatar network behaviour. For now it only logs when the avatar starts and spawns.
/// </summary>
public class AbstravatarController : NetworkBehaviour
{
    AbstravatarAppearance appearance; // pekar på klump av saker, i komponenten AbstravatarAppearance

    public void Awake()
    {
        appearance = GetComponent<AbstravatarAppearance>();
    }

    // executed as result of InstantiateAndSpawn in AbstraClientManager
    // only logs on non-local avatar
    public void Start()
    {
        // IsOwner tells the local player's own avatar apart from the copies of other players'
        // avatars.
        if(!IsOwner)
        {
            Log.Message("AbstravatarController", "Start", "cid: " + OwnerClientId + ", lid: " + NetworkManager.LocalClientId);
        }
    }

    public void Update()
    {
    }

    // executed on all avatar copies
    public override void OnNetworkSpawn()
    {
        base.OnNetworkSpawn();

        if (IsOwner)
        {
            Log.Message("AbstravatarController", "OnNetworkSpawn ((local, client id: " + NetworkManager.LocalClientId);
        }
    }
}
