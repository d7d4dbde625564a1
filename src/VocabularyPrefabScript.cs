using UnityEngine;

/// <summary>
/// One vocabulary entry: its picture, phonetics and translation.
/// </summary>
public class VocabularyPrefabScript : MonoBehaviour {

	public tk2dSprite sprImagen;
	public tk2dTextMesh txtFonetica;
	public tk2dTextMesh txtTraduccion;

	public GameObject Prefab { get; set; }

	public ElementStatic Static { get; set; }

	public Card Card { get; set; }
}
