/*
 * Lets a UI object play its sound and then pass itself to GameManager, which picks the action by
 * the object's name. The trigger field selects whether an OnClick or an OnPress message runs it.
 */
using System;
using UnityEngine;

public class ButtonAction : MonoBehaviour
{
    public ButtonTrigger trigger;
    public AudioClip soundToPlay;

    public enum ButtonTrigger
    {
        OnClick,
        OnPress
    }

    private void OnClick()
    {
        if(trigger == ButtonTrigger.OnClick)
        {
            Action();
        }        
    }

    private void OnPress()
    {

        if (trigger == ButtonTrigger.OnPress)
        {
            Action();
        }
    }

    private void RegisterEvent()
    {
        switch (trigger)
        {
            case ButtonTrigger.OnClick:
                Action();
                break;
            case ButtonTrigger.OnPress:
                Action();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void Action()
    {
        AudioManager.Instance.PlayGUISound(soundToPlay);
        // GameManager matches gameObject.name, so renaming the object changes which action runs or
        // makes none run.
        GameManager.Instance.ButtonAction(gameObject);
    }
}
