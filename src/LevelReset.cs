using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelReset : MonoBehaviour, IPointerClickHandler {
	public void OnPointerClick(PointerEventData data){
		// Reloads the first loaded scene, which is not always the one holding this object. Clicks
		// need an EventSystem and a raycaster to reach it.
		SceneManager.LoadScene (SceneManager.GetSceneAt (0).name);
	}
	// Update is called once per frame
	void Update () {
		
	}
}
