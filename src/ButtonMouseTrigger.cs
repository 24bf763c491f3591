using UnityEngine;

public class ButtonMouseTrigger : MonoBehaviour {

    public int IndexToSelect;
    private MenuControllerBase mainMenuController;
    // Use this for initialization
    void Start()
    {
        // This object must be a direct child of its menu controller's object.
        mainMenuController = transform.parent.GetComponent<MenuControllerBase>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnMouseEnter()
    {
        // Hovering over the button that is already selected does nothing.
        if (mainMenuController.SelectedButton != IndexToSelect)
            mainMenuController.SelectButton(IndexToSelect);     
    }
    /// <summary>
    /// OnMouseDown only fires if this object has a collider.
    /// </summary>
    void OnMouseDown()
    {
        mainMenuController.AcceptButton(IndexToSelect);
    }
}
