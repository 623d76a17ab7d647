/*
 * Animates a fire sprite. From Start it cycles frames 0 to 2 every burnDelay seconds; once
 * FireShutdown is called it plays frames 3 to 5 every shutdownDelay seconds and ends in the Down
 * state. Each coroutine runs only while firestate matches its phase, so changing the state ends
 * the earlier loop at its next check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireAnimator : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    public List<Sprite> spritesAnimationRun = new List<Sprite>();
    public int sprite;
    public float burnDelay=0.25f, shutdownDelay = 0.5f;

    public FireState firestate;

    public enum FireState
    {
        Burning,
        ShuttingDown,
        Down
    }
    
    // Use this for initialization
    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        FireBurn();
    }

    void FireBurn()
    {
        firestate = FireState.Burning;
        StartCoroutine(FireBurning());
    }

    public void FireShutdown()
    {
        firestate = FireState.ShuttingDown;
        StartCoroutine(FireShuttingDown());
    }

    IEnumerator FireBurning()
    {
        while (firestate == FireState.Burning)
        {
            sprite++;
            // Wraps after frame 2, and shutdown reads up to index 5, so the list needs at least
            // six sprites; with sprite left at 0, the first frame shown is 1.
            if (sprite > 2) sprite = 0;
            spriteRenderer.sprite = spritesAnimationRun[sprite];
            yield return new WaitForSeconds(burnDelay);
        }
    }

    IEnumerator FireShuttingDown()
    {
        sprite = 2;
        while (firestate == FireState.ShuttingDown)
        {
            sprite++;
            // Index 6 is never drawn: the state flips to Down, frame 5 stays on screen, and the
            // loop exits after one more wait.
            if (sprite > 5)
            {
                firestate = FireState.Down;
            }
            else
            {
                spriteRenderer.sprite = spritesAnimationRun[sprite];
            }
            yield return new WaitForSeconds(shutdownDelay);
        }
    }

}
