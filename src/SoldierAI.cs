/*
 * Drives a close-range enemy. It walks its model toward player and, within attackDist, faces the
 * Player-tagged object, plays its attack with a short flame effect and raycasts toward the object
 * named Capsule, taking 0.04 from GameManager.MAX_HEALTH whenever the ray first hits a
 * Player-tagged collider. Update checks GameManager.isPause and then MAX_HEALTH before anything
 * else, so pausing stops all animation and health at or below zero leaves the soldier idle with
 * the EnemyFireSound object muted. Start mutes that sound and EnemySound unmutes it three seconds
 * later.
 */
using System;
using UnityEngine;

[Serializable]
public class SoldierAI : MonoBehaviour
{
    public float attackDist = 0.1f;
	public Transform player;
    public Transform target;
	public Transform checkHitByEnemy;
	
    public AnimationClip moveAnim;
    public AnimationClip attackAnim;
    public AnimationClip idleAnim;
    
    public AudioClip zombieFootStep;
    public AudioClip zombieAttack1;
    public AudioClip zombieAttack2;

	public Transform model;
	private float tempspeed;
	/// <summary>
	/// Holds the rigidbody constraints found in Start, restored when the player moves out of range
	/// after FreezeAll.
	/// </summary>
	private RigidbodyConstraints tempconstraints;
	public float localSpeed = 0.8f;
	public GameManager pauseCheck;
	
	public GameManager gameManager_var;
	public GameObject flame;
	public GameObject rocketPostion;
	
	public Transform posGo;

    public SoldierAI() { }
    
    public virtual void Start()
	{
        tempspeed = localSpeed;
        tempconstraints = rigidbody.constraints;
        model.animation[moveAnim.name].wrapMode = WrapMode.Loop;
        model.animation[attackAnim.name].wrapMode = WrapMode.Once;
		
        Invoke("EnemySound", 3);
        GameObject.Find("EnemyFireSound").audio.mute = true;	
	}

	public virtual void Update()
	{		
		if(GameManager.isPause){
			model.animation.Stop();
		}
		else if(GameManager.MAX_HEALTH <= 0)
		{
		model.animation.Play(idleAnim.name);
		GameObject.Find("EnemyFireSound").audio.mute = true;
		}
		else
		{
					
			// Walking is skipped while any of the three dying clips plays.
			if (Vector3.Distance(model.position, player.position) > attackDist)
			{
				

				if (model.transform.animation.IsPlaying("Daying_on_belt") || model.transform.animation.IsPlaying("MRG_Daying_squat") || model.transform.animation.IsPlaying("Daying_squat"))
					model.animation.Stop(moveAnim.name);
				else
				{
					model.rotation = Quaternion.Slerp(model.rotation,
						Quaternion.LookRotation(player.position - model.position), Time.deltaTime * 9);
					model.eulerAngles = new Vector3(0, model.eulerAngles.y, 0);
					// At the default speed of 0.8 units per second, the model covers about 0.013
					// units in a 60 fps frame.
					Vector3 localDirection = model.TransformDirection(0, 0, localSpeed);
					rigidbody.MovePosition(rigidbody.position + localDirection * Time.deltaTime);

					model.animation.Play(moveAnim.name);
				
				}
			}
			
			if (Vector3.Distance(model.position, player.position) <= attackDist)
			{
				 

				target = GameObject.FindGameObjectWithTag("Player").transform;

				Vector3 direction = target.position - transform.position;
				Quaternion targetRotation = Quaternion.LookRotation(direction * 2);
				checkHitByEnemy = GameObject.Find("Capsule").transform;
				targetRotation.x = 0;
				targetRotation.z = 0;

				transform.rotation = targetRotation;

				localSpeed = 0;
				Attack();
				// Freezing the rigidbody keeps physics from pushing the soldier while it attacks;
				// the else branch below restores the saved constraints.
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			} 
			else
			{
				
				model.animation[attackAnim.name].layer = -1;
				localSpeed = tempspeed;
				rigidbody.constraints = tempconstraints;
			}
			
		}
		
	}

    public virtual void Attack()
	{
		GameObject prefabAttackEffect = null; 
		// A new flame appears only when neither the attack clip nor a dying clip is playing, so
		// there is at most one flame per attack swing.
		if (model.animation.IsPlaying(attackAnim.name) == false 
            && model.animation.IsPlaying("Daying_on_belt") == false 
            && model.animation.IsPlaying("MRG_Daying_squat") == false 
            && model.animation.IsPlaying("Daying_squat") == false )
		{
			prefabAttackEffect = (GameObject) UnityEngine.Object.Instantiate(flame, posGo.transform.position,
			posGo.transform.rotation);
		}

        model.animation[attackAnim.name].layer = 1;
        model.animation.Play(attackAnim.name);
        // The flame copy is removed 0.07 s after it appears.
        UnityEngine.Object.Destroy(prefabAttackEffect, 0.07f);
        animation.CrossFade(idleAnim.name, 0.2f);
		model.animation.Stop(idleAnim.name);

		Vector3 direction = checkHitByEnemy.transform.position - transform.position;
		RaycastHit hit = default(RaycastHit);
		
		int zombieRandom = UnityEngine.Random.Range(0,5);
		
		// The ray runs from this soldier toward Capsule, and only the first collider it meets
		// counts, so anything in between blocks the hit.
		if (Physics.Raycast(transform.position, direction, out hit))
		{
			if (hit.collider.tag == "Player")
			{
				
				// Attack runs every frame while in range, so at 60 fps an unbroken line of hits
				// costs about 2.4 health per second.
				GameManager.MAX_HEALTH -= 0.04f;
				var incomingVec = hit.point - transform.position;
				var reflectVec = UnityEngine.Vector3.Reflect(incomingVec, hit.normal);
				// These lines are drawn only in the editor's Scene view, to show the ray and its
				// reflection.
				Debug.DrawLine(transform.position, hit.point, Color.red);
				Debug.DrawRay(hit.point, reflectVec, Color.green);
				
			}
		}
	}

	public virtual void EnemySound()
	{
		GameObject.Find("EnemyFireSound").audio.mute =  false;
	}

	public virtual void Main() {}
}
