/*
 * A three-phase boss. Each frame, CheckDistance picks IDLE, MOVING or ATTACKING from the distance
 * to the player; Update aims at the player and feeds the animator, and FixedUpdate moves the body
 * or calls Attack. Attack dispatches on the phase, which TakeDamage sets from the remaining health
 * ratio: phase 1 slams, while phases 2 and 3 pick bullet-pattern coroutines at random. The shared
 * alreadyStarted flag blocks a new pattern until Cooldown clears it, and Cooldown's COOLDOWN state
 * also stops CheckDistance from changing the state. Timed patterns share nextFire as their loop
 * marker and fire through SpawnBullet or SpawnTripleBullets at firePoint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinalBoss : Enemy
{
    /// <summary>
    /// Outer reaction range for CheckDistance: beyond it the boss goes IDLE. While under 30, each
    /// phase-1 approach adds 5 (20 becomes 25, then 30, then stays); phase-2 hits set it to 40.
    /// </summary>
    [SerializeField] private int _minDist = 45;
    /// <summary>
    /// Inner range: closer than this, phase 1 attacks instead of moving, and the phase 2 and 3
    /// deciders choose from their close-range options.
    /// </summary>
    [SerializeField] private int _maxDist = 5;
    
    private Vector2 _movement;

    /// <summary>
    /// Added to Time.time to set nextFire on each shot of a timed loop; the actual wait between
    /// shots comes from each loop's own WaitForSeconds.
    /// </summary>
    private float fireRate = 0.25f;

    /// <summary>
    /// Current fight phase, 1 to 3; Start sets 1 and TakeDamage changes it from the health ratio.
    /// </summary>
    private int phase;

    public Transform pos;
    public Collider2D slamRange;
    /// <summary>
    /// True from the start of a slam or pattern until Cooldown ends, so the repeated Attack calls
    /// from FixedUpdate launch only one at a time.
    /// </summary>
    private bool alreadyStarted;

    public Transform firePoint;
    public Bullet BulletInstance;
    /// <summary>
    /// End marker shared by the timed loops: each runs while nextFire is below its end time and
    /// sets it back to 0 when done, so the next loop can start.
    /// </summary>
    private float nextFire;

    /// <summary>
    /// Frame time copied in Update so the wave patterns' coroutines can advance their sway offsets.
    /// </summary>
    private float deltaTime;

    private Animator animator;

    // Start is called before the first frame update
    public override void Start()
    {
        // base.Start fetches the rigidbody, renderer, player and materials; this boss then sets
        // its own health and starting phase.
        base.Start();
        animator = GetComponent<Animator>();
        CurrentHealth = MaxHealth;
        phase = 1;

        // Falls back to 500 health when MaxHealth was left at zero or below, for the phase ratios
        // too.
        if (CurrentHealth <= 0)
        {
            CurrentHealth = MaxHealth = 500;
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Runs first so the switch below acts on the state chosen from this frame's distance.
        CheckDistance();

        // MOVING and ATTACKING both re-aim _movement at the player; in every other state it keeps
        // its last value.
        switch (State)
        {
            case State.DEAD:
                OnDeath();
                break;
            case State.MOVING:
                CalcMovement();
                break;
            case State.ATTACKING:
                CalcMovement();
                break;
            case State.COOLDOWN:
                break;
        }

        // Stored for the wave coroutines, which read it on each shot.
        deltaTime = Time.deltaTime;
        Debug.Log(_movement.sqrMagnitude);
        // _movement is a unit vector once CalcMovement has run, so Speed is 1 while it points
        // somewhere, and 0 if it was never set or is zero.
        animator.SetFloat("Speed", _movement.sqrMagnitude);
        animator.SetFloat("Horizontal", _movement.x);
    }

    void FixedUpdate()
    {
        // Only MOVING moves the body. ATTACKING calls Attack on every physics step and relies on
        // alreadyStarted so patterns are not restarted. Inside FixedUpdate, Move's Time.deltaTime
        // equals the fixed step.
        switch (State)
        {
            case State.DEAD:
                OnDeath();
                return;

            case State.MOVING:
                Move(_movement);
                return;

            case State.ATTACKING:
                Attack();
                return;
        }
    }

    public override void Attack()
    {
        // Phase 1 only slams; phases 2 and 3 leave the choice to their deciders.
        switch (phase)
        {
            case 1:
                if (!alreadyStarted)
                {
                    StartCoroutine(Slam());
                }
                break;
            
            case 2:
                Phase2Decide();
                break;

            case 3:
                Phase3Decide();
                break;
        }
    }

    public override void CalcMovement()
    {
        // Unit direction from the boss to the player, read by Move and the animator.
        Vector3 direction = Player.transform.position - transform.position;
        direction.Normalize();
        _movement = direction;
    }

    public void CheckDistance()
    {
        // DEAD and COOLDOWN are left untouched. With the defaults 45 and 5 in phase 1: at distance
        // 10 the boss moves, at 4 it attacks, and at 50 it idles. From phase 2 on, any distance
        // within _minDist gives ATTACKING, so the boss stops chasing.
        if (State != State.DEAD && State != State.COOLDOWN)
        {
            float distance = Vector2.Distance(transform.position, Player.transform.position);

            if (distance <= _minDist)
            {
                if (distance > _maxDist && phase == 1)
                {
                    State = State.MOVING;

                    _minDist = _minDist < 30 ? _minDist + 5 : _minDist;
                }
                else
                    State = State.ATTACKING;
            }
            else
            {
                State = State.IDLE;
            }
        }
    }

    public override void TakeDamage(float damage)
    {
        // Unlike the base method, there is no knockback; instead the remaining health ratio picks
        // the phase. With MaxHealth 500: 100 damage leaves 400 (0.8, phase 1), 150 more leaves 250
        // (0.5, phase 2), and 150 more leaves 100 (0.2, phase 3).
        if (State != State.DAMAGED)
        {
            State = State.DAMAGED;

            if (ArmorModifier > 0)
            {
                // ArmorModifier is a percentage: 100 damage against 20 armor removes 80.
                CurrentHealth -= damage * (1 - (ArmorModifier / 100));
            }
            else
            {
                CurrentHealth -= damage;
            }

            if (CurrentHealth / MaxHealth > 0.75f)
            {
                phase = 1;
            }
            else if (CurrentHealth / MaxHealth <= 0.75f && CurrentHealth / MaxHealth > 0.25f)
            {
                phase = 2;
                // Every hit in the phase-2 range moves the boss back to pos and sets _minDist to
                // 40.
                transform.position = pos.position;

                _minDist = 40;
            }
            else if (CurrentHealth / MaxHealth <= 0.25f && CurrentHealth / MaxHealth > 0.0f)
            {
                // Only the hit that begins phase 3 toggles the spikes.
                if (phase != 3)
                    toggleSpikes();

                phase = 3;
            }
            else if (CurrentHealth <= 0)
            {
                // Update and FixedUpdate act on DEAD by calling OnDeath.
                State = State.DEAD;
            }

            // Flashes the sprite, then sets MOVING after FlashDuration, which reopens the DAMAGED
            // check above.
            StartCoroutine(nameof(DamageTaken));
        }
    }

    public IEnumerator Slam()
    {
        // Plays the Slam animation and enables slamRange for half a second. Cooldown(1.5) then
        // keeps alreadyStarted set, so a slam takes about two seconds in all.
        alreadyStarted = true;
        animator.Play("Slam");
        slamRange.enabled = true;

        yield return new WaitForSeconds(.5f);

        slamRange.enabled = false;

        StartCoroutine(Cooldown(1.5f));

        yield return null;
    }

    private void Phase2Decide()
    {
        if (!alreadyStarted)
        {
            // System.Random.Next excludes its upper bound, so decision1 is 1–9, decision2 is 1–2
            // and decision3 is 1–3.
            var rnd = new System.Random();
            int decision1 = rnd.Next(1, 10);
            int decision2 = rnd.Next(1, 3);
            int decision3 = rnd.Next(1, 4);

            float distance = Vector2.Distance(transform.position, Player.transform.position);

            // Far branch: each decision1 value maps to a pattern, and some values split further on
            // decision2 and decision3.
            if (distance > _maxDist)
            {
                switch (decision1)
                {
                    case 1:
                        StartCoroutine(Phase2Shooting1());
                        break;

                    case 2:
                        // distance is already above _maxDist here; with _maxDist at 5, only the
                        // band up to 5.5 fires the aimed stream.
                        if (distance <= 5.5)
                            StartCoroutine(Phase2Shooting1());
                        else
                            StartCoroutine(Phase2Shooting3());
                        break;

                    case 3:
                        StartCoroutine(Phase2Shooting1());
                        break;

                    case 4:
                        if (decision2 == 1)
                            StartCoroutine(Phase2Shooting2());
                        else if (decision2 == 2)
                            StartCoroutine(Phase2Shooting3());
                        break;

                    case 5:
                        // When decision2 is 1, the down-then-up sweep fires if decision3 is 1,
                        // otherwise the up-then-down sweep; when decision2 is 2, the swaying
                        // stream fires.
                        if (decision2 == 1)
                        {
                            if (decision3 == 1)
                                StartCoroutine(Phase2Shooting2());
                            else
                                StartCoroutine(Phase2Shooting3());
                        }
                        else if (decision2 == 2)
                            StartCoroutine(Phase2Shooting5());
                        break;

                    case 6:
                        // Of the six decision2/decision3 pairs, (1,2) gives the swaying stream,
                        // (1,3) the aimed stream, and the other four the double spiral.
                        if (decision2 == 1 && decision3 == 2)
                            StartCoroutine(Phase2Shooting5());
                        else if (decision2 == 1 && decision3 == 3)
                            StartCoroutine(Phase2Shooting1());
                        else
                            StartCoroutine(Phase2Shooting4());
                        break;

                    case 7:
                        StartCoroutine(Phase2Shooting5());
                        break;

                    case 8:
                        StartCoroutine(Phase2Shooting4());
                        break;

                    case 9:
                        // && binds tighter than ||, so the pairs (1,1), (2,2) and (1,3) give the
                        // swaying stream and the other three the aimed stream.
                        if (decision2 == decision3 || decision3 == 3 && decision2 == 1)
                            StartCoroutine(Phase2Shooting5());
                        else
                            StartCoroutine(Phase2Shooting1());
                        break;
                }
            }
            else
            {
                // Close branch: values 1–3 pick a pattern, while 4–9, six of the nine values,
                // slam.
                switch (decision1)
                {
                    case 1:
                        StartCoroutine(Phase2Shooting5());
                        break;

                    case 2:
                        StartCoroutine(Phase2Shooting1());
                        break;

                    case 3:
                        // The pairs (1,2) and (2,1), two of six, give the aimed stream; the rest
                        // give the swaying stream.
                        if (decision2 == 1 && decision3 == 2 || decision2 == 2 && decision3 == 1)
                            StartCoroutine(Phase2Shooting1());
                        else
                            StartCoroutine(Phase2Shooting5());
                        break;

                    default:
                        StartCoroutine(Slam());
                        break;
                }
            }
        }
    }

    IEnumerator Phase2Shooting1()
    {
        // Aimed stream: every 0.25 s one bullet points at the player, for about ten seconds
        // (roughly 40 shots), then a 1 s cooldown.
        float time = Time.time + 10f;
        alreadyStarted = true;

        // Each shot sets nextFire 0.25 s ahead, so the loop ends after the first shot whose
        // nextFire reaches the end time.
        while (nextFire < time)
        {
            nextFire = Time.time + fireRate;
            // The player's position is taken in firePoint's local space. Atan2(x, y) gives its
            // angle clockwise from local +y, and 360 minus that is the counter-clockwise z
            // rotation. For example, a target at local (1, 0) gives 90, so the angle is 270.
            Vector3 targetPos = firePoint.InverseTransformPoint(Player.transform.position);
            float angle = 360 - (Mathf.Atan2(targetPos.x, targetPos.y) * Mathf.Rad2Deg);
            SpawnBullet(angle);
            yield return new WaitForSeconds(0.25f);
        }

        // Reset so the next timed loop's condition holds from its first check.
        nextFire = 0;

        StartCoroutine(Cooldown(1f));

        yield return null;
    }

    IEnumerator Phase2Shooting2()
    {
        alreadyStarted = true;
        // Sweeps down, then back up, in 10° steps every 0.1 s. The first loop fires 350 down to
        // −10 (37 bullets), the second 0 up to 370 (38 bullets), taking about 7.5 s, then a 0.5 s
        // cooldown.
        float angle = 360;

        while (angle >= 0)
        {
            angle -= 10f;
            SpawnBullet(angle);
            yield return new WaitForSeconds(0.1f);
        }

        while (angle <= 360)
        {
            angle += 10f;
            SpawnBullet(angle);
            yield return new WaitForSeconds(0.1f);
        }

        StartCoroutine(Cooldown(.5f));

        yield return null;
    }

    IEnumerator Phase2Shooting3()
    {
        alreadyStarted = true;
        // Mirror of Phase2Shooting2: fires 10 up to 370 (37 bullets), then 360 down to −10 (38
        // bullets).
        float angle = 0;

        while (angle <= 360)
        {
            angle += 10f;
            SpawnBullet(angle);
            yield return new WaitForSeconds(0.1f);
        }

        while (angle >= 0)
        {
            angle -= 10f;
            SpawnBullet(angle);
            yield return new WaitForSeconds(0.1f);
        }

        StartCoroutine(Cooldown(.5f));

        yield return null;
    }

    IEnumerator Phase2Shooting4()
    {
        alreadyStarted = true;

        // The 4 s cooldown runs alongside the two spirals rather than after them, so
        // alreadyStarted clears 4 s after this starts.
        StartCoroutine(Cooldown(4f));
        // Both spirals fire the same angles at the same moments, so each step puts two bullets on
        // one heading.
        StartCoroutine(Phase2Shooting4_1());
        StartCoroutine(Phase2Shooting4_2());

        yield return null;
    }

    IEnumerator Phase2Shooting4_1()
    {
        float angle = 0;
        // Fires 15° up to 375° in 15° steps: 25 bullets over about 1.9 s.
        while (angle <= 360)
        {
            angle += 15f;
            var newRot = Quaternion.Euler(0, 0, angle);
            Instantiate(BulletInstance, firePoint.position, newRot);
            yield return new WaitForSeconds(0.075f);
        }

        yield return null;
    }

    IEnumerator Phase2Shooting4_2()
    {
        float angle = 0f;
        // Same 25-bullet spiral as Phase2Shooting4_1, run at the same time.
        while (angle <= 360)
        {
            angle += 15f;
            var newRot = Quaternion.Euler(0, 0, angle);
            Instantiate(BulletInstance, firePoint.position, newRot);
            yield return new WaitForSeconds(0.075f);
        }

        yield return null;
    }

    IEnumerator Phase2Shooting5()
    {
        // Aims like Phase2Shooting1, but shifts the target sideways by up to 5 local units along a
        // sine wave, so the stream sways around the player. It fires every 0.15 s for about ten
        // seconds.
        float time = Time.time + 10f;
        float delta = 0;
        alreadyStarted = true;

        while (nextFire < time)
        {
            // delta grows by 15 times the last frame time per shot; with 0.02 s frames it adds
            // 0.3, advancing the sine phase by 0.3π.
            delta += deltaTime * 15;
            nextFire = Time.time + fireRate;
            Vector3 targetPos = firePoint.InverseTransformPoint(Player.transform.position);
            float newX = targetPos.x + Mathf.Sin(Mathf.PI * (targetPos.y + delta)) * 5f;
            float angle = 360 - (Mathf.Atan2(newX, targetPos.y) * Mathf.Rad2Deg);
            SpawnBullet(angle);
            yield return new WaitForSeconds(0.15f);
        }

        nextFire = 0;

        StartCoroutine(Cooldown(1f));

        yield return null;
    }

    private void Phase3Decide()
    {
        if (!alreadyStarted)
        {
            var rnd = new System.Random();
            // decision1 is 1–15 and decision2 is 1–2.
            int decision1 = rnd.Next(1, 16);
            int decision2 = rnd.Next(1, 3);

            if (Vector2.Distance(transform.position, Player.transform.position) > _maxDist)
            {
                // Far branch: values 1–11 each name one pattern, and 12–15 split between two
                // patterns on decision2.
                switch (decision1)
                {
                    case 1:
                        StartCoroutine(Phase2Shooting1());
                        break;

                    case 2:
                        StartCoroutine(Phase2Shooting2());
                        break;

                    case 3:
                        StartCoroutine(Phase2Shooting3());
                        break;

                    case 4:
                        StartCoroutine(Phase2Shooting4());
                        break;

                    case 5:
                        StartCoroutine(Phase2Shooting5());
                        break;

                    case 6:
                        StartCoroutine(Phase3Shooting1());
                        break;

                    case 7:
                        StartCoroutine(Phase3Shooting2());
                        break;

                    case 8:
                        StartCoroutine(Phase3Shooting3());
                        break;

                    case 9:
                        StartCoroutine(Phase3Shooting4());
                        break;

                    case 10:
                        StartCoroutine(Phase3Shooting5());
                        break;

                    case 11:
                        StartCoroutine(Phase3Shooting6());
                        break;

                    case 12:
                        if (decision2 == 1)
                            StartCoroutine(Phase3Shooting2());
                        else
                            StartCoroutine(Phase2Shooting5());
                        break;

                    case 13:
                        if (decision2 == 1)
                            StartCoroutine(Phase3Shooting1());
                        else
                            StartCoroutine(Phase2Shooting2());
                        break;

                    case 14:
                        if (decision2 == 1)
                            StartCoroutine(Phase3Shooting3());
                        else
                            StartCoroutine(Phase2Shooting4());
                        break;

                    case 15:
                        if (decision2 == 1)
                            StartCoroutine(Phase3Shooting6());
                        else
                            StartCoroutine(Phase2Shooting5());
                        break;
                }
            }
            else
            {
                // Close branch: values 1–3 pick a pattern, while 4–15, twelve of the fifteen
                // values, slam.
                switch (decision1)
                {
                    case 1:
                        StartCoroutine(Phase3Shooting2());
                        break;

                    case 2:
                        StartCoroutine(Phase3Shooting1());
                        break;

                    case 3:
                        if (decision2 == 1)
                            StartCoroutine(Phase3Shooting1());
                        else
                            StartCoroutine(Phase3Shooting5());
                        break;

                    default:
                        StartCoroutine(Slam());
                        break;
                }
            }
        }
    }

    IEnumerator Phase3Shooting1()
    {
        // Aimed triple every 0.5 s for about ten seconds, with side bullets 20° either way, then a
        // 0.3 s cooldown.
        float time = Time.time + 10f;
        alreadyStarted = true;

        while (nextFire < time)
        {
            nextFire = Time.time + fireRate;
            Vector3 targetPos = firePoint.InverseTransformPoint(Player.transform.position);
            float angle = 360 - (Mathf.Atan2(targetPos.x, targetPos.y) * Mathf.Rad2Deg);
            SpawnTripleBullets(angle, 20);
            yield return new WaitForSeconds(0.5f);
        }

        nextFire = 0;

        StartCoroutine(Cooldown(.3f));

        yield return null;
    }

    IEnumerator Phase3Shooting2()
    {
        // Two swaying streams, one offset by the sine and one by the cosine of the same phase, so
        // they swing a quarter period apart. It fires two bullets every 0.15 s.
        float time = Time.time + 10f;
        float delta = 0;
        alreadyStarted = true;

        while (nextFire < time)
        {
            delta += deltaTime * 15;
            nextFire = Time.time + fireRate;
            Vector3 targetPos = firePoint.InverseTransformPoint(Player.transform.position);
            float newX = targetPos.x + Mathf.Sin(Mathf.PI * (targetPos.y + delta)) * 5f;
            float newX2 = targetPos.x + Mathf.Cos(Mathf.PI * (targetPos.y + delta)) * 5f;
            float angle = 360 - (Mathf.Atan2(newX, targetPos.y) * Mathf.Rad2Deg);
            float angle2 = 360 - (Mathf.Atan2(newX2, targetPos.y) * Mathf.Rad2Deg);
            SpawnBullet(angle);
            SpawnBullet(angle2);
            yield return new WaitForSeconds(0.15f);
        }

        nextFire = 0;

        StartCoroutine(Cooldown(1f));

        yield return null;
    }

    IEnumerator Phase3Shooting3()
    {
        // The sine-swayed aim of Phase2Shooting5, fired as a triple with a 20° spread.
        float time = Time.time + 10f;
        float delta = 0;
        alreadyStarted = true;

        while (nextFire < time)
        {
            delta += deltaTime * 15;
            nextFire = Time.time + fireRate;
            Vector3 targetPos = firePoint.InverseTransformPoint(Player.transform.position);
            float newX = targetPos.x + Mathf.Sin(Mathf.PI * (targetPos.y + delta)) * 5f;
            float angle = 360 - (Mathf.Atan2(newX, targetPos.y) * Mathf.Rad2Deg);
            SpawnTripleBullets(angle, 20);
            yield return new WaitForSeconds(0.15f);
        }

        nextFire = 0;

        StartCoroutine(Cooldown(1f));

        yield return null;
    }

    IEnumerator Phase3Shooting4()
    {
        // Spins through 10° to 360° in 10° steps. Reaching exactly 360 counts a turn and restarts
        // at 0, and four turns end the loop: 144 steps over about 14.4 s.
        alreadyStarted = true;
        float angle = 0f;
        int turn = 0;
        while (angle <= 360 && turn < 4)
        {
            angle += 10f;
            SpawnBullet(angle);
            // The backward triple with ±90° spread adds headings at angle + 90, + 180 and + 270,
            // so each step fires four bullets 90° apart.
            SpawnTripleBullets(angle + 180, 90);

            // Whole multiples of 10 are exact in float, so adding 10 repeatedly reaches exactly
            // 360.
            if (angle == 360)
            {
                turn++;
                angle = 0f;
            }

            yield return new WaitForSeconds(0.1f);
        }

        StartCoroutine(Cooldown(1f));

        yield return null;
    }


    IEnumerator Phase3Shooting5()
    {
        alreadyStarted = true;
        // Two triples with 60° spread, at angle and angle + 180, give six bullets 60° apart. Each
        // turn is 24 steps of 15°, and four turns make 96 steps over about 33.6 s.
        float angle = 0f;
        int turn = 0;
        while (angle <= 360 && turn < 4)
        {
            angle += 15f;
            SpawnTripleBullets(angle + 180, 60);
            SpawnTripleBullets(angle, 60);

            if (angle == 360)
            {
                turn++;
                angle = 0f;
            }

            yield return new WaitForSeconds(0.35f);
        }

        StartCoroutine(Cooldown(.75f));

        yield return null;
    }


    IEnumerator Phase3Shooting6()
    {
        alreadyStarted = true;

        // The 20 s cooldown starts together with the three sub-patterns, each lasting about 18 s,
        // so about two seconds pass after they end before alreadyStarted clears.
        StartCoroutine(Cooldown(20f));
        StartCoroutine(Phase3Shooting6_1());
        StartCoroutine(Phase3Shooting6_2());
        StartCoroutine(Phase3Shooting6_3());

        yield return null;
    }
    IEnumerator Phase3Shooting6_1()
    {
        alreadyStarted = true;
        // Rising ring from 20° to 360° in 20° steps, 18 per turn, for five turns at 0.2 s each:
        // about 18 s.
        float angle = 0f;
        int turn = 0;
        while (angle <= 360 && turn < 5)
        {
            angle += 20f;
            SpawnBullet(angle);

            if (angle == 360)
            {
                turn++;
                angle = 0f;
            }

            yield return new WaitForSeconds(0.2f);
        }

        yield return null;
    }

    IEnumerator Phase3Shooting6_2()
    {

        alreadyStarted = true;
        // Falling counterpart: 340° down to 0°, resetting to 360 at 0, also five turns of 18
        // steps.
        float angle = 360f;
        int turn = 0;
        while (angle >= 0 && turn < 5)
        {
            angle -= 20f;
            SpawnBullet(angle);

            if (angle <= 0)
            {
                turn++;
                angle = 360f;
            }

            yield return new WaitForSeconds(0.2f);
        }

        yield return null;
    }

    IEnumerator Phase3Shooting6_3()
    {
        // Aimed shot every 0.2 s for about 18 s, using the shared nextFire loop.
        float time = Time.time + 18f;

        alreadyStarted = true;

        while (nextFire < time)
        {
            nextFire = Time.time + fireRate;
            Vector3 targetPos = firePoint.InverseTransformPoint(Player.transform.position);
            float angle = 360 - (Mathf.Atan2(targetPos.x, targetPos.y) * Mathf.Rad2Deg);
            SpawnBullet(angle);
            yield return new WaitForSeconds(0.2f);
        }

        nextFire = 0;

        yield return null;
        yield return null;
    }

    private void toggleSpikes()
    {
        // Called from TakeDamage only on the hit that enters phase 3.
        GameEvents.Current.ToggleSpikes();
    }

    void SpawnTripleBullets(float angle, float offset)
    {
        // Fires a center bullet plus one on each side: angle 90 with offset 20 fires 70, 90 and
        // 110.
        SpawnBullet(angle);
        SpawnBullet(angle + offset);
        SpawnBullet(angle - offset);
    }

    void SpawnBullet(float angle)
    {
        // Clones BulletInstance at firePoint with the given z rotation in degrees.
        var newRot = Quaternion.Euler(0, 0, angle);
        Instantiate(BulletInstance, firePoint.position, newRot);
    }

    IEnumerator Cooldown(float duration)
    {
        // COOLDOWN halts movement and attacks, since CheckDistance skips it and neither switch
        // acts on it. Afterward, setting IDLE and clearing alreadyStarted lets CheckDistance and
        // the deciders resume.
        State = State.COOLDOWN;
        yield return new WaitForSeconds(duration);
        State = State.IDLE;
        alreadyStarted = false;
    }
}
