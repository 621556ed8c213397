/*
 * Turns mouse callbacks on this object's collider into inspector events. Press and Release fire on
 * each press and release, and Hold fires every frame the cursor is over the object while pressed.
 * Exit fires once if the cursor leaves while pressed. state_flg records the press, and Exit clears
 * it, so Hold does not resume when the cursor comes back before release.
 */
using UnityEngine;
using UnityEngine.Events;

public class UnityEventTrigger : MonoBehaviour {
    //ボタンのトリガ処理を単純化

    [SerializeField] private UnityEvent On_Press;
    [SerializeField] private UnityEvent On_Release;
    [SerializeField] private UnityEvent On_Hold;
    [SerializeField] private UnityEvent On_Exit;
    private bool state_flg;

    private void OnMouseDown()
    {
        if(!state_flg)
        {
            state_flg = true;
        }
        On_Press.Invoke();
    }
    private void OnMouseUp()
    {
        if (state_flg)
        {
            state_flg = false;
        }
        On_Release.Invoke();
    }
    private void OnMouseOver()
    {
        if(state_flg) On_Hold.Invoke();
    }
    private void OnMouseExit()
    {
        if(state_flg)
        {
            state_flg = false;
            On_Exit.Invoke();
        }
    }
}
