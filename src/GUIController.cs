/*
 * Owns the menu panels and converts positions between the world camera and the UI camera through
 * shared viewport coordinates. One instance registers itself in Awake; the static helpers read it
 * and return null or Vector3.zero when none exists. The show buttons forward to
 * GameController.SwitchState, whose onSwitchState event comes back to onSwitchState here while the
 * object is enabled, so every panel change passes through that event.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {
	private static GUIController instantiate;

	public Camera worldCamera;
	public Camera uiCamera;

	public GameObject MainMenu;
	public GameObject SelectMenu;
	public GameObject ShopMenu;
	public GameObject GameMenu;
	public GameObject PauseMenu;
	public GameObject FinishMenu;

	public static GameObject UIHoveredObject() {
		if(instantiate == null) return null;
		
		Ray         ray = instantiate.uiCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Only colliders on layer 8 count as UI; 1 << 8 is the mask value 256.
		LayerMask mask = 1 << 8;
		
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
			return hit.transform.gameObject;
		}
		
		return null;
	}

	public static Vector3 FromUIToWorld(Vector3 position) {
		if(instantiate == null) return Vector3.zero;

		// The point is projected into one camera's viewport and unprojected at the same viewport
		// position by the other, carrying its distance from the camera over as z.
		var point = instantiate.uiCamera.WorldToViewportPoint(position);
		return instantiate.worldCamera.ViewportToWorldPoint(point);
	}

	public static Vector3 FromWorldToUI(Vector3 position) {
		if(instantiate == null) return Vector3.zero;

		var point = instantiate.worldCamera.WorldToViewportPoint(position);
		return instantiate.uiCamera.ViewportToWorldPoint(point);
	}
	
	public static Vector3 FromScreenToUI(Vector3 position) {
		if(instantiate == null) return Vector3.zero;

		// The screen position is read through the world camera's viewport before mapping into UI
		// space.
		var point = instantiate.worldCamera.ScreenToViewportPoint(position);
		return instantiate.uiCamera.ViewportToWorldPoint(point);
	}
	
	public static Vector3 FromScreenToWorld(Vector3 position) {
		if(instantiate == null) return Vector3.zero;
		
		return instantiate.worldCamera.ScreenToWorldPoint(position);
	}
	
	public static Vector3 FromUIToScreen(Vector3 position) {
		if(instantiate == null) return Vector3.zero;
		
		var point = instantiate.uiCamera.WorldToViewportPoint(position);
		return instantiate.worldCamera.ViewportToScreenPoint(point);
	}


	//////////////////////////////////////////
	public void showMainMenu() {
		GameController.SwitchState(GameState.Menu);
	}
	
	public void showSelectMenu() {
		GameController.SwitchState(GameState.Select);
	}
	
	public void showShopMenu() {
		GameController.SwitchState(GameState.Shop);
	}
	
	public void showGameMenu() {
		GameController.SwitchState(GameState.Game);
	}
	
	public void showPauseMenu() {
		GameController.SwitchState(GameState.Pause);
	}
	
	public void showFinishMenu() {
		GameController.SwitchState(GameState.Finish);
	}

	////////////////////////////////////////////
	private void onSwitchState(GameState _state) {
		// Every panel is hidden first so exactly one, or none for an unlisted state, ends up
		// visible.
		MainMenu.SetActive(false);
		SelectMenu.SetActive(false);
		ShopMenu.SetActive(false);
		GameMenu.SetActive(false);
		PauseMenu.SetActive(false);
		FinishMenu.SetActive(false);
		
		switch (_state) {
			case GameState.Menu:
				MainMenu.SetActive(true);
				break;
			case GameState.Select:
				SelectMenu.SetActive(true);
				break;
			case GameState.Shop:
				ShopMenu.SetActive(true);
				break;
			case GameState.Game:
				GameMenu.SetActive(true);
				break;
			case GameState.Pause:
				PauseMenu.SetActive(true);
				break;
			case GameState.Finish:
				FinishMenu.SetActive(true);
				break;
			default:
				break;
		}
	}
	
	
	////////////////////////////////////////////
	private void Awake() {
		// A second instance logs and returns but still subscribes in OnEnable; the static helpers
		// keep using the first.
		if (instantiate != null) {
			Debug.Log("ERROR: GUI Controller already exist.");
			return;
		}

		instantiate = this;
	}
	
	////////////////////////////////////////////
	void OnEnable() {
		// While disabled this object receives no state changes, so its panels keep whatever was
		// last shown.
		GameController.onSwitchState += onSwitchState;
	}

	////////////////////////////////////////////
	void OnDisable() {
		GameController.onSwitchState -= onSwitchState;
	}
}
