/*
 * Drives an archer that turns its bow toward the player and fires on a cooldown. Each frame,
 * unless dead, LookAtPlayer updates the alert state and aim, Attack fires the Shoot animation
 * triggers when allowed, and Timer counts the cooldown down. Bullets are spawned only in
 * ShootBullet. When constAtk is nonzero the archer is alert from Start and fires every constAtk
 * seconds whatever the range.
 */
using UnityEngine;

public class EnemyArcher : MonoBehaviour {

	[HideInInspector]
	public Transform bow, arm;
	FindPlayerPos range;
	Animator bowAnim, armAnim, bodyAnim;
	SpriteRenderer bowRend, armRend;
	Quaternion newBowRot;
	float coolDownTimer;

	[Tooltip ("Reference to the bullet prefab")]
	public GameObject bullet;
	[Tooltip ("Reference to the dumbBullet prefab")]
	public GameObject dumbBullet;
	UIManager ui;
	[HideInInspector]
	public bool dead;

	/// <summary>
	/// Set only by EnableArmsAndBow and cleared when the player leaves range, so in range mode a
	/// shot waits until that event has run.
	/// </summary>
	bool CanAttack;

	[Tooltip ("Booldictating whether or not the archer canrotate towards the player")]
	public bool lockRotation;

	[Tooltip ("How fast the archer rotates the bow towards the player")]
	public float rotSpeed = 2.0f;
	[Tooltip ("How long the archer waits before shooting again")]
	public float coolDown = 2.0f;
	[Tooltip ("If set to zero, archer will wait until player is in range, otherwise archer will wait this amount of seconds to attack")]
	public float constAtk;
	// Use this for initialization
	void Start () {
		bow = transform.FindChild ("Bow");
		arm = transform.FindChild ("Arm");
		range = gameObject.GetComponentInChildren <FindPlayerPos> ();
		bowAnim = bow.GetComponent <Animator>();
		armAnim = arm.GetComponent <Animator>();
		bodyAnim = GetComponent <Animator>();
		ui = FindObjectOfType<UIManager> ();
		bowRend = bow.GetComponent <SpriteRenderer>();
		armRend = arm.GetComponent <SpriteRenderer>();

		bowRend.enabled = false;
		armRend.enabled = false;

		if (constAtk != 0)
			bodyAnim.SetBool ("Alert", true);
		
	}
	

	// Update is called once per frame
	void Update () {
		if (dead)
			return;
		LookAtPlayer ();
		Attack ();
		Timer ();
	}

	void LookAtPlayer () {
		if (constAtk == 0) {
			if (range.alerted) {
				bodyAnim.SetBool ("Alert", true);
			}
			else {
				bodyAnim.SetBool ("Alert", false);
				bowRend.enabled = false;
				armRend.enabled = false;
				CanAttack = false;
			}

		}
		// If direction is zero, newBowRot keeps its last value; only its z and w components are
		// kept before it is applied to both bow and arm.
		if (lockRotation)
			return;
		else if (range.direction != Vector3.zero )
			newBowRot = Quaternion.Slerp (bow.transform.rotation, 
				Quaternion.LookRotation (range.direction), rotSpeed * Time.deltaTime);
		newBowRot.x = 0;
		newBowRot.y = 0;
		bow.transform.rotation = newBowRot;
		arm.transform.rotation = newBowRot;

	}

	void Attack () {
		if (constAtk == 0) {
			if (!range.alerted || coolDownTimer > 0 || !CanAttack)
				return;
			bowAnim.SetTrigger ("Shoot");
			armAnim.SetTrigger ("Shoot");
			bodyAnim.SetTrigger ("Shoot");
			// With coolDown 2 the timer becomes 2 and Timer lowers it by deltaTime each frame, so
			// the next shot comes after about two seconds.
			coolDownTimer += coolDown;
		} else {
			if (coolDownTimer > 0)
				return;
			bowAnim.SetTrigger ("Shoot");
			armAnim.SetTrigger ("Shoot");
			bodyAnim.SetTrigger ("Shoot");
			coolDownTimer += constAtk;
		}
	}

	void Timer () {
		if (coolDownTimer < 0)
			coolDownTimer = 0;
		if (coolDownTimer > 0) {
			coolDownTimer -= Time.deltaTime;
		}
	}
	//called by animation
	void EnableArmsAndBow () {
		bowRend.enabled = true;
		armRend.enabled = true;
		CanAttack = true;
	}
	void ShootBullet () {
		if (lockRotation == false) {
			Instantiate (bullet, transform.position, newBowRot);
			ui.enemyShoot.Play ();
		}
		// The straight bullet copies the archer's scale, which DumbBulletBehaviour uses to choose
		// its flight direction.
		if (lockRotation) {
			GameObject db = Instantiate (dumbBullet, transform.position,Quaternion.identity);
			db.transform.localScale = transform.localScale;
			ui.enemyShoot.Play ();
		}
	}

	//Class
}
