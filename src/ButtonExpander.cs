/*
 * Expand scales a UI element up by 0.3 on every axis, and Shrink returns it to the scale recorded
 * at Start; both do nothing until Start has stored the RectTransform.
 */
using UnityEngine;

public class ButtonExpander : MonoBehaviour
{
    public void Expand()
    {
        if (rt)
        {
            this.rt.localScale = addSize + oriSize;
        }
    }

    public void Shrink()
    {
        if (rt)
        {
            rt.localScale = oriSize;
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        rt = this.GetComponent<RectTransform>();
        oriSize = rt.localScale;
    }


    Vector3 oriSize;
    RectTransform rt;
    Vector3 addSize = new Vector3(0.3f, 0.3f, 0.3f);
}
