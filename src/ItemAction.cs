/*
 * Applies an item's effect on the player when Action is called, choosing the effect by the
 * GameObject's name. Each checked name carries the "(Clone)" suffix that Unity adds to
 * instantiated copies. Most branches change heat or speed, or pause the player, and then destroy
 * the item.
 */
using UnityEngine;

public class ItemAction : MonoBehaviour
{
    public void Action()
    {
        if (gameObject.name == "monton_nieve(Clone)") {
            PlayerAnimator.Instance.ChangeHeat(-10);
            PlayerAnimator.Instance.ChangeSpeed(-2);
            AudioManager.Instance.PlayGUISound(AudioManager.Instance.damage);
            Destroy(gameObject);
        }
        if (gameObject.name == "varios_troncos(Clone)") {
            PlayerAnimator.Instance.Pause();
            Destroy(gameObject);
        }
        if (gameObject.name == "geiser(Clone)") {
            PlayerAnimator.Instance.ChangeHeat(20);
            Destroy(gameObject);
        }
        if (gameObject.name == "termal(Clone)") {
            PlayerAnimator.Instance.ChangeSpeed(-1);
            PlayerAnimator.Instance.ChangeHeat(40);
            Destroy(gameObject);
        }
        if (gameObject.name == "lago(Clone)") {
            PlayerAnimator.Instance.ChangeSpeed(2);
            PlayerAnimator.Instance.ChangeHeat(-10);
            AudioManager.Instance.PlayGUISound(AudioManager.Instance.damage);
            Destroy(gameObject);
        }
        if (gameObject.name == "casa(Clone)") {
            // Unlike the other branches, this one does not destroy the object, so calling Action
            // again triggers Win again.
            PlayerAnimator.Instance.Win();
        }
      }
}
