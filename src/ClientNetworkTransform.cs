using Unity.Netcode.Components;
using UnityEngine;
/// <summary>
/// Returning false lets the owning client's transform changes become the synchronized state.
/// </summary>
public class ClientNetworkTransform : NetworkTransform
{
    protected override bool OnIsServerAuthoritative()
    {	//Revert from the default server authority to client authority.
        return false;
    }
}
