/*
 * Each frame, shows the main camera position, converted by Config.Restore, in kiloparsecs on the
 * attached GUIText.
 */
using UnityEngine;

public class PositionUI : MonoBehaviour
{

	// Update is called once per frame
	void Update () {
		var mainCamera = GameObject.Find("Main Camera").camera;
		var position = Config.Restore(mainCamera.transform.position);

		guiText.text = string.Format("(X, Y, Z) = ({0:0.##} kpc, {1:0.##} kpc, {2:0.##} kpc)", position.x, position.y, position.z);
	}
}
