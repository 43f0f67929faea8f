/*
 * Drives a rocket-firing enemy. Each soldier claims a random free spot out of twelve tagged deck
 * spots, walks its model there, then faces the Player-tagged object and fires a rocket copy every
 * ten seconds. Start sets up the shared vacancy table, the animation wrap modes and the claimed
 * spot. Update steers the model and, once it is within attackDist, calls Attack, which starts the
 * repeating Anim fire cycle one time. Anim clones the Rocket child of the launcher object found by
 * name, pushes the clone with a force and schedules HideRocket to destroy it. The static vacancy
 * table and the isRocketFire flag are shared by all soldiers and with RocketCollision, and
 * OnDestroy gives the claimed spot back.
 */
using System;
using UnityEngine;

[Serializable]
public class RocketSoldierAI : MonoBehaviour
{
    /// <summary>
    /// Update compares this with the model's distance to its claimed spot; with 0.5 the model walks
    /// until it is within half a unit, then attacks.
    /// </summary>
    public float attackDist = 0.5f;
    /// <summary>
    /// Holds the localSpeed value saved in Start; Update sets localSpeed to 0 while attacking and
    /// restores it from here when the soldier is away from its spot.
    /// </summary>
    private float tempspeed;
    public float localSpeed = 9;
    public AnimationClip moveAnim;
    public AnimationClip attackAnim;
    public AnimationClip dieAnim;
    public AnimationClip IdleAnim;
    
    private GameObject rocket;
    private GameObject rocketObject;
    private GameObject prefebRL;
    public GameObject rocketPostion;
    
    public AudioClip zombieFootStep;
    public AudioClip zombieAttack1;
    public AudioClip zombieAttack2;
    
    public Transform target;
    public Transform model;
    public Transform player;
    
    private bool isZombieHit = false;
    private bool isZombieRun = false;
    [NonSerialized]
    public static bool isZombieHitPlayer = false;
    
    private bool isRocketInstantiate;
    /// <summary>
    /// Set once Anim has given the Rocket child a Rigidbody and a BoxCollider, so later fire cycles
    /// reuse them and do not add a second pair.
    /// </summary>
    private bool isRigidBodyAdd;
    /// <summary>
    /// Shared by every soldier: RocketCollision sets it true when a rocket touches the collider
    /// tagged tagMyFPS, and Anim clears it while this soldier's die animation plays.
    /// </summary>
    [NonSerialized] public static bool isRocketFire = false;
    
    private bool isAttackAnimationStart = false;

    public Transform[] standingLocationOnDeck;
    /// <summary>
    /// Static and shared by all rocket soldiers; the first Start makes it all true, and a spot
    /// stays taken until its soldier is destroyed.
    /// </summary>
    [NonSerialized] public static bool[] islocationVacantOnDeck;
    public Vector3 locationOnDeck;
    /// <summary>
    /// Slot of the claimed spot in the vacancy table; it stays -1 when no spot position matches,
    /// and then OnDestroy frees nothing.
    /// </summary>
    private int locationIndexOnDeck = -1;
    
    public int health = 100;
    public bool dieOnce = false;

    public RocketSoldierAI() { }

    public virtual void Start()
    {
        health = 100;
        dieOnce = false;
        
        // Only the first soldier to start allocates the table; later soldiers reuse it, so spots
        // claimed by soldiers that are still alive stay marked.
        if (islocationVacantOnDeck == null)
            InitializeLocationVacancy();
        
        tempspeed = localSpeed;
        
        // Walking loops, while attack and idle play once per Play call.
        model.animation[moveAnim.name].wrapMode = WrapMode.Loop;
        model.animation[attackAnim.name].wrapMode = WrapMode.Once;
        model.animation[IdleAnim.name].wrapMode = WrapMode.Once;
        
        // Sets the Rocket child's trail time to 0 so no trail shows before the first shot; Anim
        // raises it to 0.3 when it arms the rocket. The launcher clone must already exist in the
        // scene, or Find returns null and the next call throws.
        var componentTransform = GameObject.Find("PrefabEnemyRocketLauncher(Clone)").GetComponentsInChildren<Transform>();
        foreach (Transform tran in componentTransform)
            if(tran.gameObject.name == "Rocket")
                tran.gameObject.GetComponent<TrailRenderer>().time = 0;

        locationOnDeck = GetRandomStandingLocationOnDeck();
        // The index is found again by matching positions so that OnDestroy can free the spot; if
        // two spots share a position, the first one is returned.
        locationIndexOnDeck = Array.FindIndex(standingLocationOnDeck, spot => spot.position.Equals(locationOnDeck));
    }

