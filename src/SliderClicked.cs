/*
 * Makes a click on a slider move its handle to the click point, then has ARModelPanel seek the
 * animation to the new value. The drag callbacks only log.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class SliderClicked : MonoBehaviour, IPointerClickHandler, IDragHandler
{
    public Slider slider;


    public void OnDrag(PointerEventData eventData)
    {
        Debug.Log("OnDrag " + gameObject.name);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("OnBeginDrag " + gameObject.name);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("OnEndDrag " + gameObject.name);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Passing the click to the slider's drag handling sets its value from the pointer position
        // before the panel reads slider.value.
        slider.OnDrag(eventData);
        UIManager.instance.GetPanelScript<ARModelPanel>(UIPanelType.ARModelPanel).OnVideoSliderPointClick(this.slider);
    }

}
