using UnityEngine;
using DG.Tweening;
/// <summary>
/// Start and Update are empty, so this component has no effect yet.
/// </summary>
public class UIAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
