using UnityEngine;

/// <summary>
/// Base of scene scripts: raises the start event for its own scene or another one, and updates while
/// its own scene is active.
/// </summary>
public abstract class SuperScene : MonoBehaviour {

	public event Callback OnStartCurrentLevel;
	public event Callback OnStartOtherLevel;
	public event Callback OnUpdateCurrentLevel;

	private int level;

	protected abstract void Init ();

	void Awake () {
		level = _Scene.GetActiveScene ().buildIndex;
		Init ();
	}

	void Start () {
		if (_Scene.GetActiveScene ().buildIndex == level) {
			OnStartCurrentLevel?.Invoke ();
		} else {
			OnStartOtherLevel?.Invoke ();
		}
	}

	void Update () {
		if (_Scene.GetActiveScene ().buildIndex == level) {
			OnUpdateCurrentLevel?.Invoke ();
		}
	}
}
