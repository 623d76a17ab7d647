/*
 * Once at Start, moves its object to a bottom screen corner, converted to world space through the
 * main camera.
 */
using System;
using UnityEngine;

[Serializable]
public partial class bord : MonoBehaviour
{
    // 1 bottom-left, 2 bottom-right, set in the inspector.
    public int type;
    public Camera cam;

    public bord()
    {
    }

    public virtual void Start()
    {
        // The camera is found by its tag here, so any camera set in the inspector is replaced.
        this.cam = GameObject.FindGameObjectWithTag("MainCamera").camera;
        // Any other type leaves the position unchanged; z of 8 places the point 8 units from the
        // camera.
        if (this.type == 1)
            this.transform.position = this.cam.ScreenToWorldPoint(new Vector3(0f, 0f, 8f));
        else if (this.type == 2)
            this.transform.position = this.cam.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 8f));
    }

    public virtual void Main()
    {
    }

}
