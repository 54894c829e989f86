using UnityEngine;
using ControlFreak2;

/// <summary>
/// Has no behaviour. Its empty Start and Update are still called while the component is enabled.
/// </summary>
public class TestController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
