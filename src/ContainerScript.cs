/*
 * Drop target on a viewer page that reacts to dragged elements. showContainer places and layers
 * the assigned prefab from the ElementContainer data, so Prefab, Container and Card must be set
 * before it runs. HandleTouch goes through the current page's draggables and acts on each selected
 * one. If the card makes draggables disappear, it enlarges this target while they overlap.
 * Otherwise it snaps the draggable onto this target, then frees it once the touch moves far enough
 * away.
 */
using System;
using UnityEngine;

public class ContainerScript : MonoBehaviour
{
    public tk2dSprite sprImage;
    public tk2dSprite sprSusticionImage;

    private GameObject prefab;
    private ElementContainer container;
    private Card card;
    private ViewerController viewerController;
    private GameObject mainController;
    

    // Use this for initialization
    void Start ()
	{
	    // The controller is found by its scene object name. When that object is missing,
	    // viewerController stays null and Update returns at its first check every frame.
	    GameObject auxiliar = GameObject.Find ("SeleccionArrastreController");
		if (auxiliar == null)
		{
			return;
		}
		viewerController = auxiliar.GetComponent<ViewerController>();
	}

    public void showContainer()
    {
        tk2dSprite thisSprite = prefab.GetComponent<tk2dSprite>();
        // Nearer objects draw on top: a PosInitialZ of -3 gives sorting order 3, while a
        // PosInitialZ of 2 gives -2.
        thisSprite.SortingOrder = container.PosInitialZ * -1;
        thisSprite.scale = new Vector2(1f, 1f);
        prefab.transform.localPosition = new Vector3(container.PosInitialX, container.PosInitialY, container.PosInitialZ);

        if (card.Type.Equals("Puzzle") || card.Type.Equals("Count"))
        {
            gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }

    public void showSustitucionImage()
    {
        Debug.Log("showSustitucionImage: " + sprSusticionImage);
        // Without a substitution sprite, the original image stays visible. With one, the main
        // renderer is hidden and the substitute is shown in its place.
        if (sprSusticionImage == null)
        {
            return;
        }

        sprImage.GetComponent<Renderer>().enabled = false;
        sprSusticionImage.GetComponent<Renderer>().enabled = true;
    }

    public GameObject Prefab
    {
        get { return prefab; }
        set { prefab = value; }
    }

    public ElementContainer Container
    {
        get { return container; }
        set { container = value; }
    }

    public Card Card
    {
        get { return card; }
        set { card = value; }
    }

    public GameObject MainController
    {
        get { return mainController; }
        set { mainController = value; }
    }

    // Update is called once per frame
    void Update () {
        
        if (viewerController == null)
        {
            return;
        }

        if (viewerController.currentPage.ListDraggablesPrefabs.Count < 1)
        {
            return;
        }
    }

    void HandleTouch(int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase)
    {
		// The touch point is pinned to depth -1, so every 3D Bounds.Contains test compares it at
		// that fixed z.
		Vector3 touchPosition1 = new  Vector3(touchPosition.x, touchPosition.y, -1); ;
        switch (touchPhase)
        {
            case TouchPhase.Began:
                break;
            case TouchPhase.Moved:

                // isInside is declared outside the loop and is not cleared inside it, so once it
                // is set it stays true for the later draggables in the same pass.
                bool isInside = false;
                foreach (GameObject draggableObject in viewerController.currentPage.ListDraggablesPrefabs)
                {

                    // Only draggables flagged as selected are processed; every other draggable has
                    // its drag item re-enabled in the else branch.
                    if (draggableObject.GetComponent<DraggableScript>().selected)
                    {
                        if (viewerController.Card.DisapearDraggableElement)
                        {
                            // Overlap counts when the touch point or any of the draggable's four
                            // collider corners lies inside this target. For example, position
                            // (100, 50) with local size 40x20 gives corners at x 80 or 120 and y
                            // 40 or 60.
                            if (gameObject.GetComponent<BoxCollider>().bounds.Contains(touchPosition1) ||
                                gameObject.GetComponent<BoxCollider>().bounds.Contains(new Vector3(draggableObject.transform.position.x - draggableObject.GetComponent<BoxCollider>().size.x / 2, draggableObject.transform.position.y + draggableObject.GetComponent<BoxCollider>().size.y / 2, touchPosition1.z)) ||
                                gameObject.GetComponent<BoxCollider>().bounds.Contains(new Vector3(draggableObject.transform.position.x + draggableObject.GetComponent<BoxCollider>().size.x / 2, draggableObject.transform.position.y + draggableObject.GetComponent<BoxCollider>().size.y / 2, touchPosition1.z)) ||
                                gameObject.GetComponent<BoxCollider>().bounds.Contains(new Vector3(draggableObject.transform.position.x - draggableObject.GetComponent<BoxCollider>().size.x / 2, draggableObject.transform.position.y - draggableObject.GetComponent<BoxCollider>().size.y / 2, touchPosition1.z)) ||
                                gameObject.GetComponent<BoxCollider>().bounds.Contains(new Vector3(draggableObject.transform.position.x + draggableObject.GetComponent<BoxCollider>().size.x / 2, draggableObject.transform.position.y - draggableObject.GetComponent<BoxCollider>().size.y / 2, touchPosition1.z)))
                            {
                                isInside = true;
                            }
                            if (isInside)
                            {
                                // Grows this target to 1.2 over 0.2 s while something overlaps;
                                // the else branch eases it back to 1.
                                iTween.ScaleTo(gameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.2f));
                            }
                            else
                            {
                                iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f));
                            }
                        }
                        else
                        {
                            if (gameObject.GetComponent<BoxCollider>().bounds.Contains(touchPosition1) ||
                                gameObject.GetComponent<BoxCollider>().bounds.Contains(new Vector3(draggableObject.transform.position.x, draggableObject.transform.position.y, touchPosition1.z)))
                            {
                                // The stiked flag keeps the snap from repeating on each Moved
                                // event while the draggable stays inside.
                                if (!draggableObject.GetComponent<DraggableScript>().stiked)
                                {
                                    // Disabling the drag item stops the draggable from following
                                    // the finger. The touch point becomes the reference for the
                                    // release distance, and the draggable tweens to this target's
                                    // x and y while keeping its own z.
                                    draggableObject.GetComponent<tk2dUIDragItem>().enabled = false;
                                    draggableObject.GetComponent<DraggableScript>().stiked = true;
                                    draggableObject.GetComponent<DraggableScript>().stikedPosition = new Vector2(touchPosition1.x, touchPosition1.y);
                                    iTween.MoveTo(draggableObject, iTween.Hash("x", gameObject.transform.position.x, "y", gameObject.transform.position.y, "z", draggableObject.transform.position.z, "time", 0.15f));
                                }
                            }

                            Vector3 touchPositionAux1 = new Vector3(touchPosition.x, touchPosition.y, draggableObject.transform.position.z);

                            // Release is considered only once the touch has left both this target
                            // and the stuck draggable.
                            if (!gameObject.GetComponent<BoxCollider>().bounds.Contains(touchPosition1) &&
                                !draggableObject.GetComponent<BoxCollider>().bounds.Contains(touchPositionAux1) &&
                                draggableObject.GetComponent<DraggableScript>().stiked)
                            {
                                float biggerSize;
                                if (gameObject.GetComponent<BoxCollider>().size.x > gameObject.GetComponent<BoxCollider>().size.y)
                                {
                                    biggerSize = gameObject.GetComponent<BoxCollider>().size.x;
                                }
                                else
                                {
                                    biggerSize = gameObject.GetComponent<BoxCollider>().size.y;
                                }
                                // Releases when the touch is farther from stikedPosition than half
                                // the larger side of this target's local collider. For example, a
                                // 100x60 collider frees the draggable beyond 50 units.
                                if (Mathf.Sqrt(Mathf.Pow(draggableObject.GetComponent<DraggableScript>().stikedPosition.x - touchPosition1.x, 2) + Mathf.Pow(draggableObject.GetComponent<DraggableScript>().stikedPosition.y - touchPosition1.y, 2)) > biggerSize / 2)
                                {
                                    // ButtonDown resumes dragging from the touch point, and
                                    // clearing stiked lets the draggable snap again later.
                                    draggableObject.transform.position = touchPosition1;
                                    draggableObject.GetComponent<tk2dUIDragItem>().enabled = true;
                                    draggableObject.GetComponent<tk2dUIDragItem>().ButtonDown();
                                    draggableObject.GetComponent<DraggableScript>().stiked = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        draggableObject.GetComponent<tk2dUIDragItem>().enabled = true;
                    }
                }
                break;

            case TouchPhase.Ended:
                // When the touch ends, this target eases back to scale 1.
                iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f));
                break;
        }
    }
}