    public virtual void OnDestroy()
    {
        if (locationIndexOnDeck >= 0)
            islocationVacantOnDeck[locationIndexOnDeck] = true;
    }

    public virtual void Update()
    {
        if (Vector3.Distance(model.position, locationOnDeck) > attackDist)
        {
            // While the dying animation plays, the walk loop is stopped and the model neither
            // turns nor moves.
            if (model.transform.animation.IsPlaying("MRG_Daying_squat"))
                model.animation.Stop(moveAnim.name);
            else
            {
                isZombieHitPlayer = false;

                // Turns a fraction of the remaining angle each frame: at 60 fps the rate is about
                // 0.15. The next line then keeps only the yaw.
                model.rotation = Quaternion.Slerp(model.rotation,
                    Quaternion.LookRotation(locationOnDeck - model.position), Time.deltaTime * 9);
                model.eulerAngles = new Vector3(0, model.eulerAngles.y, 0);

                // Moves localSpeed units per second along the model's forward axis, so the default
                // of 9 covers 0.15 units in a 60 fps frame.
                Vector3 localDirection = model.TransformDirection(0, 0, localSpeed);
                rigidbody.MovePosition(rigidbody.position + localDirection * Time.deltaTime);

                model.animation.Play(moveAnim.name);
                
                // The footstep plays a single time, 0.1 s after the soldier first moves, because
                // the flag stays set afterwards.
                if (!isZombieRun)
                {
                    isZombieRun = true;
                    Invoke("ZombieRun", 0.1f);
                }
            }
        }

        if (Vector3.Distance(model.position, locationOnDeck) <= attackDist)
        {
            target = GameObject.FindGameObjectWithTag("Player").transform;
            localSpeed = 0;

            Attack();
            
            rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        }
        else{
            // Layer -1 puts the attack clip below the walk clip while the soldier is away from its
            // spot.
            model.animation[attackAnim.name].layer = -1;
            localSpeed = tempspeed;
        }
    }

    public virtual void HideRocket()
    {
        UnityEngine.Object.Destroy(prefebRL);
    }

    public virtual void Attack()
    {
        Vector3 direction = target.position - transform.position;
        // Doubling the direction does not change LookRotation; zeroing x and z leaves only the y
        // and w parts of the quaternion.
        Quaternion targetRotation = Quaternion.LookRotation(direction * 2);
        targetRotation.x = 0;
        targetRotation.z = 0;

        transform.rotation = targetRotation;
        
        if (!isAttackAnimationStart)
        {
            // Fires at once and then every 10 seconds; the flag keeps later frames from starting
            // further repeats.
            InvokeRepeating("Anim", 0, 10);
            isAttackAnimationStart = true;
        }
    }

    public virtual void ZombieHitPlayer()
    {
        // The integer Range leaves out its upper bound, so each of the two attack clips is picked
        // with even odds.
        int zombieRandom = UnityEngine.Random.Range(0, 2);
        if (zombieRandom == 0) GetComponent<AudioSource>().PlayOneShot(zombieAttack1, 2);
        else GetComponent<AudioSource>().PlayOneShot(zombieAttack2, 2);
    }

    public virtual void ZombieRun()
    {
        GetComponent<AudioSource>().PlayOneShot(zombieFootStep, 5);
    }
    
