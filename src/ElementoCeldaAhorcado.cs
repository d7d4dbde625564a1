using UnityEngine;

/// <summary>
/// Specializes ElementCelda for this game and adds no behaviour of its own.
/// </summary>
public class ElementoCeldaAhorcado : ElementCelda
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
