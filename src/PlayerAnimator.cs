/*
 * Drives the runner character as a singleton: while Running, each frame it drains heat, derives
 * the sprite frame delay and sprite row from speed and heat, pushes the rigidbody forward at speed
 * and makes the camera follow on x. Touching layer 9 or 11 sets a ground state and restarts the
 * sprite coroutine, and leaving either sets Jumping. Speed changes, pauses and damage run as
 * coroutines whose flags keep a second copy from starting. WaitingToRun resets a run and StartRun
 * begins it, and heat reaching zero calls Dead, which shows the game-over window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PlayerAnimator : MonoBehaviour 
{
	public static PlayerAnimator Instance;
	public enum PlayerState
	{
		WaitingToRun,Running,Win,Dead
	}
	public enum PlayerRunningState
	{
		Ground0,Jumping,Ground1
	}
	public PlayerState playerState ;
	public PlayerRunningState playerRunningState;
	public Camera cameraGame;
	SpriteRenderer spriteRenderer;
	/// <summary>
	/// Read at spriteState * 6 + sprite, so the three heat rows of six frames need at least 18
	/// entries.
	/// </summary>
	public List<Sprite> spritesAnimationRun = new List<Sprite>();
	public float speedNominal =5;
	public float speed =2;
	public int spriteState;
	public float animationDelay = 0.25f;
	public int sprite;
	public bool animatingRunning;
	public float jumpForce=20;
	/// <summary>
	/// Kept between 0 and 100 by ChangeHeat, and shown on the slider as heat / 100.
	/// </summary>
	public float heat;
	public float losingHeatRate=10;
	public float losingSpeedHeatTreshold =10;
	public bool losingHeat;
	public bool frozing;
	public UISlider slider;
	public float startPlayTime;
	public float timeDelay=1 ;
	public bool camerafollower = true;
	public bool speedChanged;
	public float speedChangedDurationTime=4;
	public float speedChangedStartTime;
	public float damageEffectStartTime;
	public float damageEffecDurationTime=1;
	public bool damageEffect;
	void Awake()
	{
		Instance = this;
		spriteRenderer = GetComponent<SpriteRenderer>();

	}
	public void WaitingToRun()
	{
		sprite = 2;
		spriteRenderer.sprite = spritesAnimationRun[spriteState ];
		transform.position = new Vector3(11,1,0);
		speed = speedNominal;
		heat = 100;
		losingHeat = false;
		playerState = PlayerState.WaitingToRun;
	}
	public void StartRun()
	{
		Debug.Log("StarRun");
		playerState = PlayerState.Running;
		playerRunningState = PlayerRunningState.Ground0;
		// playerState must already be Running here, or the coroutine's loop ends at once.
		StartCoroutine(SpriteAnimator());
		// Jump compares against this, so jumps are blocked for timeDelay seconds after the start.
		startPlayTime = Time.time ;
		losingHeat = true;
		spriteState = 0;
		AudioManager.Instance.StartMusic(AudioManager.Instance.ingame);
		StageManager.Instance.fireAnimator.FireShutdown();
		camerafollower = true;
	}




	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Parameters run first, so a Dead call there stops the move and camera steps in the same
		// frame.
		if(playerState ==PlayerState.Running)
		CalculateParameters();
		if(playerState == PlayerState.Running)
		TranslatePlayer();
		if(playerState == PlayerState.Running)
			UpdateCameraPostion();
	}
	void CalculateParameters()
	{
		// Frame time shrinks as speed grows: speed 5 gives 1/20 = 0.05 s per frame.
		// While stopped it keeps the last one: an endless wait would stall SpriteAnimator for good.
		if(speed > 0)
		animationDelay = 1/ (speed * 4) ;
		if(heat<= 0)
		{
			Dead();
		}
		else
		{
			if(losingHeat)
			heat -= losingHeatRate * Time.deltaTime;
			slider.value = heat/100;
			// Heat picks the sprite row: 30 heat with the threshold at 10 gives row 1, and 5 heat
			// gives row 2.
			if(heat>=50)
			spriteState = 0;
			else if (heat>= losingSpeedHeatTreshold)
			spriteState = 1;
			else
			{
				spriteState = 2;
				// Under the threshold the player slows by 1 unit per second.
				if(speed >0)
				speed -= (1) * Time.deltaTime;
			}
		}
		
	}

	void UpdateCameraPostion()
	{
		if(camerafollower)
		cameraGame.transform.position = new Vector3(transform.position.x,cameraGame.transform.position.y,cameraGame.transform.position.z);
	}

	IEnumerator SpriteAnimator()
	{
		// Collisions start this often, so the flag keeps a single loop running.
		if(animatingRunning )
			yield break;
		animatingRunning = true;
		// Jumping or leaving Running ends the loop, and landing starts it again.
		while((playerRunningState ==  PlayerRunningState.Ground0 ||playerRunningState ==  PlayerRunningState.Ground1 ) && playerState == PlayerState.Running)
		{
			sprite++;
			if(sprite>5)
			{
				sprite = 0;
			}
			spriteRenderer.sprite = spritesAnimationRun[spriteState * 6 +  sprite];
			yield return new WaitForSeconds(animationDelay);
		}
		animatingRunning = false;
	}
	public void TranslatePlayer ()
	{
		// Only the horizontal part is set, so gravity and jump forces still act on y.
		rigidbody2D.velocity =new Vector3(1,0,0) *speed +new Vector3(0,rigidbody2D.velocity.y,0);
	}
	public void Jump ()
	{
		// Jumping needs a ground state, a running game and timeDelay seconds since StartRun.
		if(playerRunningState != PlayerRunningState.Jumping && playerState == PlayerState.Running && Time.time > startPlayTime + timeDelay )
		{
			rigidbody2D.AddForce(new Vector2(0,jumpForce));
		}
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		// Layer 12 objects run their ItemAction, and layer 13 stops the camera from following.
		if(other.gameObject.layer ==  12)
		{
			other.gameObject.GetComponent<ItemAction>().Action ();
		}
		if(other.gameObject.layer ==  13)
		{
			camerafollower = false;
		}
	}
	void OnCollisionExit2D(Collision2D collider)
	{
		// Leaving either ground layer shows sprite 1, and the Jumping state ends SpriteAnimator at
		// its next check.
		if (collider.gameObject.layer == 9 || collider.gameObject.layer == 11 )
		{
			playerRunningState = PlayerRunningState.Jumping ;
			spriteRenderer.sprite = spritesAnimationRun[1 ];
		}
	}
	void OnCollisionEnter2D(Collision2D collider)
	{
		if (collider.gameObject.layer == 9)
		{
			playerRunningState = PlayerRunningState.Ground0;
			StartCoroutine(SpriteAnimator());
		}
		if (collider.gameObject.layer == 11)
		{
			playerRunningState = PlayerRunningState.Ground1;
			StartCoroutine(SpriteAnimator());
		}
	}
	IEnumerator SpeedChangeCounter ()
	{
		// The start time is refreshed before the guard, so a second call while one runs extends
		// its window.
		speedChangedStartTime = Time.time ;
		if(speedChanged)
			yield break;
		speedChanged = true;
		while(speedChanged)
		{
			if(speedChangedDurationTime+ speedChangedStartTime <= Time.time)
			{
				speedChanged = false;
			}
			yield return 0;		
		}
		// When the window ends, speed returns to speedNominal whatever ChangeSpeed set.
		speed = speedNominal;
	}
	public void ChangeSpeed (float speedChange)
	{
		// Speed never drops under 1: speed 2 with a change of -3 gives 1.
		if(speed+speedChange >1)
		speed += speedChange;
		else
		speed = 1;
		StartCoroutine(DamageEffect());
	}

	public void ChangeHeat (float heatChange)
	{
		// A loss shows the damage sprites and starts the speed counter, and DamageEffect hides the
		// sprites.
		if(heatChange<0)
		{
			StageManager.Instance.damageUp.gameObject.SetActive(true);
			StageManager.Instance.damageDown.gameObject.SetActive(true);
			StartCoroutine(SpeedChangeCounter());
		}
		heat += heatChange;
		if(heat>=100)
			heat =100;
		if(heat<=0)
			Dead ();
	}
	IEnumerator DamageEffect ()
	{
		// The loop waits while speedChanged is set, so the sprites hide when SpeedChangeCounter
		// clears it, or at once if no counter runs.
		damageEffectStartTime = Time.time;
		
		if(damageEffect)
			yield break;
		damageEffect = true;
		while(speedChanged)
		{
			if(damageEffectStartTime + damageEffecDurationTime <=Time.time)
			{
				damageEffect = false;		
			}
			yield return 0;		
		}
		damageEffect = false;
		Debug.Log("CAMBIO");
		StageManager.Instance.damageUp.gameObject.SetActive(false);
		StageManager.Instance.damageDown.gameObject.SetActive(false);
	}
	public void Pause ()
	{
		// SpeedChangeCounter restores speedNominal after speedChangedDurationTime seconds.
		speed =0;
		StartCoroutine(SpeedChangeCounter());
	}
	void Dead ()
	{
		playerState = PlayerState.Dead;
		// Vertical velocity is kept so the body still falls, and Update stops moving it once the
		// state leaves Running.
		rigidbody2D.velocity =new Vector3(0,rigidbody2D.velocity.y,0);
		AudioManager.Instance.StartMusic(AudioManager.Instance.gameOver);
		GameManager.Instance.ShowWindow(GameManager.Windows.GameOver);
	}
	public void Win ()
	{
		playerState = PlayerState.Win;
		rigidbody2D.velocity =new Vector3(0,rigidbody2D.velocity.y,0);
		GameManager.Instance.ShowWindow(GameManager.Windows.EndStage);
	}
}
