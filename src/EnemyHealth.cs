/*
 * Tracks an enemy's health, scales its bar and handles death: stat counts, the death animation,
 * and coin drops and delayed removal for non-bosses. decreaseEnemyHealth is the entry point. It
 * can also play a flinch and briefly pause EnemyController movement through StopMovement. Archers
 * are linked to EnemyArcher, so their bow and arm are hidden and their Update halts on death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyHealth : MonoBehaviour {

	public float max_EHealth;
	[HideInInspector]
	public float current_EHealth;

	public GameObject EhealthBar;
	public GameObject healthBar;
	public GameObject healthBackground;
	public GameObject[] Enemies;
	public GameObject coin;
	public GameObject boss;
	public GameObject bloodParticle;
	Animator anim;
	EnemyController enemyBhvr;
	EnemyArcher enemyArcher;
	public bool archer;

	GameObject player;
	StatManager sm;
	// Use this for initialization
	void Start () {
		Enemies = GameObject.FindGameObjectsWithTag("Enemy01");
		current_EHealth = max_EHealth;
		anim = gameObject.GetComponent <Animator>();
		enemyBhvr = GetComponent<EnemyController>();
		if (archer)
			enemyArcher = GetComponent<EnemyArcher> ();
		player = FindObjectOfType <PlayerBehaviour>().gameObject;
		sm = FindObjectOfType <StatManager>();
	}

	// Update is called once per frame
	void Update () {
		if (boss == false)
			flipEnemyHealth();
	}

	/// <summary>
	/// Mirrors the health bar only when scale is exactly (-1, 1, 1) or (1, 1, 1); any other scale
	/// leaves the bar unchanged.
	/// </summary>
	public void flipEnemyHealth(){
		foreach(GameObject x in Enemies){
			if (transform.localScale == new Vector3(-1f, 1f, 1f)){
				healthBar.transform.localScale = new Vector3(-1f, 1f, 1);
			}
			if (transform.localScale == new Vector3(1f,1f,1f)){
				healthBar.transform.localScale = new Vector3(1,1f, 1f);
			}
		}
	}

	public void decreaseEnemyHealth (float hitByPlayer, bool flinch = false) {
		Instantiate (bloodParticle, transform.position, Quaternion.identity);
		current_EHealth -= hitByPlayer;
		// With max 100, health 30 and a hit of 50, the ratio is -0.2 and is clamped to 0, so the
		// bar scale never goes negative.
		float currentHealthPct = current_EHealth / max_EHealth;
		if (currentHealthPct < 0)
			currentHealthPct = 0;
		SetHealthBar (currentHealthPct);
		if (current_EHealth <=0 ){
			gameObject.layer = 11;
			if (boss == false){
				if (archer)
					sm.AddArcherCnt ();
				else
					sm.AddMeleeCnt ();
				Destroy (gameObject, 1.5f);
			}
			anim.SetInteger ("State", 2);
			if (archer) {
				enemyArcher.arm.gameObject.SetActive (false);
				enemyArcher.bow.gameObject.SetActive (false);
				enemyArcher.dead = true;
			}
			if (boss == false) {
				if (archer == false) 
					for (int i = 0; i < 3; i++)
						Instantiate (coin, transform.position + new Vector3 (i*.5f, 0, 0), Quaternion.identity);
				// This loop is outside the archer check, so non-archers drop eight coins (three,
				// then five, spaced 0.5 apart from the enemy) and archers drop five.
				for (int x = 0; x < 5; x++) 
					Instantiate (coin, transform.position + new Vector3 (x*.5f, 0, 0), Quaternion.identity);
			}
		}
		if (flinch && !archer && !boss) {
			if (player.transform.position.x <= transform.position.x)
				anim.SetTrigger ("FlinchTriggerFront");
			else
				anim.SetTrigger ("FlinchTriggerBack");
			StartCoroutine (StopMovement (.917f));
		}
	}

	/// <summary>
	/// Does nothing without an EnemyController; otherwise movement is blocked for the given time.
	/// </summary>
	IEnumerator StopMovement (float time) {
		if (enemyBhvr != null) {
			enemyBhvr.unableToMove = true;
			yield return new WaitForSeconds(time);
			enemyBhvr.unableToMove = false;
		}
	}


	private void SetHealthBar(float healthPct) {
		EhealthBar.transform.localScale = new Vector3(healthPct, EhealthBar.transform.localScale.y, EhealthBar.transform.localScale.z);
	}



} // Class
