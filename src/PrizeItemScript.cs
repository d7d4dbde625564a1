using UnityEngine;

/// <summary>
/// Holds scene references for a prize slot; it has no behaviour of its own.
/// </summary>
public class PrizeItemScript : MonoBehaviour {

	public GameObject goCandado;
	public GameObject goPrize;
	public AudioSource audioSourceShow;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
