/*
 * Shows the child object named "Explanation" while the pointer is over this object and hides it
 * when the pointer leaves; releasing the pointer does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnPointer : MonoBehaviour, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    GameObject Explanation;
    private void Awake()
    {
        // The child is looked up once here, and enter and exit only switch it on or off.
        Explanation = transform.FindChild("Explanation").gameObject;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Explanation.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Explanation.SetActive(false);
    }
}
