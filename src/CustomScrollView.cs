/*
 * Drags a content object toward the pointer in world space. A press starts movement, holding
 * updates the target to the pointer's world position each frame, and MoveContent steps content
 * toward it at speed units per second. On release movement stops, and the sign of the horizontal
 * change since the press picks LeftDragged or RightDragged; no horizontal change calls neither.
 */
using UnityEngine;

public class CustomScrollView : MonoBehaviour
{
    Vector2 mousePos;
    public GameObject content;
    Vector2 targetPos;
    bool isMove;
    Vector2 delta;
    float speed = 20f;

    void Start()
    {
    }

    void Update()
    {
        // The target is refreshed before moving, so each frame steps toward the current pointer
        // position.
        CheckMouseDrag();
        MoveContent();
    }

    void MoveContent()
    {
        if (!isMove)
        {
            return;
        }
        float step = speed * Time.deltaTime;
        Vector2 des = Vector2.MoveTowards(content.transform.position, targetPos, step);
        content.transform.position = des;
    }

    void CheckMouseDrag()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            isMove = true;
        }
        if (Input.GetMouseButton(0))
        {
            Vector2 des = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            targetPos = des;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isMove = false;
            Vector2 des = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            targetPos = des;
            if (des.x < mousePos.x)
            {
                LeftDragged();
            }
            else if (des.x > mousePos.x)
            {
                RightDragged();
            }
        }
    }
    void LeftDragged()
    {
    }

    void RightDragged()
    {
    }

}
