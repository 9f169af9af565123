using UnityEngine;

/// <summary>
/// Init class.
/// </summary>

public class Init : MonoBehaviour {

	public GameObject[] prefs;

	private void Awake() {

		// instantiate prefabs
		foreach (GameObject prefab in this.prefs) {
			
			// Unity appends "(Clone)" to copies, so the name is reset below.
			GameObject pref = Instantiate(prefab);
			
			// fix name
			pref.name = prefab.name;
		}
	} // awake close
	
	private void Update() {

	} // update close

} // class close
