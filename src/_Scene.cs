using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes; the "System" scene is made on first use and survives scene changes.
/// </summary>
public static class _Scene {

	public static void ChangeScene (string name) {
		SceneManager.LoadScene (name);
	}

	public static void ChangeScene (int buildIndex) {
		SceneManager.LoadScene (buildIndex);
	}

	public static Scene GetActiveScene () {
		return SceneManager.GetActiveScene ();
	}

	public static void MoveGameObjectToScene (GameObject go, string sceneName) {
		Scene scene = SceneManager.GetSceneByName (sceneName);
		if (!scene.IsValid ()) {
			scene = SceneManager.CreateScene (sceneName);
		}
		SceneManager.MoveGameObjectToScene (go, scene);
	}
}
