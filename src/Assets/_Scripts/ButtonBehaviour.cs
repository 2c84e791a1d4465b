/*
 * Links mouse hover with keyboard or gamepad selection for UI buttons and plays the "On Select"
 * and "On Deselect" Animator triggers. Hovering selects the button through the current
 * EventSystem. OnSelect and OnDeselect then pass pointer enter and exit to the Selectable, so its
 * highlight follows the selection. Each frame, Update restores the last ButtonBehaviour selection
 * when selection is lost or moves elsewhere, and it reselects the hovered button once the mouse
 * moves. It also enables buttons tagged "button_Pause" only while Time.timeScale is not zero.
 * Start expects a Button on the same object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class ButtonBehaviour : MonoBehaviour, IPointerEnterHandler, IDeselectHandler, IPointerExitHandler, ISelectHandler
{
    GameObject lastselect;
    Vector3 lastMousePos;
    GameObject lastMouseSelect;
    GameObject pause;

    public RuntimeAnimatorController controller;
    [HideInInspector]
    public Button btn;

    private void Awake()
    {
        // The public controller field is replaced on every Awake. An Animator that is already
        // present keeps its own controller; only an Animator added here gets the "Button"
        // controller from Resources.
        controller = (RuntimeAnimatorController)Resources.Load("Button");
        if (!GetComponent<Animator>())
        {
            gameObject.AddComponent<Animator>();
            GetComponent<Animator>().runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Button");
        }
    }
    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // While the EventSystem is already in the middle of a selection change, a nested
        // SetSelectedGameObject is not allowed, so the hover then changes nothing.
        if (!EventSystem.current.alreadySelecting)
        {
            EventSystem.current.SetSelectedGameObject(gameObject); // select the UI prefer when mouse hover
            lastMouseSelect = gameObject;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        lastMouseSelect = null;
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void OnSelect(BaseEventData eventData)
    {
        GetComponent<Animator>().SetTrigger("On Select");
        // Mouse Enter 
        PointerEventData pointer = eventData as PointerEventData;
        GetComponent<Selectable>().OnPointerEnter(pointer);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        GetComponent<Animator>().SetTrigger("On Deselect");
        // Mouse Exit
        GetComponent<Selectable>().OnPointerExit(null);
    }


    private void Update()
    {
        // Any ButtonBehaviour that is not the pause button writes lastselect back here, so a
        // deselect caused by mouse exit is undone on the next frame. lastselect only ever holds
        // objects that carry ButtonBehaviour.
        if (EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.GetComponent<ButtonBehaviour>())
        {
            if (this.tag != "button_Pause")
                EventSystem.current.SetSelectedGameObject(lastselect);
        }
        else
        {
            lastselect = EventSystem.current.currentSelectedGameObject;
        }


        // Comparing with last frame's mouse position lets hover take over again only after the
        // mouse really moves, so keyboard navigation is not overridden while the mouse rests on a
        // button.
        if (Input.mousePosition != lastMousePos && lastMouseSelect != null && this.tag != "button_Pause" && lastMouseSelect.GetComponent<ButtonBehaviour>())
        {
            EventSystem.current.SetSelectedGameObject(lastMouseSelect); // select last select prefer after mouse move
        }

        if (Time.timeScale == 0f)
        {
            if (this.tag == "button_Pause")
            {
                GetComponent<Button>().interactable = false;
            }                
        }
        else
        {
            if (this.tag == "button_Pause")
            {
                GetComponent<Button>().interactable = true;
            }
        }

        lastMousePos = Input.mousePosition;
        
    }

    public void TaskOnClick()
    {
        // A click leaves the Selectable in its hovered state; this clears that visual state
        // without changing the EventSystem selection.
        GetComponent<Selectable>().OnPointerExit(null);
    }
}
