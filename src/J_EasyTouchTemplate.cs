/*
 * Empty MonoBehaviour with a constructor and a virtual Main that do nothing; a subclass can
 * override Main.
 */
using System;
using UnityEngine;

[Serializable]
public class J_EasyTouchTemplate : MonoBehaviour
{
    public J_EasyTouchTemplate()
    {
    }

    public virtual void Main()
    {
    }

}
