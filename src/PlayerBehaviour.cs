/*
 * Controls a 2D platformer player. Each unpaused frame, Update runs ground detection, force-based
 * movement, dodge, jump, ground, jump and throw attacks, cheat keys and the invulnerability
 * countdown in that order. Actions spend the shared static StaminaBar.currentStamina. They lock
 * input through disableControls and inWater, which timed DisableControls coroutines release only
 * if controlLock has not changed since they started. ThrowAtk, Atk1, Atk2, the hitbox toggles,
 * JumpAttackAnimationEvent, FinishJA, ReEnableControls, SetInputsToZero and PlayAttackSound are
 * not called within the class. Damage and healing both go through DecreaseHealth, and death or
 * drowning ends in LevelManager.RespawnPlayer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerBehaviour : MonoBehaviour {


	//VARIABLES-----------------------------
	[Header("Stats")]
	[Tooltip("The movement speed of the player")]
	public float moveSpeed = 5f;
	[Tooltip("The amount of stamina used up while dodging")]
	public float dodgeStamina = 30f;
	[Tooltip("The amount of stamina used up while jump attacking")]
	public float jaStamina = 70f;
	[Tooltip("The dodge speed of the player")]
	public float dodgeSpeed = 10f;
	[Tooltip("The dodge time of the player")]
	public float dodgeTime = 0.35f;
	[Tooltip("The amount of time the player must wait before dodging again")]
	public float dodgeCoolDown = 0.5f;
	[Tooltip("The amount force used when the player jumps")]
	public float jumpForce = 5f;
	float directionFacing = 1f;
	[Tooltip("The maximum amount of health the player can have")]
	public float max_Health = 100f;
	[Tooltip("Amount of time the player will be invulnerable when hit")]
	public float invulnerableTime = 1f;
	
	/// <summary>
	/// Attack resets numbOfButPress to 0 once more than this many seconds pass since
	/// lastTimeButPress, which closes the combo window.
	/// </summary>
	float maxDelay = 1f; // time in seconds
	
	[HideInInspector]
	public int numbOfButPress;

	float lastTimeButPress;

	bool noAtk;

	[Tooltip("Reference to the first hitbox on the player")]
	public GameObject hitBox1;
	[Tooltip("Reference to the second hitbox on the player")]
	public GameObject hitBox2;

	[Tooltip("Put gameobject of the thrown bat here")]
	public GameObject bat;
	float batOffset = 1f;
	[Tooltip("Stamina used to do the throw attack")]
	public float taStamina = 50f;

	[HideInInspector]
	public bool disableControls;

	bool dodge;
	float dodgeTimeLeft;
	/// <summary>
	/// Layer restored when a dodge ends; dodging, enemy contact and death switch the player to
	/// layer 11.
	/// </summary>
	int oriLayer;
	/// <summary>
	/// Cooldown left before the next dodge; Dodge returns early while it is positive.
	/// </summary>
	float dodgeWaitTime;

	Vector2 direction;

	Animator anim;
	Rigidbody2D rb2d;
	CapsuleCollider2D coll;

	bool onTheGround;

	float current_Health;
	GameObject healthBar;
	LevelManager levelManager;
	float invulCounter;

	UIManager ui;
	SoundPlayed soundPlayed;

	/// <summary>
	/// Bumped by water entry and the jump attack freeze so that a DisableControls coroutine started
	/// earlier does not release their lock.
	/// </summary>
	int controlLock;
	bool triggerPressed;
	/// <summary>
	/// True only on the first frame the Dodge axis reads exactly 1, which gives an analogue trigger
	/// a button-down edge.
	/// </summary>
	bool onTriggerDown;
	
	[HideInInspector]
	public bool combo2Bought;
	[HideInInspector]
	public bool jumpAtkBought;
	[HideInInspector]
	public bool throwAtkBought;
	
	/// <summary>
	/// Gravity scale captured in Start and restored after water, the jump attack and hits, which
	/// all change it.
	/// </summary>
	float oriGscale;

	/// <summary>
	/// Set by FinishJA and consumed by JumpAttack on the first grounded frame after it.
	/// </summary>
	bool jumpAttackDone;

	CameraController cc;
	CameraShake cs;
	StatManager sm;
	[HideInInspector]
	public bool inWater;

	ParticleSystem noStamPs;

	[Tooltip("The particle FX played when the player falls into water")]
	public GameObject splashFX;

	//VARIABLES-------------------------------

	// Use this for initialization
	void Start () {
		rb2d = GetComponent<Rigidbody2D> ();
		coll = GetComponent<CapsuleCollider2D> ();
		anim = GetComponent<Animator> ();

		oriLayer = gameObject.layer;

		levelManager = FindObjectOfType<LevelManager> ();
		healthBar = GameObject.FindGameObjectWithTag ("hpBar");
		current_Health = max_Health;

		ui = FindObjectOfType<UIManager> ();

		cc = FindObjectOfType<CameraController> ();
		if (cc != null) {
			cs = cc.gameObject.GetComponent<CameraShake> ();
		} else {
			// Without a CameraController, the shake component is taken from the object tagged
			// MainCamera.
			cs = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CameraShake> ();
		}

		oriGscale = rb2d.gravityScale;

		sm = FindObjectOfType<StatManager>();

		if(sm != null)
		{
			combo2Bought = sm.atk1;
			jumpAtkBought = sm.atk2;
			throwAtkBought = sm.atk3;
		}

		// The no-stamina particles are read from the child at index 3, so the hierarchy order
		// matters.
		noStamPs = transform.GetChild(3).GetComponent<ParticleSystem>();

	}
	
	// Update is called once per frame
	void Update () {
		// A time scale of 0 means paused, so no input or physics impulses are applied.
		if (Time.timeScale == 0) {
			return;
		}
		// CheckGround runs first so that onTheGround is current for every later step, and
		// MovementByForce updates directionFacing before Dodge pushes along it.
		CheckGround ();
		MovementByForce ();
		Dodge ();
		Jump ();
		Attack ();
		JumpAttack ();
		BatThrow();
		Cheats();
		CountDownInvul ();
	}

	void BatThrow()
	{
		if(Input.GetButtonDown("ThrowAttack") && onTheGround && !noAtk && !disableControls && throwAtkBought)
		{
			if(StaminaBar.currentStamina >= taStamina)
			{
				anim.SetTrigger("BatThrowTrigger");
				StaminaBar.currentStamina -= taStamina;
				// Locks movement and other actions for 1.167 seconds while the throw plays.
				StartCoroutine(DisableControls(1.167f));
			}
			else{NotEnoughStamina();}
		}
	}

	void ThrowAtk()
	{
		if(bat)
		{
			// localScale.x is ±1, so with batOffset 1 the bat spawns one unit in front of the
			// player, and copying the scale makes it face the same way.
			GameObject thrownBat = Instantiate(bat,new Vector3(transform.position.x + batOffset*transform.localScale.x,transform.position.y,transform.position.z),Quaternion.identity);
			thrownBat.transform.localScale = transform.localScale;
		}
		ui.playerAtkAudio.Play();
	}

	void Cheats()
	{
		if(Input.GetKeyDown(KeyCode.P))
		{
			// P grants all three attacks if any is missing and clears them only when all are
			// owned; with only combo2 bought, one press unlocks all and the next removes all.
			if(!combo2Bought || !jumpAtkBought || !throwAtkBought)
			{
				combo2Bought = true;
				jumpAtkBought = true;
				throwAtkBought = true;
			}
			else if(combo2Bought && jumpAtkBought && throwAtkBought)
			{
				combo2Bought = false;
				jumpAtkBought = false;
				throwAtkBought = false;
			}
		}
		else if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			SceneManager.LoadScene("Story1");
		}
		else if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			SceneManager.LoadScene("Story2");
		}
		else if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			SceneManager.LoadScene("Story3");
		}
	}
	
	void Jump()
	{
		if (disableControls) {
			return;
		}
		// A vertical velocity of exactly 0 refreshes the animator State through ReturnToState.
		if (rb2d.velocity.y == 0) {
			ReturnToState();
		}
		// Falling clears onTheGround so that CheckGround probes for the floor again.
		if (rb2d.velocity.y < 0) {
			onTheGround = false;
		}
		if (!Input.GetButtonDown("Jump")) {
			return;
		}
		if (!onTheGround) {
			return;
		}
		anim.SetInteger ("State", 2);
		StartCoroutine(AudioDelay(0, SoundPlayed.Jump));
		// The impulse is scaled by mass, so the upward velocity gained is jumpForce (5 units/s by
		// default) whatever the body's mass.
		rb2d.AddForce (Vector2.up * rb2d.mass * jumpForce, ForceMode2D.Impulse);
		onTheGround = false;
		
	}

	void MovementByForce() {
		// An impulse of -vx·mass cancels horizontal velocity every frame, so input sets speed
		// fresh each frame: an axis of 1 with moveSpeed 5 gives exactly 5 units/s. This runs even
		// with controls disabled, so a locked player stops.
		Vector2 DampForce = new Vector2(-rb2d.velocity.x*rb2d.mass, 0f);
		rb2d.AddForce(DampForce, ForceMode2D.Impulse);
		if (disableControls) {
			return;
		}
		direction = new Vector2 (Input.GetAxis ("Horizontal"), 0f);

		if (direction.x < 0f) {
			// Flipping only happens when the scale is exactly ±1.
			if (transform.localScale.x == 1) {
				Vector3 localScale = transform.localScale;
				localScale.x *= -1;
				transform.localScale = localScale;
				directionFacing = -1f;
			}
		} else if (direction.x > 0f) {
			if (transform.localScale.x == -1) {
				Vector3 localScale = transform.localScale;
				localScale.x *= -1;
				transform.localScale = localScale;
				directionFacing = 1f;
			}
		}

		LayerMask environmentLayer = 1 << LayerMask.NameToLayer ("Environment");
		LayerMask bossTriggerLayer = 1 << LayerMask.NameToLayer ("BossTrigger");
		// A circle of half the capsule width, started near its top and 0.1 units ahead along the
		// facing, sweeps down the straight part of the capsule (height minus width). Any
		// Environment or BossTrigger hit cancels input so the player does not push into walls.
		if (Physics2D.CircleCast (transform.position + new Vector3 (0.1f * directionFacing, ((coll.size.y / 2) + (coll.offset.y) - (coll.size.x / 2)), 0), coll.size.x / 2, Vector2.down, coll.size.y - coll.size.x, environmentLayer) || Physics2D.CircleCast (transform.position + new Vector3 (0.1f * directionFacing, ((coll.size.y / 2) + (coll.offset.y) - (coll.size.x / 2)), 0), coll.size.x / 2, Vector2.down, coll.size.y - coll.size.x, bossTriggerLayer)) {
			direction = Vector2.zero;
		}

		anim.SetFloat ("MoveX", Mathf.Abs (direction.x));
		rb2d.AddForce (direction * rb2d.mass * moveSpeed, ForceMode2D.Impulse);
	}

	void CheckGround(){
		// Once grounded, the flag stays set until Jump clears it.
		if (onTheGround) {
			return;
		}
		LayerMask environmentLayer = 1 << LayerMask.NameToLayer ("Environment");

		if (rb2d.velocity.y <= 0) {
			// The floor is probed only while not rising, with a circle slightly narrower than the
			// capsule cast just past its bottom.
			onTheGround = Physics2D.CircleCast (transform.position, coll.size.x / 2 - .01f, Vector2.down, (coll.size.y / 2) - (coll.offset.y) + .05f, environmentLayer);
		}
		if (!onTheGround) {
			anim.SetInteger ("State", 2);
		}
		LayerMask enemyLayer = 1 << LayerMask.NameToLayer ("Enemy");
		// Landing on an enemy while airborne moves the player to layer 11, knocks them back
		// opposite their facing and locks controls. Otherwise every airborne frame resets layer 8
		// and unlocks controls unless inWater is set.
		if (Physics2D.CircleCast (transform.position, coll.size.x / 2+0.1f, Vector2.down, (coll.size.y / 2) - (coll.offset.y) + .02f, enemyLayer) && !onTheGround) {
			gameObject.layer = 11;
			direction = Vector2.zero;
			rb2d.AddForce (new Vector2(-directionFacing*10,0), ForceMode2D.Impulse);
			disableControls = true;
		} else {
			gameObject.layer = 8;
			if(!inWater)
			{
				disableControls = false;
			}
		}
	}

	void Attack()
	{
		if((Time.time - lastTimeButPress) > maxDelay)
		{
			numbOfButPress = 0;
		}
		if(Input.GetButtonDown("Attack") && onTheGround && !noAtk)
		{
			numbOfButPress++;
			// Only the press that makes the count 1 starts the first attack; a second press within
			// maxDelay just raises it to 2 for Atk1.
			numbOfButPress = Mathf.Clamp(numbOfButPress, 0,2);
			if(numbOfButPress == 1)
			{
				if(!disableControls)
				{anim.SetTrigger("AttackTrigger");}
				lastTimeButPress = Time.time;
				StartCoroutine(DisableControls(0.75f));
			}
		}
		
	}

	void SetInputsToZero()
	{
		// Sets the count to 1, which stops Atk1 from chaining until another press.
		numbOfButPress = 1;
	}

	void Atk1()
	{
		if(!combo2Bought)
		{
			return;
		}
		if(onTheGround && numbOfButPress > 1)
		{
			anim.SetTrigger("AttackTrigger2");
			StartCoroutine(DisableControls(0.70f));
		}
	}

	void Atk2()
	{
		// Clears the combo and blocks all attacks for one second through Noattack.
		numbOfButPress = 0;
		StartCoroutine(Noattack(1));
	}

	void EnableHitBox1()
	{
		hitBox1.SetActive(true);
	}
	void EnableHitBox2()
	{
		hitBox2.SetActive(true);
	}
	void DisableHitBox1()
	{
		hitBox1.SetActive(false);
	}
	void DisableHitBox2()
	{
		hitBox2.SetActive(false);
	}

	void PlayAttackSound()
	{
		ui.playerAtkAudio.Play();
	}

	IEnumerator Noattack(float waitTime)
	{
		noAtk = true;
		yield return new WaitForSeconds(waitTime);
		noAtk = false;
	}

	IEnumerator AudioDelay (float waitTime, SoundPlayed sp) {
		yield return new WaitForSeconds (waitTime);
		switch (sp) {
		case SoundPlayed.Attack:
			ui.playerAtkAudio.Play();
			break;
		case SoundPlayed.Dodge:
			ui.playerDgdAudio.Play();
			break;
		case SoundPlayed.Jump:
			ui.playerJmpAudio.Play();
			break;
		}
	}

	void JumpAttack()
	{
		if(!jumpAtkBought)
		{
			return;
		}
		// The first grounded frame after FinishJA plays the impact: hit sound, camera shake, the
		// JAR trigger 0.25 s later and a 0.3 s lock.
		if(jumpAttackDone && onTheGround)
		{
			jumpAttackDone = false;
			ui.enemyGetHit.Play();
			cs.Shake();
			StartCoroutine(AfterFinishJA(0.25f));
			StartCoroutine(DisableControls(0.3f));
		}
		if(Input.GetButtonDown("Attack") && !onTheGround && !disableControls)
		{
			// Needs strictly more than jaStamina: with 70 stamina the jump attack fails, while the
			// throw and the dodge accept equality.
			if(StaminaBar.currentStamina > jaStamina)
			{
				StaminaBar.currentStamina -= jaStamina;
				anim.SetTrigger("JumpAttackTrigger");
			}
			else{NotEnoughStamina();}
		}
	}

	void JumpAttackAnimationEvent()
	{
		// Freezes the player in mid-air with zero velocity and gravity; raising controlLock keeps
		// pending DisableControls coroutines from unlocking, and ReEnableControls is the release.
		disableControls = true;
		inWater = true;
		controlLock++;
		rb2d.velocity = Vector2.zero;
		rb2d.gravityScale = 0;
	}

	IEnumerator AfterFinishJA(float time)
	{
		yield return new WaitForSeconds(time);
		anim.SetTrigger("JAR");
	}

	void ReEnableControls()
	{
		disableControls = false;
		inWater = false;
	}

	void FinishJA()
	{
		rb2d.gravityScale = oriGscale;
		// Restores gravity and slams the player down with a 40 impulse; landing then triggers the
		// impact in JumpAttack.
		rb2d.AddForce(Vector2.down*40,ForceMode2D.Impulse);
		jumpAttackDone = true;
	}

	void ReturnToState()
	{
		// State 2 means airborne, 1 moving and 0 idle; each is written only when it differs from
		// the current value.
		if (!onTheGround) {
			anim.SetInteger("State", 2);
		} else if (Input.GetAxis ("Horizontal") != 0 && anim.GetInteger ("State") != 1) {
			anim.SetInteger ("State", 1);
		} else if (Input.GetAxis ("Horizontal") == 0 && anim.GetInteger ("State") != 0) {
			anim.SetInteger ("State", 0);
		}
	}

	public IEnumerator DisableControls(float waitTime){
		// A water or jump attack lock taken meanwhile changes controlLock and is left in force.
		int lockAtStart = controlLock;
		disableControls = true;
		// inWater is also set so that CheckGround's airborne branch does not unlock controls
		// before the timer ends.
		inWater = true;
		yield return new WaitForSeconds(waitTime);
		if (lockAtStart != controlLock) {
			yield break;
		}
		disableControls = false;
		inWater = false;
	}

	void Dodge(){
		// Edge detection: axis readings of 0, 1, 1 give onTriggerDown true on the second frame and
		// false on the third.
		if(Input.GetAxis("Dodge")==0)
		{
			triggerPressed = false;
		}
		if(Input.GetAxis("Dodge")==1)
		{
			if(!triggerPressed)
			{
				onTriggerDown = true;
				triggerPressed = true;
			}
			else
			{
				onTriggerDown = false;
			}
		}
		else
		{
			onTriggerDown = false;
		}
		if (dodge) {
			dodgeTimeLeft -= Time.deltaTime;
			if (dodgeTimeLeft > 0) {
				// Controls are locked while dodging, so MovementByForce only cancels velocity and
				// this impulse leaves a horizontal speed of dodgeSpeed (10) along the facing.
				rb2d.AddForce (new Vector2 (dodgeSpeed * rb2d.mass * (directionFacing), 0), ForceMode2D.Impulse);
				gameObject.layer = 11;
			} else {
				dodge = false;
				gameObject.layer = oriLayer;
				// The cooldown starts only when the dodge ends: 0.35 s of dodge, then 0.5 s before
				// another is allowed.
				dodgeWaitTime = dodgeCoolDown;
			}
		}
		if (dodgeWaitTime > 0) {
			dodgeWaitTime -= Time.deltaTime;
			return;
		}
		if (dodge || disableControls) {
			return;
		}
		if (!Input.GetButtonDown("Dodge") && !onTriggerDown) {
			return;
		}
		// Only grounded dodges happen; the stamina cost is taken up front and the controls lock
		// lasts dodgeTime.
		if (onTheGround) {
			if (StaminaBar.currentStamina >= dodgeStamina) {
				StartCoroutine(AudioDelay(0, SoundPlayed.Dodge));
				anim.SetTrigger ("DodgeTrigger");
				anim.SetInteger ("State", -1);
				StartCoroutine (DisableControls (dodgeTime));
				dodgeTimeLeft = dodgeTime;
				dodge = true;
				StaminaBar.currentStamina -= dodgeStamina;
			}
			else{NotEnoughStamina();}
		}
	}

	void CountDownInvul(){
		if (invulCounter > 0) {
			invulCounter -= Time.deltaTime;
		}
	}

	public void DecreaseHealth(float DamageDone)
	{
		// Negative damage heals, bypasses invulnerability and is capped at the literal 100 rather
		// than max_Health.
		if(DamageDone < 0)
		{
			current_Health = current_Health-DamageDone;
			if(current_Health>100)
			{
				current_Health = 100;
			}
		}
		else
		{
			// Damage is ignored while the post-hit invulnerability timer runs.
			if(invulCounter >0)
			{
				return;
			}
			current_Health = current_Health -DamageDone;
			if(current_Health < 0)
			{
				current_Health = 0;
			}
			// At zero health the death count rises, the Death trigger fires, gravity is restored,
			// the player respawns and moves to layer 11.
			if(current_Health <= 0)
			{
				if(sm)
				{
					sm.deathCnt++;
				}
				anim.SetTrigger("Death");
				rb2d.gravityScale = oriGscale;
				levelManager.RespawnPlayer();
				gameObject.layer = 11;
			}
			else
			{
				// A non-lethal hit starts invulnerableTime of immunity and a 0.5 s control lock.
				invulCounter = invulnerableTime;
				rb2d.gravityScale = oriGscale;
				anim.SetTrigger("Flinch");
				StartCoroutine(DisableControls(0.5f));
			}
		}
		// The bar's x scale is the health fraction: 60 of 100 gives 0.6.
		SetHealthBar(current_Health/max_Health);
	}

	public void ResetHealth()
	{
		current_Health = max_Health;
		SetHealthBar(1);
	}

	void SetHealthBar(float MyHealth)
	{
		healthBar.transform.localScale = new Vector3(MyHealth, healthBar.transform.localScale.y, healthBar.transform.localScale.z);
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.gameObject.tag == "spikes")
		{
			// Both spike tags deal 100, which kills at the default max_Health unless
			// invulnerability is active.
			DecreaseHealth(100);
		}
		if(collision.gameObject.tag == "DeathSpike")
		{
			DecreaseHealth(100);
		}
	}
	
	void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.gameObject.tag == "Water")
		{
			// Entering water removes gravity, locks controls under a new controlLock value and
			// starts the two-second drown sequence.
			rb2d.gravityScale = 0;
			disableControls = true;
			inWater = true;
			controlLock++;
			StartCoroutine(Drown());
		}
	}

	void OnTriggerStay2D(Collider2D collision)
	{
		if(collision.gameObject.tag == "Water")
		{
			rb2d.gravityScale = 0;
			// Each contact step applies an impulse of -0.3·vy, so a sinking speed of -5 gets +1.5,
			// divided by mass, slowing the descent.
			rb2d.AddForce(Vector2.up*-rb2d.velocity.y*0.3f,ForceMode2D.Impulse);
		}
	}

	IEnumerator Drown()
	{
		GameObject splash = Instantiate(splashFX, transform.position, Quaternion.identity);
		Destroy(splash, 2);
		// After two seconds, controls unlock, gravity returns, the death count rises and the
		// player respawns.
		yield return new WaitForSeconds(2);
		disableControls = false;
		ResetGscale();
		if(sm)
		{
			sm.deathCnt++;
		}
		levelManager.RespawnPlayer();
	}

	void ResetGscale()
	{
		rb2d.gravityScale = oriGscale;
	}

	void NotEnoughStamina()
	{
		noStamPs.Emit(100);
	}

	/// <summary>
	/// Selects which UIManager audio source AudioDelay plays.
	/// </summary>
	enum SoundPlayed{
		Attack,
		Jump,
		Dodge
	}
}
