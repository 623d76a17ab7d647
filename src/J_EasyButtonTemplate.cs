/*
 * Empty MonoBehaviour with a constructor and a virtual Main that do nothing; a subclass can
 * override Main.
 */
using System;
using UnityEngine;

[Serializable]
public class J_EasyButtonTemplate : MonoBehaviour
{
    public J_EasyButtonTemplate()
    {
    }

    public virtual void Main()
    {
    }

}
