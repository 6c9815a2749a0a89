/*
 * Changes this digit through ClickToChangeNum on each click, then has BridgeOpen recheck the
 * combination.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class BridgeT : MonoBehaviour, IPointerClickHandler {

    public BridgeOpen b;



    public void OnPointerClick(PointerEventData eventData)
    {
        ClickToChangeNum.ChangText(transform);
       
        b.CheckKeyCorrect();
    }
}
