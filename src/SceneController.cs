/*
 * Switches which scene object is active by deactivating all of them and activating the chosen one.
 * It persists each scene's enabled flag and the selected index through PlayerPrefs. Awake
 * registers the single instance and loads the saved state, and each successful selection writes
 * all of it back.
 */
using UnityEngine;

using System;

[Serializable]
public class SceneItem{
	public string		label;
	public string 		description;
	public GameObject 	scene;
	public int			level;
	public bool			isSelected;
	public bool 		isEnable;
}

public class SceneController : MonoBehaviour {
	private static SceneController instantiate;

	public	SceneItem[]	scenes;
	private	int		selectIndex;

	public static SceneItem SelectScene(int index){
		if (instantiate == null) return null;
		if (instantiate.scenes == null || instantiate.scenes.Length == 0) return null;
		if (index < 0 || index >= instantiate.scenes.Length) return null;

		foreach (SceneItem s in instantiate.scenes) {
			s.isSelected = false;
			s.scene.SetActive(false);
		}
		instantiate.scenes [index].isSelected = true;
		instantiate.scenes [index].scene.SetActive(true);
		instantiate.selectIndex = index;
		instantiate.saveData ();
		return instantiate.scenes [index];
	}
	public static SceneItem SelectScene(string name){
		if (instantiate == null) return null;
		if (instantiate.scenes == null || instantiate.scenes.Length == 0) return null;

		foreach (SceneItem s in instantiate.scenes) {
			s.isSelected = false;
			s.scene.SetActive(false);
		}
		for(int i=0; i < instantiate.scenes.Length; i++){
			if(instantiate.scenes[i].label == name){
				instantiate.scenes [i].isSelected = true;
				instantiate.scenes [i].scene.SetActive(true);
				instantiate.selectIndex = i;
				instantiate.saveData ();
				return instantiate.scenes [i];
			}
		}
		// After an unknown label every scene has been deactivated, so the previous index is
		// selected again before the error is logged and null returned.
		SelectScene(instantiate.selectIndex);
		Debug.LogErrorFormat("ERROR: Can't find {0} scene.", name);
		return null;
	}

	public static SceneItem GetSelectedScene(){
		if (instantiate == null) return null;
		foreach (SceneItem s in instantiate.scenes) {
			if(s.isSelected == true) return s;
		}
		// With no scene flagged, scene 0 is marked selected and returned; its object is not
		// activated here.
		instantiate.scenes [0].isSelected = true;
		return instantiate.scenes [0];
	}
	public static SceneItem GetScene(int index){
		if (instantiate == null) return null;
		if (instantiate.scenes == null || instantiate.scenes.Length == 0) return null;
		if (index < 0 || index >= instantiate.scenes.Length) return null;
		return instantiate.scenes[index];
	}

	/*
	 * Private Methods
	 */
	private void loadData(){
		foreach (SceneItem s in scenes) {
			// Each scene's enabled flag is stored as 0 or 1, using its label as the key.
			s.isEnable		= Convert.ToBoolean(PlayerPrefs.GetInt(s.label, 0));
		}
		int i 				= PlayerPrefs.GetInt ("sceneSelect", 0);
		// Scene 0 is always enabled; if the stored index is out of range, SelectScene returns
		// before touching any flags, leaving scene 0 marked selected.
		scenes [0].isSelected = true;
		scenes [0].isEnable = true;
		SelectScene (i);
	}
	private void saveData(){
		foreach (SceneItem s in scenes) {
			PlayerPrefs.SetInt (s.label, Convert.ToInt32(s.isEnable));
		}
		PlayerPrefs.SetInt ("sceneSelect", selectIndex);
	}

	void Awake () {
		if (instantiate != null) {
			Debug.Log("ERROR: Scene controller already attached.");
			return;
		}
		instantiate = this;
		loadData ();
	}
}
