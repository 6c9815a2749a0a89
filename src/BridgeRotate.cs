/*
 * Turns the bridge part by -45 degrees per click over 0.2 seconds, ignoring clicks mid-turn, then
 * asks BridgeOpen to check the combination.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class BridgeRotate : MonoBehaviour, IPointerClickHandler
{
    public BridgeOpen b;
    bool rotating;
    public void OnPointerClick(PointerEventData eventData)
    {
        if(rotating)
            return;
        rotating = true;
        transform.DORotate(new Vector3(0, 0, transform.eulerAngles.z - 45), 0.2f).OnKill(() => 
            {
                b.CheckKeyCorrect();
                rotating = false;
            });
    }
}
