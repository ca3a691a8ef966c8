/*
 * Fades a full-screen black texture to clear, waits duration seconds, fades it back to black, then
 * loads MainScene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Splash screen
/// </summary>
public class SplashScreen : MonoBehaviour {
	private bool fadeOut = false;
	private bool fadeIn = true;
	public float fadeSpeed = 1.5f;
	public float duration = 3.0f;
	
	void Start() {
		guiTexture.pixelInset = new Rect(0, 0, Screen.width , Screen.height);
		guiTexture.color = Color.black;
	}
	
	void Update() {
		if (fadeOut) {
			guiTexture.color = Color.Lerp(guiTexture.color, Color.black, fadeSpeed * Time.deltaTime);
			// Lerp only nears black, so a threshold ends the fade; the load coroutine is started
			// on every frame while this holds.
			if (guiTexture.color.a >= 0.975f) {
				StartCoroutine(LoadMainScene());
			}
		}
		if (fadeIn) {
			guiTexture.color = Color.Lerp(guiTexture.color, Color.clear, fadeSpeed * Time.deltaTime);
			if (guiTexture.color.a < 0.025f) {
				StartCoroutine(PauseScene()); // This will lead to fadeOut = true
				// Clearing fadeIn makes sure the pause coroutine starts only once.
				fadeIn = false;
			}
		}
	}
	
	IEnumerator PauseScene() {
		yield return new WaitForSeconds(duration);
		fadeOut = true;
		yield return null;
	}
	
	IEnumerator LoadMainScene() {
		Application.LoadLevel("MainScene");
		yield return null;
	}
}
