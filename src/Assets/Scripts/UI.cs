/*
 * Shows pushed messages, newest first, in one shared alert window, and maps keys to simulation and
 * settings toggles. Callers push text getters onto a static stack. Each OnGUI pass peeks at the
 * top getter, creates the window once, and keeps it visible until OK has popped every message.
 * Update toggles components with number keys and handles the credits and window shortcuts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class UIMessages {
	public delegate string MessageTextGetter();
	
	/// <summary>
	/// Getters run at draw time, so a message's text can change while it is shown.
	/// </summary>
	private static System.Collections.Generic.Stack<MessageTextGetter> messages = new System.Collections.Generic.Stack<MessageTextGetter>();

	public static void pushMessage(MessageTextGetter m) {
		messages.Push(m);
	}

	/// <summary>
	/// Stack.Pop throws InvalidOperationException when the stack is empty, whereas peekMessage
	/// returns null.
	/// </summary>
	public static MessageTextGetter popMessage() {
		return messages.Pop();
	}

	public static MessageTextGetter peekMessage() {
		if(messages.Count > 0) {
			return messages.Peek();
		}
		return null;
	}
}

public class UI : MonoBehaviour
{
		
	public string command = string.Empty;
	public static int fontSize = 14;
	public static int padding = 10;

	UIAlertWindow sharedAlertWindow;

	// Use this for initialization
	void Start ()
	{
		ConfigUI.Init ();
	}
	
	// Update is called once per frame
	void Update ()
	{

		//Turn on/off respective components on key presses
		KeyCode key = KeyCode.Alpha1;
		// Keys 1, 2, 3 and onward toggle components in the dictionary's enumeration order.
		foreach (KeyValuePair <string,SimulationCluster> component in MilkyWay.Instance.components)
		{
			if (Input.GetKeyDown (key))
			{
				component.Value.active = !component.Value.active;
			}
			key += 1;
		}

		if(GameObject.Find("Credits")) {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				GameObject.Destroy(GameObject.Find("CreditsCamera"));
				GameObject.Destroy(GameObject.Find("Credits"));
				ConfigUI.settingsWindow.visible = true;
			}
			// While the credits exist, the window shortcuts below are ignored.
			return;
		}

		if(Input.GetButtonDown("Close all the windows")) {
			ConfigUI.settingsWindow.visible = false;
			ConfigUI.fileWindow.visible = false;
			ConfigUI.colorPickerWindow.visible =false;
		}

		if(Input.GetButtonDown("Settings area")) {
			ConfigUI.settingsWindow.visible = !ConfigUI.settingsWindow.visible;
		}
	}

	void OnGUI()
	{
		GUI.backgroundColor = Color.black;
		
		ConfigUI.renderGUI();

		// Rendering happens before the check below, so a window created in this pass first draws
		// on the next pass.
		if(sharedAlertWindow != null) {
			sharedAlertWindow.render();
		}

		if(UIMessages.peekMessage() != null) {
			if(sharedAlertWindow == null) {
				GUI.WindowFunction alertWindowFunction = delegate(int id) {
					GUILayout.BeginVertical();

					GUILayout.Label(UIMessages.peekMessage()());

					if(GUILayout.Button("OK")) {
						UIMessages.popMessage();
						sharedAlertWindow.visible =false;
					}
					
					GUILayout.EndVertical();
				};
				sharedAlertWindow = new UIAlertWindow(new Rect(), alertWindowFunction);
			}
			sharedAlertWindow.visible = true;
		}
	}
}
