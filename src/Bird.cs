/*
 * Drives the player character: a Rigidbody2D held at a steady horizontal speed, flapped upward on
 * a tap, tilted by tweens, and moved between idle, play, boost, death and revive by static events
 * from GameControl, UIController and its own events. The isDead flag, GameControl._gameStarted and
 * the static BOOST_ID together gate input and physics, and while BOOST_ID is above zero Update and
 * FixedUpdate do nothing until EndBoost receives OnBoost(false). A round starts in OnStartGame,
 * which spends one stored mega boost or boost before falling back to a normal flap. A fatal hit
 * runs a falling tween chain that ends in DoHitGround, which either spends an auto revive or
 * reports game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Bird : MonoBehaviour
{

	/// <summary>
	/// Zero means no boost, 1 a normal boost and 2 a mega boost, as set in OnStartGame; any value
	/// above zero turns off tap input and the speed-keeping force.
	/// </summary>
	public static int BOOST_ID = 0;
	private static Vector3 UP_WARD_ROTATION = new Vector3(0f, 0f, 30f);
	private static Vector3 DOWN_WARD_ROTATION = new Vector3(0f, 0f, -90f);
	private static Vector3 HALF_DOWN_WARD_ROTATION = new Vector3(0f, 0f, -60f);
	private static WaitForSeconds BLINK = new WaitForSeconds(0.1f);
	/// <summary>
	/// Ground height that the death animation tweens the bird down to.
	/// </summary>
	private static float DOWN_Y = -2.355f;

	/// <summary>
	/// Raised with the object hit and the unit direction from the bird to the contact point when
	/// the bird hits something while enlarged.
	/// </summary>
	public static System.Action<GameObject, Vector2> OnCollideWhileEnlarge;
	/// <summary>
	/// Raised with true by StartBoost; this class also listens and ends the boost when it is raised
	/// with false.
	/// </summary>
	public static System.Action<bool> OnBoost;
	/// <summary>
	/// Raised with true after an auto revive; ReviveCountDown resumes play when it is raised with
	/// false.
	/// </summary>
	public static System.Action<bool> OnReviveCountDown;

	[SerializeField] float upForce;
	[SerializeField] float accellerateSpeed = 1f;
	[SerializeField] SpriteRenderer spRenderer;
	[SerializeField] GameObject boostImage;
	[SerializeField] BirdSound birdSound;
	[SerializeField] BirdAnimator birdAnimator;
	[SerializeField] Rigidbody2D rb2d;

	bool isDead = false;
	/// <summary>
	/// Limits the auto revive to one use per round; cleared in OnStartGame.
	/// </summary>
	bool autoReviveUse;
	/// <summary>
	/// Set once the down tilt has begun so FixedUpdate does not restart that tween every physics
	/// step; a flap clears it.
	/// </summary>
	bool downRotating;
	/// <summary>
	/// True when the fatal hit was on something not tagged Scenery; read in DoHitGround.
	/// </summary>
	bool hitObstacle = false;

	private void OnEnable()
	{
		GameControl.OnStartGame += OnStartGame;
		GameControl.OnEnlarge += OnEnlarge;
		GameControl.OnGhost += OnGhost;
		GameControl.OnSmall += OnSmall;
		GameControl.OnGameOver += OnGameOver;
		GameControl.OnBlink += OnBlink;
		UIController.OnHomeScreen += OnHomeScreen;
		UIController.OnGameScreen += OnGameScreen;
		UIController.OnPauseActive += OnPauseActive;
		OnBoost += EndBoost;
		OnReviveCountDown += ReviveCountDown;
	}

	private void OnDisable()
	{
		GameControl.OnStartGame -= OnStartGame;
		GameControl.OnEnlarge -= OnEnlarge;
		GameControl.OnGhost -= OnGhost;
		GameControl.OnSmall -= OnSmall;
		GameControl.OnGameOver -= OnGameOver;
		GameControl.OnBlink -= OnBlink;
		UIController.OnHomeScreen -= OnHomeScreen;
		UIController.OnGameScreen -= OnGameScreen;
		UIController.OnPauseActive -= OnPauseActive;
		OnBoost -= EndBoost;
		OnReviveCountDown -= ReviveCountDown;
	}

	private void Start()
	{
		// Treating the bird as dead before a round keeps Update and FixedUpdate from acting on it,
		// and the frozen Y keeps it from dropping on the start screen.
		isDead = true;
		downRotating = false;
		birdAnimator.DoFalling(false);
		rb2d.constraints |= RigidbodyConstraints2D.FreezePositionY;
		if (GameControl.instance.godMode)
		{
			gameObject.layer = LayerMask.NameToLayer("Ghost");
		}
	}

	void OnStartGame()
	{
		isDead = false;
		downRotating = false;
		autoReviveUse = false;
		BOOST_ID = 0;
		// Stops the idle bobbing tween started in OnGameScreen before play begins.
		gameObject.transform.DOKill();
		birdAnimator.DoRun(true);
		birdAnimator.DoFalling(false);
		hitObstacle = false;

		// check if we have a "Mega Boost" stored.
		int megaBoostCount = PlayerData.GetSpecialItemCount("MEGA_BOOST");
		// A mega boost wins over a normal boost and only one item is spent per round; returning
		// here leaves Y frozen until EndBoost releases it.
		if (megaBoostCount > 0)
		{
			megaBoostCount--;
			PlayerData.SaveSpecialItemCount("MEGA_BOOST", megaBoostCount);
			PlayerData.MEGA_BOOST++;
			GoogleGamePlay.instance.DoMegaBoostAchievement();
			BOOST_ID = 2;
			StartBoost(true);
			return;
		}

		// check if we have a "Boost" stored.
		int boostCount = PlayerData.GetSpecialItemCount("BOOST");
		if (boostCount > 0)
		{
			boostCount--;
			PlayerData.SaveSpecialItemCount("BOOST", boostCount);
			PlayerData.BOOST++;
			GoogleGamePlay.instance.DoBoostAchievement();
			BOOST_ID = 1;
			StartBoost(false);
			return;
		}

		// Only without a boost does the bird get gravity and an opening flap at once.
		rb2d.constraints &= ~RigidbodyConstraints2D.FreezePositionY;
		DoUpRotation();
	}

	void OnHomeScreen()
	{
		OnEnlarge(false);
		OnSmall(false);
		OnGhost(false);
		birdAnimator.DoFalling(false);
		boostImage.SetActive(false);
		BOOST_ID = 0;
		ResetGame();
		spRenderer.enabled = false;
	}

	void OnGameScreen()
	{
		ResetGame();
		rb2d.constraints |= RigidbodyConstraints2D.FreezePositionY;
		spRenderer.enabled = true;
		birdAnimator.DoFalling(false);
		// Bobs between its current height and 0.5 forever until a DOKill stops it.
		gameObject.transform.DOMoveY(0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
	}

	private void OnPauseActive(bool active)
	{
		gameObject.transform.DOKill();
		// On unpause without a boost the bird goes back into the down tilt, since the DOKill above
		// cut off any running rotation.
		if (active == false && BOOST_ID == 0)
		{
			StartDownRotation();
		}
	}

	void OnGameOver()
	{
		OnEnlarge(false);
		OnSmall(false);
		OnGhost(false);
		isDead = true;
		gameObject.transform.DOKill();
	}

	void ResetGame()
	{
		GameControl._gameStarted = false;
		birdAnimator.DoRun(false);
		Time.timeScale = 1.0f;
		isDead = false;
		gameObject.transform.DOKill();
		rb2d.constraints |= RigidbodyConstraints2D.FreezePositionY;
		// Parks the bird at y 0.05, upright, with Y frozen and only horizontal speed, so it waits
		// in place for the next round.
		Vector2 vel = (Vector2)gameObject.transform.position;
		vel.y = 0.05f;
		gameObject.transform.position = vel;
		gameObject.transform.rotation = Quaternion.identity;
		rb2d.velocity = new Vector3(accellerateSpeed, 0f);
		hitObstacle = false;
		ObjectPool.Instance.Reset();
	}

	void Update()
	{
		// Taps are ignored before a round, after death, during a boost and while the touch is over
		// UI.
		if (GameControl._gameStarted == false || isDead || BOOST_ID > 0 || Lean.Touch.LeanTouch.GuiInUse)
			return;
		if (Input.GetMouseButtonDown(0))
		{
			DoUpRotation();
		}
	}

	private void DoUpRotation()
	{
		birdSound.Play(BirdSound.SOUND.FLAP);
		birdAnimator.DoFalling(false);
		downRotating = false;
		Vector2 vel = rb2d.velocity;
		// Sets the vertical speed to upForce rather than adding to it, so every flap gives the
		// same lift whatever the fall speed.
		rb2d.velocity = new Vector3(vel.x, upForce);
		gameObject.transform.DOKill();
		gameObject.transform.DORotate(UP_WARD_ROTATION, 0.2f).SetEase(Ease.Linear).OnComplete(()=>
		{
		});
	}

	private void FixedUpdate()
	{
		if (BOOST_ID > 0)
			return;

		// STEADY BIRD TO MOVE IN CONSTANT MOVEMENT SPEED.
		Vector2 vel = rb2d.velocity;
		Vector2 targetVel = new Vector2(accellerateSpeed, vel.y);
		// The velocity gap used as a force pulls horizontal speed back toward accellerateSpeed and
		// leaves vertical speed to gravity: at vx 0.8 with accellerateSpeed 1 the force is (0.2,
		// 0).
		Vector2 addForce = targetVel - vel;
		rb2d.AddForce(addForce);
		// asking the bird go down.
		if (downRotating == false)
		{
			// The first physics step with downward speed after a flap starts the down tilt.
			if (rb2d.velocity.y < 0f && isDead == false)
			{
				downRotating = true;
				StartDownRotation();
			}
		}

		// fall to ground
		if (rb2d.velocity.y < -2f && isDead == false)
		{
			// Below a fall speed of 2 the animator is switched off, freezing the current frame.
			birdAnimator.DoFalling(true);
		}
	}

	void StartDownRotation()
	{
		gameObject.transform.DOKill();
		gameObject.transform.DORotate(DOWN_WARD_ROTATION, 0.6f).SetEase(Ease.InQuad);
	}

	private void OnCollisionEnter2D(Collision2D other)
	{
		// Only the first contact point is used as the hit position.
		DoCollision(other.gameObject, other.contacts[0].point);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Trigger colliders count only when tagged TILE, with the tile's position standing in for
		// a contact point.
		if (other.gameObject.tag == "TILE")
		{
			DoCollision(other.gameObject, other.gameObject.transform.position);
		}
	}

	private void DoCollision(GameObject other, Vector2 contactPosition)
	{
		// Ignores hits before a round and after death, so one crash reports game over just once.
		if (GameControl._gameStarted == false || isDead == true)
			return;

		// game over when you hit an obstacle while not enlarged or you hit scenery
		if (GameControl.instance.CurrentPowerup != GameControl.PowerUp.ENLARGE || other.gameObject.tag == "Scenery")
		{
			birdSound.Play(BirdSound.SOUND.HIT);
			OnEnlarge(false);
			OnSmall(false);
			OnGhost(false);
			isDead = true;
			GameControl.instance.GameOver(false);
			StartDeadAnimation();
			if (other.gameObject.tag != "Scenery")
			{
				hitObstacle = true;
			}
		}
		else // player did hit something while the powerup is enlarge.
		{
			if (OnCollideWhileEnlarge != null)
			{
				// Normalized direction from the bird's centre to the contact: a contact at (3, 1)
				// with the bird at (1, 1) gives (1, 0).
				Vector2 pushTo = contactPosition - (Vector2)transform.position;
				OnCollideWhileEnlarge(other.gameObject, pushTo.normalized);
				AudioControl.PlaySound(AudioControl.SOUND.BREAK);
			}
		}
	}

	private void OnEnlarge(bool active)
	{
		// Each power-up change stops blinking and shows the sprite, so a blink started by OnBlink
		// never leaves the bird hidden.
		StopCoroutine("StartBlinking");
		spRenderer.enabled = true;
		if (active)
		{
			AudioControl.PlaySound(AudioControl.SOUND.ENLARGE);
			gameObject.transform.localScale = new Vector3(2f, 2f, 1f);
		}
		else
		{
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	private void OnSmall(bool active)
	{
		StopCoroutine("StartBlinking");
		spRenderer.enabled = true;
		if (active)
		{
			AudioControl.PlaySound(AudioControl.SOUND.SHRINK);
			gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		}
		else
		{
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	private void OnGhost(bool active)
	{
		StopCoroutine("StartBlinking");
		spRenderer.enabled = true;
		if (active)
		{
			AudioControl.PlaySound(AudioControl.SOUND.GHOST);
		}
		// In god mode the bird stays on the Ghost layer even when the power-up ends.
		if (GameControl.instance.godMode)
		{
			gameObject.layer = LayerMask.NameToLayer("Ghost");
		}
		else
		{
			gameObject.layer = LayerMask.NameToLayer(active ? "Ghost" : "Player");
		}
		Color c = spRenderer.color;
		// Half transparent while ghosted, opaque otherwise.
		c.a = active ? 0.5f : 1.0f;
		spRenderer.color = c;
	}

	private void OnBlink()
	{
		StartCoroutine("StartBlinking");
	}

	IEnumerator StartBlinking()
	{
		// Loops until stopped by name in a power-up handler, toggling visibility every 0.1
		// seconds.
		while (true)
		{
			spRenderer.enabled = true;
			yield return BLINK;
			spRenderer.enabled = false;
			yield return BLINK;
		}
	}

	/// <summary>
	/// start the boost.
	/// </summary>
	private void StartBoost(bool isMega)
	{
		GameControl._usePowerUps = true;
		boostImage.SetActive(true);
		gameObject.layer = LayerMask.NameToLayer("Ghost");
        // add force
		rb2d.velocity = new Vector2(accellerateSpeed * 10f, 0f);
		if(OnBoost != null)
			OnBoost(true);
	}

	/// <summary>
	/// ends the boost effect.
	/// </summary>
	/// <param name="active"></param>
	private void EndBoost(bool active)
	{
		// Only the false signal ends the boost; the true signal raised by StartBoost itself is
		// ignored here.
		if (active == false)
		{
			boostImage.SetActive(false);
			gameObject.layer = LayerMask.NameToLayer("Player");
			gameObject.transform.DOKill();
			BOOST_ID = 0;
			// Unfreezing Y and flapping hands the bird back to normal physics and input.
			rb2d.constraints &= ~RigidbodyConstraints2D.FreezePositionY;
			rb2d.velocity = new Vector2(accellerateSpeed, 0f);
			DoUpRotation();
		}
	}

	private void StartDeadAnimation()
	{
		AudioControl.PlaySound(AudioControl.SOUND.FALLING);
		gameObject.transform.DOKill();
		float time = 6.9f;
		float targetY = gameObject.transform.position.y;
		float everyThing = targetY - DOWN_Y;
		// The fall distance divided by 6.9 becomes the tween time: from y 0.05 the bird falls
		// 2.405 units in about 0.35 seconds.
		float partA = 1.0f / time * everyThing;

		birdAnimator.DoFalling(true);
		spRenderer.enabled = true;

		//rotate down
		gameObject.transform.DORotate(DOWN_WARD_ROTATION, partA).SetEase(Ease.InQuad);
		// The fall, a 0.25 hop and a bouncing settle run as an OnComplete chain, so DoHitGround
		// runs only after all three finish.
		gameObject.transform.DOMoveY(DOWN_Y, partA).SetEase(Ease.InQuad).OnComplete(() =>
		{
			// Dappy JUMP
			gameObject.transform.DOMoveY(DOWN_Y + 0.25f, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
			{

				// Down!
				gameObject.transform.DOMoveY(DOWN_Y, 0.1f).SetEase(Ease.OutBounce).OnComplete(() =>
				{
					DoHitGround();
				});
			});
		});
	}

	private void DoHitGround()
	{
		// check auto revive effect.
		int reviveCount = PlayerData.GetSpecialItemCount("AUTO_REVIVE");
		// At most one auto revive per round, and only while an item is stored.
		if (reviveCount > 0 && autoReviveUse == false)
		{
			autoReviveUse = true;
			reviveCount--;
			PlayerData.SaveSpecialItemCount("AUTO_REVIVE", reviveCount);
			Vector2 vel = (Vector2)gameObject.transform.position;
			// Places the bird at y 0.5, upright, with only horizontal speed; isDead stays true
			// until ReviveCountDown(false) clears it.
			vel.y = 0.5f;
			gameObject.transform.position = vel;
			gameObject.transform.rotation = Quaternion.identity;
			rb2d.velocity = new Vector3(accellerateSpeed, 0f);
			AudioControl.PlaySound(AudioControl.SOUND.REVIVE);
			PlayerData.REVIVE++;
			GoogleGamePlay.instance.DoReviveAchievement();
			if(OnReviveCountDown != null)
				OnReviveCountDown(true);
			return;
		}

		isDead = true;
		GameControl.instance.GameOver(true);
		UIController.INSTANCE.LoadUI(UIController.SCREEN.GAME_OVER, false, false);
		// The achievement call below runs only when the fatal hit was on scenery.
		if(hitObstacle == false)
			GoogleGamePlay.instance.DoCheaterAchievement();
	}

	private void ReviveCountDown(bool start)
	{
		if (start == false)
		{
			// Resumes play only on the false signal; the true signal raised by DoHitGround needs
			// nothing here.
			Time.timeScale = 1.0f;
			GameControl._gameStarted = true;
			isDead = false;
		}
	}

	public bool IsDead { get { return isDead; } }
}
