using UnityEngine;

public class PositionUI : MonoBehaviour
{

	// Update is called once per frame
	void Update () {
		var mainCamera = GameObject.Find("Main Camera").camera;
		var t = Config.Restore(mainCamera.transform.position);

		var x = t.x;
		var y = t.y;
		var z = t.z;

		guiText.text = string.Format("(X, Y, Z) = ({0:0.##} kpc, {1:0.##} kpc, {2:0.##} kpc)", x, y, z);
	}
}
