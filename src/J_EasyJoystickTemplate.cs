/*
 * Empty MonoBehaviour with a constructor and a virtual Main that do nothing; a subclass can
 * override Main.
 */
using System;
using UnityEngine;

[Serializable]
public class J_EasyJoystickTemplate : MonoBehaviour
{
    public J_EasyJoystickTemplate()
    {
    }

    public virtual void Main()
    {
    }

}