    public virtual void Anim()
    {
        // A dying soldier clears the shared fire flag and does not fire.
        if (transform.animation.IsPlaying(dieAnim.name))
            isRocketFire = false;
        else
        {
            var componentTransform = GameObject.Find("PrefabEnemyRocketLauncher(Clone)").GetComponentsInChildren<Transform>();
            foreach (Transform tran in componentTransform)
            {
                if (tran.gameObject.name == "Rocket")
                {
                    tran.gameObject.active = true;
                    // The first shot arms the source rocket: mass 2, no gravity, tag Rocket and a
                    // 0.3 s trail. Clones copy these components.
                    if (!isRigidBodyAdd)
                    {
                        tran.gameObject.AddComponent<Rigidbody>();
                        tran.gameObject.AddComponent<BoxCollider>();
                        tran.gameObject.tag = "Rocket";
                        tran.rigidbody.mass = 2;
                        tran.rigidbody.useGravity = false;
                        tran.gameObject.GetComponent<TrailRenderer>().time = 0.3f;
                        isRigidBodyAdd = true;
                    }
                    if (!isRocketInstantiate)
                    {
                        rocketObject = tran.gameObject;
                        // The scale is set on the source before it is cloned, so the clone starts
                        // at this size.
                        rocketObject.transform.localScale = new Vector3(0.5f, 0.4f, 0.3f);
                        prefebRL = (GameObject) UnityEngine.Object.Instantiate(
                            rocketObject,
                            rocketPostion.transform.position,
                            rocketPostion.transform.rotation);

                        if (prefebRL.rigidbody)
                        {
                            // The force is given in the soldier's local space (10 to the left, 100
                            // up, 500 forward) and turned into world space by TransformDirection.
                            prefebRL.rigidbody.AddForce(transform.TransformDirection(new Vector3(-10, 100, 500)));
                            model.animation.Stop(moveAnim.name);
                            // Layer 2 lets the attack clip override the walk clip.
                            model.animation[attackAnim.name].layer = 2;
                            model.animation.Play(attackAnim.name);
                            // Two seconds later HideRocket destroys this copy.
                            Invoke("HideRocket", 2);
                        }
                        else
                            UnityEngine.Object.Destroy(prefebRL.gameObject);
                    }
                    // Parks the source Rocket 100 units along each local axis, so only the clone
                    // is seen in flight.
                    tran.gameObject.transform.localPosition = new Vector3(100, 100.294334f, 100);
                }
            }
        }
    }
    
    /// <summary>
    /// Reads the twelve spots from the tags tagESP1 to tagESP12 on every call, so the array needs
    /// at least twelve slots and every tag must exist. It gathers the indexes of vacant spots into
    /// listToChoose, with listIndex ending at their count minus one, picks one at random, marks it
    /// taken and returns its position. Example: if spots 2, 5 and 9 are vacant, listIndex ends at
    /// 2, Range(0, 3) gives 0 to 2, and a roll of 1 claims spot 5.
    /// </summary>
    public virtual Vector3 GetRandomStandingLocationOnDeck()
    {
        var isLocationAvailable = true;

        standingLocationOnDeck[0] = GameObject.FindGameObjectWithTag("tagESP1").gameObject.transform;
        standingLocationOnDeck[1] = GameObject.FindGameObjectWithTag("tagESP2").gameObject.transform;
        standingLocationOnDeck[2] = GameObject.FindGameObjectWithTag("tagESP3").gameObject.transform;
        standingLocationOnDeck[3] = GameObject.FindGameObjectWithTag("tagESP4").gameObject.transform;
        standingLocationOnDeck[4] = GameObject.FindGameObjectWithTag("tagESP5").gameObject.transform;
        standingLocationOnDeck[5] = GameObject.FindGameObjectWithTag("tagESP6").gameObject.transform;
        standingLocationOnDeck[6] = GameObject.FindGameObjectWithTag("tagESP7").gameObject.transform;
        standingLocationOnDeck[7] = GameObject.FindGameObjectWithTag("tagESP8").gameObject.transform;
        standingLocationOnDeck[8] = GameObject.FindGameObjectWithTag("tagESP9").gameObject.transform;
        standingLocationOnDeck[9] = GameObject.FindGameObjectWithTag("tagESP10").gameObject.transform;
        standingLocationOnDeck[10] = GameObject.FindGameObjectWithTag("tagESP11").gameObject.transform;
        standingLocationOnDeck[11] = GameObject.FindGameObjectWithTag("tagESP12").gameObject.transform;

        var listToChoose = new int[12];
        var listIndex = -1;

        for (var i = 0; i < standingLocationOnDeck.Length; i++)
        {
            if (islocationVacantOnDeck[i] == isLocationAvailable)
            {
                listIndex++;
                listToChoose[listIndex] = i;
            }
        }

        Vector3 standingLocation;

        if (listIndex == 0)
        {
            islocationVacantOnDeck[listToChoose[0]] = false;
            standingLocation = standingLocationOnDeck[listToChoose[0]].position;
        }
        else
        {
            // The integer Range leaves out its upper bound, so listIndex + 1 lets every collected
            // spot be chosen.
            var randomItem = UnityEngine.Random.Range(0, listIndex + 1);
            islocationVacantOnDeck[listToChoose[randomItem]] = false;
            standingLocation = standingLocationOnDeck[listToChoose[randomItem]].position;
        }
        return standingLocation;
    }

    public virtual void InitializeLocationVacancy()
    {
        // Twelve entries to match the twelve tags, all marked vacant.
        islocationVacantOnDeck = new bool[12];

        for (var i = 0; i < 12; i++)
        {
            islocationVacantOnDeck[i] = true;
        }
    }

    public virtual void Main() {}
}
