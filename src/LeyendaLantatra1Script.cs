using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no fields and Start and Update do nothing, so attaching it adds no behaviour.
/// </summary>
public class LeyendaLantatra1Script : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
