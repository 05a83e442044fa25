/*
 * Drives a networked player. The owner steers with the input axes, carries the main camera, and
 * starts a wave that the server relays to other clients. Every instance feeds its own
 * frame-to-frame motion into the animator.
 */
using Unity.Netcode;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerNetwork : NetworkBehaviour
{
	[SerializeField] Animator animator;
	int animatorParamVX, animatorParamVY, animatorParamWave;

	Vector3 dir, rot;
	Vector3 lastPos;

	public void Start()
	{
		animatorParamVX = Animator.StringToHash("vx");
		animatorParamVY = Animator.StringToHash("vy");
		animatorParamWave = Animator.StringToHash("wave");

		dir = rot = Vector3.zero;
		lastPos = transform.position;
	}

	[ClientRpc]
	protected void WaveClientRpc(ulong ownerClientId)
	{
		Log.Message(GetType().ToString(), "WaveClientRpc");
		// The owner already triggered the wave locally before calling the server, so it is skipped
		// here.
		if (!IsOwner && ownerClientId == OwnerClientId) {
			animator.SetTrigger(animatorParamWave);
		}
	}

	[ServerRpc]
	protected void WaveServerRpc(ulong ownerClientId)
	{
		Log.Message(GetType().ToString(), "WaveServerRpc");
		animator.SetTrigger(animatorParamWave);
		WaveClientRpc(ownerClientId);
	}

	public void Update()
	{
		if(IsOwner) {
			//make the camera appear above the player
			Camera.main.transform.parent = transform;
			Camera.main.transform.localPosition = new Vector3(0f, 3f, -3f);
			Camera.main.transform.localEulerAngles = new Vector3(20f, 0f, 0f);
			Camera.main.transform.localScale = Vector3.one;

			// Movement and the wave key are ignored while a UI element has focus.
			if (EventSystem.current.currentSelectedGameObject == null) {
				rot.y = Input.GetAxis("Horizontal") * 180.0f * Time.deltaTime;
				transform.Rotate(rot, Space.Self);

				dir.z = Input.GetAxis("Vertical") * 2.0f * Time.deltaTime;
				transform.position += transform.TransformDirection(dir);

				if (Input.GetKeyDown(KeyCode.G)) {
					animator.SetTrigger(animatorParamWave);
					WaveServerRpc(OwnerClientId);
				}
			}
		}
		
		// This is last frame's position in the current local frame. Dividing by half of deltaTime
		// doubles the speed, so moving 0.02 forward in 0.01 s gives vy 4.
		Vector3 localPos = transform.InverseTransformPoint(lastPos);
		localPos /= Time.deltaTime / 2;

		animator.SetFloat(animatorParamVY, -localPos.z);

		lastPos = transform.position;
	}
}
