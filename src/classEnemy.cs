/*
 * Drives one enemy sprite in a shooting game: sprite-sheet animation chosen by frameNumber,
 * sliding in and out of shelter, walking between two points, firing volleys from a pool of five
 * bullet objects, then dying, fading out and possibly respawning. Update turns frameNumber into a
 * texture offset every frame and, once the shared classGun.alarm flag is set, starts Alarm, which
 * after engageDelay launches Fire together with Engage or EngageMoving. These coroutines run side
 * by side and coordinate only through flags such as isHidden, isDead and isInLeftShelter, so
 * hiding or dying silences Fire without ending its loop. HasBeenShot leads to Death, then
 * Disappear, then optionally Respawn.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class classEnemy : MonoBehaviour
{
    /// <summary>
    /// Index of the sheet cell to show; Update multiplies it by baseTileX to get the texture
    /// offset.
    /// </summary>
    public float frameNumber;
    /// <summary>
    /// -1 when isLeft, otherwise +1; it multiplies hideDelta so the shelter slide runs in the
    /// mirrored direction for left-facing enemies.
    /// </summary>
    [HideInInspector] public float setSign;
    [HideInInspector] public bool isAlarm;
    [HideInInspector] public float baseTileX;
    [HideInInspector] public float baseTileY;
    [HideInInspector] public float baseOffsetX;
    [HideInInspector] public float baseOffsetY;
    [HideInInspector] public bool isDead;
    [HideInInspector] public bool triggerOn;
    [HideInInspector] public Vector3 initialPos;
    /// <summary>
    /// Holds the world y of ColliderBody in [0] and ColliderHead in [1], taken in Start; Respawn
    /// restores them because Hide and Unhide shift both colliders by colliderDelta per frame.
    /// </summary>
    [HideInInspector] public Vector2 colliderInitialPos;
    [HideInInspector] public bool isInFirePose;
    [HideInInspector] public bool driverHidden;
    [HideInInspector] public classEnemyShotFlash childFlashScript;
    [HideInInspector] public classHostage childHostageScript;
    [HideInInspector] public float moveSpeed;
    /// <summary>
    /// Start writes indices 0 to 4 without allocating, so the array must already hold at least five
    /// elements.
    /// </summary>
    public classEnemyBullet[] bulletScript;
    public float moveSpeedDefined;
    public bool isHidden;
    public bool hasHostage;
    public bool hasBloodSplash;
    public bool isDriver;
    public bool isInCar;
    public bool isRespawning;
    public float respawnTime;
    [HideInInspector] public int respawnNumber;
    public int respawnNumberMax;
    public float engageDelay;
    /// <summary>
    /// Engage and EngageMoving act only when Random.Range over this range is at least 0; for
    /// example -1 to 3 gives roughly a three-in-four chance at each two-second check.
    /// </summary>
    public float engageRndLower;
    public float engageRndUpper;
    public bool isLeft;
    public bool hasShelter;
    public bool isVisibleToOthers;
    public bool isMoving;
    public bool isInLeftShelter;
    public AudioClip soundEnemyFire;
    public GameObject enemyBullet;
    public GameObject bulletBody;
    public Vector2[] flashPosition;
    public Vector3 muzzlePosition;
    public float spriteDimension;
    public float frameDelayHide;
    public float frameDelayDeath;
    /// <summary>
    /// x is the first and y the last frame of the hide animation; Unhide plays it forward and Hide
    /// plays it backward.
    /// </summary>
    public Vector2 hideFrames;
    public float hideDelta;
    public float moveDelta;
    public float colliderDelta;
    public Vector2 deathFrames;
    /// <summary>
    /// Round-robin index into bulletScript, wrapped back to 0 at 5 by Zalp.
    /// </summary>
    public int bulletsOrder;
    public int once;
    /// <summary>
    /// Accumulates the walking animation in fractional frames; Update rounds it into frameNumber.
    /// </summary>
    public float frameNumberFloat;
    
    public void Start()
    {
        // The bullet pool is found by child name, so the prefab needs children EnemyBullets1 to
        // EnemyBullets5.
        bulletScript[0] = transform.Find("EnemyBullets1").GetComponent<classEnemyBullet>();
        bulletScript[1] = transform.Find("EnemyBullets2").GetComponent<classEnemyBullet>();
        bulletScript[2] = transform.Find("EnemyBullets3").GetComponent<classEnemyBullet>();
        bulletScript[3] = transform.Find("EnemyBullets4").GetComponent<classEnemyBullet>();
        bulletScript[4] = transform.Find("EnemyBullets5").GetComponent<classEnemyBullet>();
        
        
        colliderInitialPos[0] = transform.Find("ColliderBody").position.y;
        colliderInitialPos[1] = transform.Find("ColliderHead").position.y;
        
        // Blood starts fully transparent; Death raises its alpha to 1.
        if (hasBloodSplash)
        {
            var Blood = transform.Find("Blood");
            Color colorBlood = Blood.GetComponent<Renderer>().material.color;
            colorBlood.a = 0;
            Blood.GetComponent<Renderer>().material.color = colorBlood;    
        }    
        
        
        if (isLeft) setSign = -1; else setSign = +1;
        childFlashScript = (classEnemyShotFlash)GetComponentInChildren(typeof(classEnemyShotFlash));
        childHostageScript = (classHostage)GetComponentInChildren(typeof(classHostage));

        // spriteDimension is the number of cells per row and column, so a value of 8 gives a tile
        // of 0.125 and the material shows one eighth of the sheet in each direction.
        baseTileX = 1/spriteDimension;
        baseTileY = 1/spriteDimension;

        GetComponent<Renderer>().material.SetTextureScale ("_MainTex", new Vector2(baseTileX, baseTileY));
        
        // Anchor for the walking range in MovingLeft and MovingRight and for the reset position in
        // Respawn.
        initialPos = transform.position;
        
    }
    
    public void HasBeenShot()
    {
        // Only enemies flagged as visible to others raise the shared alarm when hit.
        if (this.isVisibleToOthers) classGun.alarm = true;
        if (!isDead) StartCoroutine(this.Death());

    }
    
    public void AlarmForDriver()
    {
        // driverHidden is set as DriverHide begins, so repeated alarms play the hide animation
        // only once.
        if (!this.isDead && !driverHidden) StartCoroutine(this.DriverHide());
    }
    
    public IEnumerator Alarm()
    {
            // Drivers never shoot or engage; they react only through AlarmForDriver.
            if (!this.isDriver)
            {
                if (!this.isMoving)
                {
                    // If the enemy is dead once the delay ends, once goes back to 0 so the next
                    // Update starts Alarm again; this repeats every engageDelay until a respawned
                    // enemy engages.
                    yield return new WaitForSeconds(this.engageDelay);
                    if (!this.isDead)
                    {
                        StartCoroutine(this.Fire());
                        StartCoroutine(this.Engage());
                    }
                    else this.once = 0;
                }
                else
                {
                    yield return new WaitForSeconds(this.engageDelay);
                    if (!this.isDead)
                    {
                        StartCoroutine(this.Fire());
                        StartCoroutine(this.EngageMoving());
                    }
                    else this.once = 0;
                }
            }

    }
    
    
    public IEnumerator EngageMoving()
    {
        while (true)
        {
            if (!isDead && Random.Range(engageRndLower,engageRndUpper) >= 0 )
            {
                // isInLeftShelter picks the direction, so the enemy alternates between its two end
                // points.
                if (!isInLeftShelter) StartCoroutine(this.MovingLeft()); else StartCoroutine(this.MovingRight());
            }
            yield return new WaitForSeconds(2);
        }
    }        


    public IEnumerator DriverHide()
    {
        this.driverHidden = true;

        if (isDriver)
        {
            // Plays the hide frames at 40 ms each without moving the sprite or its colliders.
            var i = hideFrames[0];
            while (i <= hideFrames[1])
            {
                this.frameNumber = i;
                yield return new WaitForSeconds(0.04f);
                i += 1;
            }
            
        }


    }        

    public IEnumerator Engage()
    {
        // An enemy without shelter is brought out once here; the loop below then never acts for it
        // because it requires hasShelter.
        if (!this.hasShelter) StartCoroutine(this.Unhide());
        while (true)
        {
            if (this.hasShelter && !this.isDead && Random.Range(this.engageRndLower, this.engageRndUpper) >= 0)
            {
                if (this.isHidden) StartCoroutine(this.Unhide()); else StartCoroutine(this.Hide());
            }
            yield return new WaitForSeconds(2);
        }
    }

    public IEnumerator Fire()
    {
        while (true)
        {
            // Random.Range(-4, 8) on integers returns -4 to 7, and 8 of those 12 values are at
            // least 0, so each one-second check fires a volley with a two-in-three chance while
            // alive, unhidden and the player has health.
            if (!this.isDead && classGun.health > 0 && Random.Range(-4, 8) >= 0 && !this.isHidden)
            {
                StartCoroutine(this.Zalp());
            }
            yield return new WaitForSeconds(1);
        }
    }

    public IEnumerator Zalp()
    {
        if (!classGun.gameStoped)
        {
            // The integer upper bound is exclusive, so a volley has 1 to 5 bullets.
            int numberOfBulletsRnd = Random.Range(1, 6);
            for (int n = 0; n < numberOfBulletsRnd; n++)
            {
                // If the enemy hides mid-volley, the remaining iterations pass without shooting or
                // waiting.
                if (!this.isHidden)
                {
                    StartCoroutine(this.childFlashScript.ShotFlash());
                    AudioSource.PlayClipAtPoint(this.soundEnemyFire, transform.position - new Vector3(0f, 0f, 60f));
                    // The slot at bulletsOrder is reused, so with five slots the sixth shot takes
                    // the first bullet back to the muzzle.
                    this.bulletScript[this.bulletsOrder].PutBulletToMuzzle();
                    this.bulletScript[this.bulletsOrder].bulletSpeed = 250f;
                    this.bulletsOrder++;
                    if (this.bulletsOrder >= 5) this.bulletsOrder = 0;
                    yield return new WaitForSeconds(0.09f);
                }
            }
        }
    }

    public void ShotBullet()
    {
        // Plays only the muzzle flash; no pool bullet is launched here.
        StartCoroutine(this.childFlashScript.ShotFlash());
        
    }
    
    public IEnumerator Unhide()
    {
        if (!classGun.gameStoped)
        {
            // The hostage is told to unhide even when the enemy is already out.
            if (this.hasHostage)
            {
                this.StartCoroutine(this.childHostageScript.HostageUnhide());
            }
            if (this.isHidden)
            {
                // Each step shifts the sprite by hideDelta times setSign in x and raises both
                // colliders by colliderDelta; with hideFrames (2, 5) there are four steps, a total
                // of 4 times hideDelta.
                float frame = this.hideFrames[0];
                while (frame <= this.hideFrames[1])
                {
                    var pos = transform.position;

                    pos.x = transform.position.x + (this.hideDelta * this.setSign);
                    transform.position = pos;
                    
                    var bodyPos = transform.Find("ColliderBody").position;
                    
                    bodyPos.y = transform.Find("ColliderBody").position.y + colliderDelta;
                    transform.Find("ColliderBody").position = bodyPos;
                    
                    var headPos = transform.Find("ColliderHead").position;
                    headPos.y = transform.Find("ColliderHead").position.y + colliderDelta;
                    transform.Find("ColliderHead").position = headPos;


                    this.frameNumber = frame;
                    yield return new WaitForSeconds(this.frameDelayHide);
                    frame++;
                }
                this.isHidden = false;
                // The muzzle position is read only after the fire pose is reached, when
                // EnemyShotSprite sits where the shots leave.
                this.muzzlePosition = transform.Find("EnemyShotSprite").position;
                this.isInFirePose = true;

            }
            // Colliders are enabled even if the enemy was already out, so a no-shelter enemy
            // becomes hittable here.
            transform.Find("ColliderHead").GetComponent<Collider>().enabled = true;
            transform.Find("ColliderBody").GetComponent<Collider>().enabled = true;
        }
    }

    public IEnumerator Hide()
    {
        if (!classGun.gameStoped)
        {
            if (this.hasHostage)
            {
                this.StartCoroutine(this.childHostageScript.HostageHide());
            }

            if (!this.isHidden)
            {
                // Flags and colliders change before the animation, so the enemy stops firing and
                // cannot be hit while it slides back.
                this.isHidden = true;
                this.isInFirePose = false;
                transform.Find("ColliderHead").GetComponent<Collider>().enabled = false;
                transform.Find("ColliderBody").GetComponent<Collider>().enabled = false;
                // Frames run backward with the opposite shifts, so a Hide after an Unhide returns
                // the sprite and colliders to where they started.
                var frame = this.hideFrames[1];
                while (frame >= this.hideFrames[0])
                {
                    var pos = transform.position;

                    pos.x = transform.position.x - (this.hideDelta * this.setSign);
                    transform.position = pos;
                    
                    var bodyPos = transform.Find("ColliderBody").position;
                    
                    bodyPos.y = transform.Find("ColliderBody").position.y - colliderDelta;
                    transform.Find("ColliderBody").position = bodyPos;
                    
                    var headPos = transform.Find("ColliderHead").position;
                    headPos.y = transform.Find("ColliderHead").position.y - colliderDelta;
                    transform.Find("ColliderHead").position = headPos;

                    this.frameNumber = frame;
                    yield return new WaitForSeconds(this.frameDelayHide);
                    frame--;
                }
            }
        }
    }
    
    public IEnumerator MovingLeft()
    {
        if (!classGun.gameStoped)
        {
            this.isHidden = false;
            // Runs until the sprite is moveDelta left of initialPos; Update applies moveSpeed only
            // when isMoving is set.
            while (initialPos[0] - transform.position.x < moveDelta)
            {
                if (!isDead) moveSpeed = -moveSpeedDefined;
                yield return null;
            } 
            // On arrival the enemy counts as sheltered, which stops Fire until MovingRight starts.
            moveSpeed = 0;
            this.isInLeftShelter = true;
            this.isHidden = true;
        }
    }
    
    public IEnumerator MovingRight()
    {
        if (!classGun.gameStoped)
        {
            this.isHidden = false;
            // Walks back until x reaches initialPos again.
            while (initialPos[0] - transform.position.x > 0)
            {
                if (!isDead) moveSpeed = moveSpeedDefined;
                yield return null;

            }
            moveSpeed = 0;
            this.isInLeftShelter = false;
            this.isHidden = true;
        }
    }

    public IEnumerator Death()
    {
        // Drivers are not counted in classGun.EnemyCount.
        if (!isDriver) classGun.EnemyCount++;
        if (this.hasHostage)
        {
            StartCoroutine(childHostageScript.HostageDown());
        }
        
        // A driver's parent must carry classEnemyCar; its death stops the car.
        if (isDriver) StartCoroutine(transform.parent.gameObject.GetComponent<classEnemyCar>().CarStop());

        
        if (hasBloodSplash)
        {
            var Blood = transform.Find("Blood");
            Color colorBlood = Blood.GetComponent<Renderer>().material.color;
            colorBlood.a = 1;
            Blood.GetComponent<Renderer>().material.color = colorBlood;    
        }    
        
        // Stops any walk in progress, since Update moves the enemy only while moveSpeed is
        // non-zero.
        this.moveSpeed = 0;
        if (!this.isDead)
        {
            this.isDead = true;
            var frame = this.deathFrames[0];

            while (frame <= this.deathFrames[1])
            {
                this.frameNumber = frame;
                yield return new WaitForSeconds(this.frameDelayDeath);
                frame++;
            }
            if (this.hasHostage)
            {
                this.StartCoroutine(this.childHostageScript.HostageHide());
            }
            // Colliders go off only after the death frames have played.
            transform.Find("ColliderHead").GetComponent<Collider>().enabled = false;
            transform.Find("ColliderBody").GetComponent<Collider>().enabled = false;

            this.StartCoroutine(this.Disappear());
        }
    }
    
    public IEnumerator Disappear()
    {
        // The corpse stays fully visible for three seconds before fading.
        yield return new WaitForSeconds(3);
            
        // 21 steps of 0.05 alpha at 0.1 s each, so an alpha of 1 drops to about -0.05, fully
        // transparent, in about 2.1 s.
        for (int i = 0; i <= 20; i++)
        {
            var color = GetComponent<Renderer>().material.color;
            color.a -= 0.05f;
            GetComponent<Renderer>().material.color = color;
            yield return new WaitForSeconds(0.1f);
        }
        // A driver that does not respawn is kept invisible instead of destroyed.
        if (this.isRespawning) StartCoroutine(Respawn()); else if (!isDriver) Destroy(this.gameObject);

    }
    
    public IEnumerator Respawn()
    {
        // Once respawnNumberMax is reached the enemy stays dead and transparent but is not
        // destroyed.
        if (this.respawnNumber < this.respawnNumberMax)
        {
            yield return new WaitForSeconds(respawnTime);

            // Puts the colliders back at their Start heights, undoing any colliderDelta shifts
            // left from hiding.
            var bodyPos = transform.Find("ColliderBody").position;
            bodyPos.y = colliderInitialPos[0];
            transform.Find("ColliderBody").position = bodyPos;
            
            var headPos = transform.Find("ColliderHead").position;
            headPos.y = colliderInitialPos[1];
            transform.Find("ColliderHead").position = headPos;
            
 
            this.transform.position = initialPos;
            this.frameNumber = 0;
            // Marked hidden, and dead until the short delay is over, so Fire does not shoot and a
            // restarted Alarm does not engage before the sprite becomes visible again; an enemy
            // without shelter, which Engage unhides only once, comes out again after it.
            this.isHidden = true;
            yield return new WaitForSeconds(0.2f);
            this.isDead = false;
            if (!this.hasShelter) this.isHidden = false;
            var color = GetComponent<Renderer>().material.color;
            color.a = 1f;
            GetComponent<Renderer>().material.color = color;
            this.respawnNumber++;
            // Colliders are enabled even for a sheltered enemy left hidden by the step above.
            transform.Find("ColliderHead").GetComponent<Collider>().enabled = true;
            transform.Find("ColliderBody").GetComponent<Collider>().enabled = true;
            if (this.hasHostage)
            {
                this.childHostageScript.HostageRespawn();
            }
        }
    }

    public void Update()
    {
        // The walking cycle is advanced only while actually moving, so standing enemies keep
        // whatever frame their coroutines set.
        if (isMoving && moveSpeed!=0)
        {
            var pos = transform.position;
            pos.x = transform.position.x + moveSpeed*Time.deltaTime;
            transform.position = pos;
            // Advances at 20 frames per second; frameNumber is reset once rounding reaches 9, so
            // the walk shows frames 0 to 8.
            frameNumberFloat += 20 * Time.deltaTime;
            frameNumber = Mathf.Round(frameNumberFloat);
            if (!(frameNumber < 9))
            {
                frameNumber = 0;
                frameNumberFloat = 0;
            }

        }


        // once latches after the first alarm so Alarm runs a single time per enemy, or again when it
        // found the enemy dead; enemies in a car never start it here and react through
        // AlarmForDriver instead.
        if (classGun.alarm && once == 0)
        {
            once = 1;
            if (!this.isInCar) StartCoroutine(this.Alarm());
        }
        
        // The whole part of offsetX becomes the row step; with spriteDimension 8 and frameNumber
        // 10, offsetX is 1.25 and offsetY is floor(1.25) times 0.125, which is 0.125.
        this.baseOffsetX = this.baseTileX * this.frameNumber;
        this.baseOffsetY = Mathf.Floor(this.baseOffsetX) * this.baseTileY;

        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(this.baseOffsetX, this.baseOffsetY));
        

    }
    
}
