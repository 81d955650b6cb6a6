using UnityEngine;

/// <summary>
/// One start flag per content, indexed by contentID - 1; the array size set in the inspector must
/// cover every contentID.
/// </summary>
public class CheckStartContent : MonoBehaviour {

	public bool[] bStart = new bool[0];

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
