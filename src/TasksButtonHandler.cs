/*
 * Passes clicks to TasksScript.handlerTasksMenu with the clicked collider and this menu type,
 * ignoring buttons whose type is Home.
 */
using UnityEngine;

public class TasksButtonHandler : MonoBehaviour {

	public TasksMenus menuType;

	private TasksScript hTasksScript;

	// Use this for initialization
	void Start() {

		hTasksScript = GameObject.Find("GUIGroup/MenuGroup/Tasks").GetComponent<TasksScript>();
	}

	void OnClick() {
		if (menuType != TasksMenus.Home) {
			hTasksScript.handlerTasksMenu(UICamera.lastHit.collider.transform, menuType);
		}
	}
}
