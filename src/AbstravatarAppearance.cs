/*
 * Shows an avatar's alias and color and keeps them in step across the network. At spawn, the
 * owning instance copies its values from PlayerData into two network variables that only the owner
 * may write. Every other instance paints the values it finds at spawn, then repaints through
 * change callbacks. Only the owner writes, so the callbacks ignore changes on the owner's side.
 */
using Unity.Collections;
using Unity.Netcode;
using UnityEngine;
using TMPro;

public class AbstravatarAppearance : NetworkBehaviour
{
    /// <summary>
    /// Both variables can be read by everyone and written only by the owner, which is why only the
    /// owner branch of OnNetworkSpawn assigns them.
    /// </summary>
    private NetworkVariable<FixedString64Bytes> alias = new NetworkVariable<FixedString64Bytes>("", NetworkVariableReadPermission.Everyone , NetworkVariableWritePermission.Owner); 
    private NetworkVariable<int> color = new NetworkVariable<int>(0,NetworkVariableReadPermission.Everyone , NetworkVariableWritePermission.Owner);

    private TMP_Text text;
    private SkinnedMeshRenderer meshRenderer;

    public void Awake()
    {
        // The child indices fix the prefab layout: the label sits three levels under child 1 and
        // the mesh under child 0's first child, so reordering the prefab breaks these lookups.
        text = transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<TMP_Text>();
        meshRenderer = transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>();
    }

    public void SetAlias(string alias)
    {
        // Each '<' becomes a noparse-wrapped '<' so TMP shows it literally, e.g. "<b>hi" displays
        // as typed rather than in bold; null passes through unchanged.
        text.text = alias == null ? alias : alias.Replace("<", "<noparse><</noparse>");
    }

    public void SetColor(Color color)
    {
        // Reading .material gives this renderer its own material instance, so tinting one avatar
        // leaves the others unchanged.
        meshRenderer.material.SetColor("_Color", color);
    }
    public void SetColor(float r, float g, float b)
    {
        SetColor(new Color(r, g, b));
    }

    // callback attached at connect. executed on non-local avatar
    private void OnAliasChanged(FixedString64Bytes oldAlias, FixedString64Bytes newAlias)
    {
        if (!IsOwner)
        {
            Log.Message("AbstravatarAppearance", "OnAliasChanged, alias: " + newAlias);
            SetAlias(newAlias.Value.ToString());
        }
    }
    private void OnColorChanged(int oldColor, int newColor)
    {
        if (!IsOwner)
        {
            Color color = HelpersToClassify.IntToColor(newColor);
            Log.Message("AbstravatarAppearance", "OnColorChanged, color: " + color.r + ", " + color.g + ", " + color.b);
            SetColor(color);
        }
    }

    // executed on all clients when avatar is local and remote
    public override void OnNetworkSpawn()
    {
        base.OnNetworkSpawn();

        if (IsOwner)
        {
            alias.Value = PlayerData.alias;
            SetAlias(alias.Value.ToString());
            color.Value = PlayerData.color;
            SetColor(HelpersToClassify.IntToColor(color.Value));
        }
        else
        {
            // Remote copies first paint the values already synced at spawn, then subscribe so
            // later owner changes repaint them.
            SetAlias(alias.Value.ToString());
            SetColor(HelpersToClassify.IntToColor(color.Value));
            alias.OnValueChanged += OnAliasChanged;
            color.OnValueChanged += OnColorChanged;
        }
    }
}
