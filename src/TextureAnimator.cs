using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TextureAnimator : MonoBehaviour 
{
	public bool animating;
	SpriteRenderer spriteRenderer;
	public List<Sprite> spritesAnimationRun = new List<Sprite>();
	public int sprite;
	public float tileDelay = 0.25f;
	void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	// Use this for initialization
	void Start () 
	{
		animating = true;
		StartCoroutine(TextureAnimating());
	}
	IEnumerator TextureAnimating()
	{
		while(animating)
		{
			sprite++;
			// Cycles indices 0 to Count-1, so every sprite in the list is shown in turn.
			if(sprite > spritesAnimationRun.Count-1)
			{
				sprite = 0;
			}
			spriteRenderer.sprite = spritesAnimationRun[sprite];
			yield return new WaitForSeconds(tileDelay);
		}
	}
}
