/*
 * Turns this object each frame to face the main camera, rotating only about the vertical axis and
 * measuring from its parent's position.
 */
using UnityEngine;
using TMPro;
using Unity.Netcode;
using Unity.Collections;

public class Billboard : MonoBehaviour {
    private void Start() {
    }

    private void Update() {
        Vector3 camForward = Camera.main.transform.position - this.transform.parent.position;
        camForward.y = 0;
        Quaternion rot = Quaternion.LookRotation(camForward.normalized);
        this.transform.rotation = rot;
    }
}
