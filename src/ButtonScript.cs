/*
 * Plays press feedback on a UI button, either a DOTween scale bounce or a named Animator state.
 * Start wires Effect either to a pointer-down EventTrigger entry, adding the EventTrigger
 * component if it is absent, or to the Button's onClick.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class ButtonScript : MonoBehaviour
{
     public bool isUseAnimationEffect = false;
    public string idAnimState;
    public bool isUseEventTrigger = true;
    private Button btn;
    private EventTrigger eventTrigger;
    private Animator animator;

    void Start()
    {
        if (isUseAnimationEffect)
        {
         animator= gameObject.GetComponent<Animator>();
        }
        btn = gameObject.GetComponent<Button>();
        // Pointer-down fires as soon as the press starts, while onClick fires only on release over
        // the button.
        if (isUseEventTrigger)
        {
            eventTrigger = gameObject.GetComponent<EventTrigger>();
            if (eventTrigger == null)
                eventTrigger = gameObject.AddComponent<EventTrigger>();

            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback.AddListener((data) => { OnPointerDownDelegate((PointerEventData)data); });
            eventTrigger.triggers.Add(entry);
        }
        else {
            btn.onClick.AddListener(OnClick);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnClick() {
        Effect();
    }
    public void OnPointerDownDelegate(PointerEventData data)
    {
        Effect();
    }
    public void Effect()
    {
        if (!isUseAnimationEffect)
        {
            // The bounce uses unit scale, not the current scale, so the button always ends at
            // scale 1: it goes to 1.2, back to 1, to 1.05, then to 1, each step 0.08 s and 0.32 s
            // in all.
            Vector3 oldScale = Vector3.one;
            btn.transform.DOScale(oldScale * 1.2f, 0.08f).OnComplete(() =>
            {
                btn.transform.DOScale(oldScale, 0.08f).OnComplete(() =>
                {
                    btn.transform.DOScale(oldScale * 1.05f, 0.08f).OnComplete(() =>
                    {
                        btn.transform.DOScale(oldScale, 0.08f);
                    });
                });
            });
        }
        else
        {
            // Requires an Animator on the same object, which Start looks up only when
            // isUseAnimationEffect is set.
            animator.Play(idAnimState);
        }

    }
}
