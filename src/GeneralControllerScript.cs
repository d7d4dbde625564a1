using System.Collections.Generic;
using UnityEngine;

/*
 * 
 * para manejar uno o mas niveles
 * se tiene una lista de niveles donde cada nivel es un page
 * */
public class GeneralControllerScript : ViewerController
{
	//--------------------------------------
	// PRIVATE MEMBERS
	//--------------------------------------
	
	/// <summary>
	/// The list containers available for fichas.
	/// </summary>
	protected List<Vector3> listAvailablePositions = new List<Vector3>();
	
	/// <summary>
	/// Returned by reference, so callers that change the list change the controller's own copy.
	/// </summary>
	private List<GameObject> listContainersUsed = new List<GameObject>();
	
	/// <summary>
	/// prefabs de los container 2d que ya fueron usados, para que despues de terminado el game
	/// los tenga que destruir
	/// </summary>
	private List<GameObject> listPlaceHoldersSprites = new List<GameObject>();
	
	/// <summary>
	/// The z order.
	/// </summary>
	protected int zOrder;

	/// <summary>
	/// The sr background.
	/// </summary>
	public tk2dSprite sprBackground;
	
	int fails;
	int maxFailsFor3Stars;
	//--------------------------------------
	// INITIALIZE
	//--------------------------------------
	
	void calculateMaxFails()
	{
		int numFails = 0;
		foreach (Page page in listPages)
		{
			numFails = (int)(page.SuccessGoals*0.2f);
			if(numFails == 0 && page.ListDraggablesPrefabs.Count > 3)
			{
				numFails=1;
			}
			// Adds on top of the current value and never resets it, so calling this twice doubles
			// the allowance.
			maxFailsFor3Stars +=numFails;
		}
		
	}
	
	public List<GameObject> getListContainersUsed()
	{
		return listContainersUsed;
	}

	/// <summary>
	/// Left empty so the base class shows no success splash of its own.
	/// </summary>
	protected override void showExitoSplash()
	{
	}
	
	public void clickInfoBox(tk2dUIItem item)
	{
		hideInfoBox();
	}
	
	/// <summary>
	/// Sonar audio de éxito globalmente, porque puede ser llamado 
	/// desde los diferentes controladores hijos y por lo menos en 
	/// algún proceso se requería llamarlo desde el nivel padre.
	/// </summary>
	public void playAudioSuccess()
	{
		audioSourceSuccess.Play();
	}
	
	/// <summary>
	/// The play audio fail.
	/// </summary>
	public void playAudioFail()
	{
		audioSourceFail.Play();
	}
	
	/// <summary>
	/// Plays the audio bounce.
	/// </summary>
	public void playAudioBounce()
	{
		audioSourceBounce.Play();
	}
	
	public int Fails {
		get {
			return fails;
		}
		set {
			fails = value;
		}
	}
}
