using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Both callbacks are empty, so this component changes nothing at runtime.
/// </summary>
public class ValidationNote : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
