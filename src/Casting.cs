/*
 * Turns a spell-slot press into a cast for the player. Cast checks the character's state, the
 * slot's active magic from DataMagic, its special condition, the burst gauge, MP and the slot
 * cooldown. It then either starts a hold spell (MagicHold, ended by CastCancel) or pays MP, starts
 * the slot cooldown and runs a timed or instant cast. Timed casts fill a bar in CastingEnd,
 * special casts then open a drawing window in WaitDrawSpell, and instant casts call ActiveMagic,
 * which spawns the projectile, buff, movement or heal. indexActive is the current spell that later
 * coroutines read, and repeatCast blocks new casts until some path clears it.
 */
using UnityEngine;
using System.Collections;

public class Casting : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start rather than Awake, so it is still null for any script that reads it before
    /// this component's first frame; with several instances the last one to start wins.
    /// </summary>
    public static Casting Instance;
    /// <summary>
    /// Seconds of cast time still left. Cast loads it from the spell's castime, and CastingEnd
    /// counts it down at the element's cast-speed rate.
    /// </summary>
    public float castingTime;
    /// <summary>
    /// Element name as a string. It is joined into effect names such as "Cast" + element and "Cast"
    /// + element + "Special", so the spawned effect depends on its exact spelling.
    /// </summary>
    public string castingElement;
    /// <summary>
    /// Last prefab instantiated by ActiveMagic or SpawnMagicAttack; each spawn overwrites it.
    /// </summary>
    public GameObject magicOBJ;
    /// <summary>
    /// Spawn points indexed by each spell's spawnNumber. Buff and heal spells always use index 1,
    /// so the array needs at least two entries for them.
    /// </summary>
    public Transform[] tranformBullet;
    /// <summary>
    /// Shown only while a timed cast runs; CastingEnd mirrors it on x to follow the character's
    /// facing.
    /// </summary>
    public GameObject castingBar;
    /// <summary>
    /// Its x scale is the cast progress from 0 to 1, set each frame in CastingEnd.
    /// </summary>
    public GameObject castingGuage;
    /// <summary>
    /// Source of every state flag, stat, gauge and movement call used here; fetched once in Start.
    /// </summary>
    private CharacterBehavior _characterBehavior;
    /// <summary>
    /// Set to true when a special cast's drawing window opens; nothing in this class sets it back.
    /// </summary>
    public bool drawSpell;
    /// <summary>
    /// Read by WaitDrawSpell when the drawing window ends: false there means the draw failed and
    /// the special cast is undone. Cast clears a leftover true before each special cast.
    /// </summary>
    public bool drawSuccess;
    /// <summary>
    /// True from the moment a timed cast is paid until PCanCast, a failed draw, CastCancel or the
    /// instant path clears it. While it is true, Cast returns at once.
    /// </summary>
    public bool repeatCast;
    private float _horizontalMove;
    private float _verticalMove;
    /// <summary>
    /// ID returned by FindSelectID for the pressed slot; 0 means the slot is empty.
    /// </summary>
    private int magicIDCurrent;
    [HideInInspector]
    public int indexActive;
    /// <summary>
    /// True from the first MagicHold call until CastCancel; it limits the hold cost to one charge
    /// per hold.
    /// </summary>
    private bool alreadyActiveHold;
    /// <summary>
    /// Scaled elapsed cast time used only for the bar's fill; reset to 0 when CastingEnd finishes
    /// so the next bar starts empty.
    /// </summary>
    private float castReverseTime;
    /// <summary>
    /// Slot that started the current hold. CastCancel stops Holy Wing flight and starts a cooldown
    /// only when the release comes from this slot, and the low-MP branch of Cast cancels the hold
    /// through it.
    /// </summary>
    private int holdSlot;
    private MagicFly magicFly;
    /// <summary>
    /// Remaining cooldown per slot in unscaled seconds. CountCooldown lowers each one at its
    /// element rate, and any value above 0 blocks that slot in Cast.
    /// </summary>
    public float cooldownSlotI;
    public float cooldownSlotII;
    public float cooldownSlotIII;
    /// <summary>
    /// Throttles caution texts to one per second; DisableDelayText clears it.
    /// </summary>
    private bool delayTextMP;
    /// <summary>
    /// Slot of the last timed or instant cast. The Refresh condition in ActiveMagic leaves this
    /// slot's cooldown alone.
    /// </summary>
    private int currentSlot;

    void Start()
    {
        Instance = this;
        // Both MagicFly and CharacterBehavior must sit on the same GameObject as this component.
        magicFly = GetComponent<MagicFly>();
        _characterBehavior = GetComponent<CharacterBehavior>();
    }

    /// <summary>
    /// Entry point for slot presses 1 to 3. The checks run in a fixed order and each refusal
    /// returns early. Because MP is checked before the cooldown, low MP still shows its caution
    /// text and cancels an active hold even while the slot is cooling down.
    /// </summary>
    public void Cast(int slot)
    {
        // Any of these states turns the press into a no-op. ActiveMagic stays true while a spell's
        // pose timer runs (see WaitActiveMagic), so a new cast cannot overlap a pose.
        if (_characterBehavior.BehaviorState.IsDead) { return; }
        if (_characterBehavior.BehaviorState.MeleeAttacking) { return; }
        if (_characterBehavior.BehaviorState.Dashing) { return; }
        if (_characterBehavior.BehaviorState.AbnormalCantMove) { return; }
        if (_characterBehavior.BehaviorState.ActiveMagic) { return; }
        if (_characterBehavior.BehaviorState.Smash) { return; }
        if (repeatCast) { return; }
        if (_characterBehavior.gathering.isGathering) { return; }

        // FindSelectID returns 0 for a slot with no active magic assigned, which ends the cast
        // here.
        magicIDCurrent = DataMagic.Instance.FindSelectID(slot, "Active");

        if (magicIDCurrent == 0) { return; }

        indexActive = DataMagic.Instance.ConvertIDToIndex(magicIDCurrent, "Active");

        // Special conditions are checked before any cost is paid. ABarrier needs the Aqua Barrier
        // buff, which ActiveMagic then uses up; Air and Smash both refuse to start while grounded.
        if (DataMagic.Instance.activeMagic[indexActive].specialCondition)
        {
            if (DataMagic.Instance.activeMagic[indexActive].conditionCode == "ABarrier")
            {
                if (!PlayerBuff.Instance.FindBuff("Aqua Barrier"))
                {
                    // The first refusal shows the text and schedules DisableDelayText one second
                    // later; refusals in between stay silent.
                    if (!delayTextMP)
                    {
                        delayTextMP = true;
                        Invoke("DisableDelayText", 1.0f);
                        TextDamage.Instance.SpawnText("Caution", "Require aqua barrier", transform.position);
                    }
                    return;
                }
            }
            else if (DataMagic.Instance.activeMagic[indexActive].conditionCode == "Air")
            {
                if (_characterBehavior._controller.State.IsGrounded)
                {
                    if (!delayTextMP)
                    {
                        delayTextMP = true;
                        Invoke("DisableDelayText", 1.0f);
                        TextDamage.Instance.SpawnText("Caution", "Can't cast on ground", transform.position);
                    }
                    return;
                }
            }
            else if (DataMagic.Instance.activeMagic[indexActive].conditionCode == "Smash")
            {
                if (_characterBehavior._controller.State.IsGrounded)
                {
                    if (!delayTextMP)
                    {
                        delayTextMP = true;
                        Invoke("DisableDelayText", 1.0f);
                        TextDamage.Instance.SpawnText("Caution", "Can't cast on ground", transform.position);
                    }
                    return;
                }
            }
        }

        // Special-slot spells need a full gauge: burstGuage must be at least 100, and DrainBurst
        // empties it once the cast starts.
        if (DataMagic.Instance.activeMagic[indexActive].selectMagic == DataMagic.SelectMagic.SlotSpecial)
        {
            if (_characterBehavior.burstGuage < 100) { return; }
        }

        // The cost is floor(mpUse * (1 - reduction)). With mpUse 30 and a 0.2 reduction the cost
        // is 24, so 23 MP fails. If a hold is active when this check fails, the hold is ended for
        // its own slot before returning.
        if (_characterBehavior.summaryStat.mp < Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].mpUse * CalculateMpDecrease(DataMagic.Instance.activeMagic[indexActive].element.ToString())))
        {
            if (alreadyActiveHold)
            {
                CastCancel(holdSlot);
            }
            if (!delayTextMP)
            {
                delayTextMP = true;
                Invoke("DisableDelayText", 1.0f);
                TextDamage.Instance.SpawnText("Caution", "Insufficient MP", transform.position);
            }
            return;
        }

        // This flag is set before the cooldown check, so it changes even when the slot then turns
        // out to be cooling down.
        QuestManage.Instance.preventSpell = false;
        // Slot numbers other than 1 to 3 pass this check and later start no cooldown.
        if (slot == 1)
        {
            if (cooldownSlotI > 0) { return; }
        }
        else if (slot == 2)
        {
            if (cooldownSlotII > 0) { return; }
        }
        else if (slot == 3)
        {
            if (cooldownSlotIII > 0) { return; }
        }
        PlayerBuff.Instance.immuneBuff = true;

        // Hold spells skip the cast bar, the cooldown start and the Dark Trade roll; their
        // cooldown only begins in CastCancel.
        if (DataMagic.Instance.activeMagic[indexActive].magicType == DataMagic.MagicType.Hold)
        {
            // Remembered so CastCancel and the low-MP branch above can match a release to the slot
            // that started the hold.
            holdSlot = slot;
            MagicHold();
        }
        else
        {
            // Jetpacking blocks only timed and instant casts; a hold spell can still start while
            // jetpacking.
            if (_characterBehavior.BehaviorState.Jetpacking) { return; }

            // Recorded for the Refresh condition in ActiveMagic, which must spare the slot that
            // cast it.
            currentSlot = slot;
            castingTime = DataMagic.Instance.activeMagic[indexActive].castime;
            castingElement = DataMagic.Instance.activeMagic[indexActive].element.ToString();
            //Use Mp
            if (DataMagic.Instance.darkTrade == true)
            {
                // Random.Range with ints excludes the maximum, so the roll runs from 0 to 100.
                // Values 0 to 19 (20 of 101, about 19.8%) make the cast free; any other roll pays
                // the reduced cost as usual.
                if (20 - UnityEngine.Random.Range(0, 101) > 0)
                {
                    //dark trade
                    EffectManager.Instance.PlayingEffect("DarkTrade", transform.position);
                }
                else
                {
                    _characterBehavior.summaryStat.mp -= Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].mpUse * CalculateMpDecrease(DataMagic.Instance.activeMagic[indexActive].element.ToString()));
                }
            }
            else
            {
                _characterBehavior.summaryStat.mp -= Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].mpUse * CalculateMpDecrease(DataMagic.Instance.activeMagic[indexActive].element.ToString()));
            }


            _characterBehavior.UpdateHUD();
            // The slot cooldown starts as soon as MP is paid, before the cast bar runs.
            // CountCooldown counts this slot's field down at the element rate, while
            // ButtonController gets the same cooldownTime for its own countdown.
            if (slot == 1)
            {
                cooldownSlotI = DataMagic.Instance.activeMagic[indexActive].cooldownTime;
                StartCoroutine(CountCooldown(1));
                ButtonController.Instance.StartCoroutine(ButtonController.Instance.CountCoolTime(1, DataMagic.Instance.activeMagic[indexActive].cooldownTime));
            }
            else if (slot == 2)
            {
                cooldownSlotII = DataMagic.Instance.activeMagic[indexActive].cooldownTime;
                StartCoroutine(CountCooldown(2));
                ButtonController.Instance.StartCoroutine(ButtonController.Instance.CountCoolTime(2, DataMagic.Instance.activeMagic[indexActive].cooldownTime));
            }
            else if (slot == 3)
            {
                cooldownSlotIII = DataMagic.Instance.activeMagic[indexActive].cooldownTime;
                StartCoroutine(CountCooldown(3));
                ButtonController.Instance.StartCoroutine(ButtonController.Instance.CountCoolTime(3, DataMagic.Instance.activeMagic[indexActive].cooldownTime));
            }

            // repeatCast stays true through the whole timed cast, so Cast ignores every press
            // until one of the clearing paths runs.
            _characterBehavior.isAttack = true;
            repeatCast = true;

            if (DataMagic.Instance.activeMagic[indexActive].selectMagic == DataMagic.SelectMagic.SlotSpecial)
            {
                // Clears a success left from an earlier special cast so that WaitDrawSpell judges
                // only this attempt.
                if (drawSuccess) { drawSuccess = false; }
                // CastingEnd later looks up a GameObject named this string plus "(Clone)" and
                // destroys its circle, so the two names have to stay in step.
                SpawnEffect("Cast" + castingElement + "Special");
                // Gesture wait, quest immunity and the enlarged radius are undone either by a
                // failed draw in WaitDrawSpell or by WaitActiveMagic after the pose;
                // RescaleRadius(0.01f) is the undo.
                VariableStatic.waitDrawGesture = true;
                _characterBehavior.immuneQuest = true;
                UltimateMagicDisable.Instance.RescaleRadius(10);

            }
            else
            {
                SpawnEffect("Cast" + castingElement);
            }
            if (DataMagic.Instance.activeMagic[indexActive].selectMagic == DataMagic.SelectMagic.SlotSpecial)
            {
                // DrainBurst runs alongside the cast; at 40 units per second a full gauge of 100
                // empties in 2.5 seconds.
                StartCoroutine(DrainBurst());
            }

            // A positive castime goes through the bar and CastingEnd. Zero or less takes the
            // instant path, which does not check SlotSpecial, so only a special spell with a
            // positive castime reaches the drawing window.
            if (castingTime > 0)
            {
                _characterBehavior.BehaviorState.Casting = true;
                castingBar.SetActive(true);
                StartCoroutine(CastingEnd());
            }
            else
            {
                _characterBehavior.BehaviorState.Casting = false;
                _characterBehavior.isAttack = false;
                // A poseTimer of 0 or less sets no ActiveMagic lock, so casting can resume at
                // once.
                if (DataMagic.Instance.activeMagic[indexActive].poseTimer > 0)
                {
                    _characterBehavior.BehaviorState.ActiveMagic = true;
                    StartCoroutine(WaitActiveMagic(DataMagic.Instance.activeMagic[indexActive].poseTimer));
                }
                
                _characterBehavior.BehaviorState.CastType = DataMagic.Instance.activeMagic[indexActive].pose;
                TextDamage.Instance.SpawnText("Magic", DataMagic.Instance.activeMagic[indexActive].magicName, transform.position);
                // Cleared before ActiveMagic runs. The timed path leaves repeatCast set for
                // PCanCast or WaitDrawSpell to clear instead.
                repeatCast = false;
                ActiveMagic();

            }
        }
    }
    /// <summary>
    /// Runs on each Cast for a hold spell. The first call pays the cost, sets the pose, shows the
    /// name and effect, and marks the hold active. Later calls until CastCancel only repeat the
    /// Holy Wing flight call.
    /// </summary>
    void MagicHold()
    {
        if (!alreadyActiveHold)
        {
            castingElement = DataMagic.Instance.activeMagic[indexActive].element.ToString();

            // The hold cost takes the element reduction that Cast checked, but unlike a normal
            // cast there is no Dark Trade roll.
            _characterBehavior.summaryStat.mp -= Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].mpUse * CalculateMpDecrease(DataMagic.Instance.activeMagic[indexActive].element.ToString()));
            _characterBehavior.BehaviorState.CastType = DataMagic.Instance.activeMagic[indexActive].pose;
            TextDamage.Instance.SpawnText("Magic", DataMagic.Instance.activeMagic[indexActive].magicName, transform.position);
            SpawnEffect("Cast" + castingElement);
            alreadyActiveHold = true;
        }

        // Holy Wing is matched by its display name, and CastCancel matches the same name to stop
        // the flight.
        if (DataMagic.Instance.activeMagic[indexActive].magicName == "Holy Wing")
        {
            magicFly.Fly();
        }
    }

    /// <summary>
    /// Invoked by name one second after a caution text; the four Invoke calls in Cast use this
    /// exact method name.
    /// </summary>
    void DisableDelayText()
    {
        delayTextMP = false;
    }

    /// <summary>
    /// Lowers the burst gauge by 40 units per second and refreshes its display each frame. It then
    /// sets the gauge to exactly 0, because the last step usually goes below zero, resets the burst
    /// sprite's color and stops its color tween.
    /// </summary>
    IEnumerator DrainBurst()
    {
        while (_characterBehavior.burstGuage > 0)
        {
            _characterBehavior.burstGuage -= (Time.deltaTime * 40);
            _characterBehavior.UpdateBurstGuage();
            yield return new WaitForEndOfFrame();
        }
        _characterBehavior.burstGuage = 0;
        _characterBehavior.burst.gameObject.GetComponent<UISprite>().color = new Color(255, 255, 255, 1);
        _characterBehavior.burst.gameObject.GetComponent<TweenColor>().enabled = false;
        yield return null;
    }

    /// <summary>
    /// Release of a slot; does nothing unless a hold is active. Only Holy Wing released from its
    /// own slot stops flying and starts that slot's cooldown. Other hold spells end here without
    /// any cooldown being set.
    /// </summary>
    public void CastCancel(int slot)
    {
        if (alreadyActiveHold)
        {
            if (DataMagic.Instance.activeMagic[indexActive].magicName == "Holy Wing" && holdSlot == slot)
            {

                magicFly.FlyStop();
                // Same cooldown start as in Cast, now that the hold is over.
                if (slot == 1)
                {
                    cooldownSlotI = DataMagic.Instance.activeMagic[indexActive].cooldownTime;
                    StartCoroutine(CountCooldown(1));
                    ButtonController.Instance.StartCoroutine(ButtonController.Instance.CountCoolTime(1, DataMagic.Instance.activeMagic[indexActive].cooldownTime));
                }
                else if (slot == 2)
                {
                    cooldownSlotII = DataMagic.Instance.activeMagic[indexActive].cooldownTime;
                    StartCoroutine(CountCooldown(2));
                    ButtonController.Instance.StartCoroutine(ButtonController.Instance.CountCoolTime(2, DataMagic.Instance.activeMagic[indexActive].cooldownTime));
                }
                else if (slot == 3)
                {
                    cooldownSlotIII = DataMagic.Instance.activeMagic[indexActive].cooldownTime;
                    StartCoroutine(CountCooldown(3));
                    ButtonController.Instance.StartCoroutine(ButtonController.Instance.CountCoolTime(3, DataMagic.Instance.activeMagic[indexActive].cooldownTime));
                }
            }
            // These resets happen for every active hold, so a release from another slot still ends
            // it, and the buff immunity that Cast set for the hold ends with it.
            _characterBehavior.BehaviorState.CastType = 0;
            PlayerBuff.Instance.immuneBuff = false;
            repeatCast = false;
            alreadyActiveHold = false;
        }
    }

    /// <summary>
    /// Started by Cast for casts with a positive castime. It runs once per frame until castingTime
    /// reaches 0, then finishes either as a special cast, which opens the drawing window, or as a
    /// normal one, which sets the pose. It does not call ActiveMagic itself.
    /// </summary>
    IEnumerator CastingEnd()
    {
        while (castingTime > 0)
        {
            // Mirrors the bar each frame, so turning mid-cast flips it with the character.
            if (_characterBehavior._isFacingRight)
            {
                castingBar.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                castingBar.transform.localScale = new Vector3(-1, 1, 1);
            }
            // Fill is elapsed / castime. With castime 2 and a cast-speed rate of 1.5, both
            // counters move 1.5 seconds per real second, so the bar fills and the loop ends after
            // about 1.33 seconds.
            castingGuage.transform.localScale = new Vector3(ConvertGuage(castReverseTime, DataMagic.Instance.activeMagic[indexActive].castime), 1, 1);
            castReverseTime += Time.deltaTime * CalculateCastDecrease(DataMagic.Instance.activeMagic[indexActive].element.ToString());
            castingTime -= Time.deltaTime * CalculateCastDecrease(DataMagic.Instance.activeMagic[indexActive].element.ToString());
            yield return new WaitForEndOfFrame();
        }

        // Special casts set no pose here; the pose and name come later from CastSpecialSuccess
        // after a successful draw.
        if (DataMagic.Instance.activeMagic[indexActive].selectMagic == DataMagic.SelectMagic.SlotSpecial)
        {
            castingBar.SetActive(false);
            drawSpell = true;

            // Started by name so that CancelWaitDrawSpell can stop it with the string overload of
            // StopCoroutine. The spell's cooldownTime also serves as the length of the drawing
            // window.
            StartCoroutine("WaitDrawSpell", DataMagic.Instance.activeMagic[indexActive].cooldownTime);
            ControlDrawMagic.Instance.ShowDrawSpell();
            // Removes the casting circle that Cast spawned under the matching name.
            GameObject.Find("Cast" + castingElement + "Special(Clone)").GetComponent<RSMagicCircle>().Destroy();
        }
        else
        {
            //change memorize casting
            if (DataMagic.Instance.activeMagic[indexActive].conditionCode == "Memorize")
            {
                indexActive = DataMagic.Instance.ConvertIDToIndex(Memorize(), "Active");
            }
            if (DataMagic.Instance.activeMagic[indexActive].poseTimer > 0)
            {
                _characterBehavior.BehaviorState.ActiveMagic = true;
                StartCoroutine(WaitActiveMagic(DataMagic.Instance.activeMagic[indexActive].poseTimer));
            }
            castingBar.SetActive(false);
            _characterBehavior.BehaviorState.Casting = false;
            _characterBehavior.BehaviorState.CastType = DataMagic.Instance.activeMagic[indexActive].pose;
            TextDamage.Instance.SpawnText("Magic", DataMagic.Instance.activeMagic[indexActive].magicName, transform.position);
        }
        // Reset so the next cast bar starts from empty.
        castReverseTime = 0;
        yield return null;
    }

    /// <summary>
    /// Picks a random active-magic ID for the Memorize condition. Random.Range(0, 24) yields 0 to
    /// 23. Value 2 has no case and falls to the default, and 2009 is listed under both 1 and 10, so
    /// 2001 and 2009 each come from 2 of the 24 values and every other ID from 1.
    /// </summary>
    public int Memorize()
    {
        int memorizeID = UnityEngine.Random.Range(0, 24);
        switch (memorizeID)
        {
            case 0: return 2001;
            case 1: return 2009;
            case 3: return 2011;
            case 4: return 2012;
            case 5: return 2013;
            case 6: return 2015;
            case 7: return 2020;
            case 8: return 2021;
            case 9: return 2022;
            case 10: return 2009;
            case 11: return 2024;
            case 12: return 2028;
            case 13: return 2032;
            case 14: return 2034;
            case 15: return 2037;
            case 16: return 2041;
            case 17: return 2043;
            case 18: return 2044;
            case 19: return 2047;
            case 20: return 2050;
            case 21: return 2051;
            case 22: return 2057;
            case 23: return 2059;
            default: return 2001;
        }
    }

    /// <summary>
    /// Stops the drawing window before it ends, so its failure reset never runs. This works only
    /// because WaitDrawSpell was started by name.
    /// </summary>
    public void CancelWaitDrawSpell()
    {
        StopCoroutine("WaitDrawSpell");
    }

    /// <summary>
    /// Counts the drawing window down in real seconds while draining the circle's fill toward 0.
    /// When time runs out with drawSuccess still false, it plays the fail sound and undoes
    /// everything Cast set up for the special cast. If drawSuccess is true it does nothing more,
    /// and CastSpecialSuccess finishes the cast.
    /// </summary>
    IEnumerator WaitDrawSpell(float time)
    {
        while (time > 0)
        {
            // Fill is remaining / total: with a 5-second window, after 2 seconds the fill is 3 / 5
            // = 0.6.
            ControlDrawMagic.Instance.magicCircleCount.GetComponent<UI2DSprite>().fillAmount = ConvertGuage(time, DataMagic.Instance.activeMagic[indexActive].cooldownTime);
            time -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        if (!drawSuccess)
        {
            SoundManagerA.Instance.PlayingSound("Fail");
            repeatCast = false;
            _characterBehavior.BehaviorState.CastType = 0;
            _characterBehavior.isAttack = false;
            _characterBehavior.BehaviorState.Casting = false;
            ControlDrawMagic.Instance.HideAll();
            VariableStatic.waitDrawGesture = false;
            _characterBehavior.immuneQuest = false;
            UltimateMagicDisable.Instance.RescaleRadius(0.01f);
        }
        yield return null;
    }
    /// <summary>
    /// Schedules CastSpecialSuccess by name after timer seconds. That method reads indexActive when
    /// it runs, not when it is scheduled.
    /// </summary>
    public void InvokeCastSpecial(float timer)
    {
        Invoke("CastSpecialSuccess", timer);
    }
    /// <summary>
    /// Finishes a drawn special cast the way CastingEnd finishes a normal one: it ends the Casting
    /// state, sets the pose, shows the name and starts the pose lock. repeatCast and isAttack are
    /// left unchanged.
    /// </summary>
    public void CastSpecialSuccess()
    {
        _characterBehavior.BehaviorState.Casting = false;
        _characterBehavior.BehaviorState.CastType = DataMagic.Instance.activeMagic[indexActive].pose;
        TextDamage.Instance.SpawnText("Magic", DataMagic.Instance.activeMagic[indexActive].magicName, transform.position);
        if (DataMagic.Instance.activeMagic[indexActive].poseTimer > 0)
        {
            _characterBehavior.BehaviorState.ActiveMagic = true;
            StartCoroutine(WaitActiveMagic(DataMagic.Instance.activeMagic[indexActive].poseTimer));
        }
    }

    /// <summary>
    /// Holds the ActiveMagic lock, which blocks Cast, for the pose time in real seconds. Afterwards
    /// it undoes any pending special-draw state, then clears the lock and the buff immunity.
    /// </summary>
    IEnumerator WaitActiveMagic(float time)
    {
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // Still true here only if a failed draw in WaitDrawSpell has not already undone this
        // state.
        if (VariableStatic.waitDrawGesture)
        {
            VariableStatic.waitDrawGesture = false;
            _characterBehavior.immuneQuest = false;
            UltimateMagicDisable.Instance.RescaleRadius(0.01f);
        }
        _characterBehavior.BehaviorState.ActiveMagic = false;
        // immuneBuff was set in Cast; it is cleared here, or in CastCancel for a hold, so a cast
        // with no pose timer leaves it set.
        PlayerBuff.Instance.immuneBuff = false;
        yield return null;
    }

    /// <summary>
    /// Counts one slot's cooldown down each frame at rate CalculateCooldown(element). The element
    /// comes from the spell assigned to the slot when the coroutine starts. With cooldownTime 10
    /// and rate 2, the slot frees after 5 seconds. The loop rereads the field each frame, so
    /// Refresh or ResetCooldown setting it to 0.5 leaves 0.5 / rate seconds.
    /// </summary>
    IEnumerator CountCooldown(int slot)
    {
        if (slot == 1)
        {
            var reduceCooldown = CalculateCooldown(DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(1, "Active"), "Active")].element.ToString());
            while (cooldownSlotI > 0)
            {
                cooldownSlotI -= (Time.deltaTime * reduceCooldown);
                // A step that goes below 0 is set to exactly 0, so the > 0 test in Cast lets the
                // slot fire again.
                if (cooldownSlotI < 0)
                {
                    cooldownSlotI = 0;
                    StopCoroutine("CountCooldown");
                }
                yield return new WaitForEndOfFrame();
            }
        }
        else if (slot == 2)
        {
            var reduceCooldown = CalculateCooldown(DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(2, "Active"), "Active")].element.ToString());
            while (cooldownSlotII > 0)
            {
                cooldownSlotII -= (Time.deltaTime * reduceCooldown);
                if (cooldownSlotII < 0)
                {
                    cooldownSlotII = 0;
                    StopCoroutine("CountCooldown");
                }
                yield return new WaitForEndOfFrame();
            }
        }
        else if (slot == 3)
        {
            var reduceCooldown = CalculateCooldown(DataMagic.Instance.activeMagic[DataMagic.Instance.ConvertIDToIndex(DataMagic.Instance.FindSelectID(3, "Active"), "Active")].element.ToString());
            while (cooldownSlotIII > 0)
            {
                cooldownSlotIII -= (Time.deltaTime * reduceCooldown);
                if (cooldownSlotIII < 0)
                {
                    cooldownSlotIII = 0;
                    StopCoroutine("CountCooldown");
                }
                yield return new WaitForEndOfFrame();
            }
        }
        StopCoroutine("CountCooldown");
        yield return null;
    }

    /// <summary>
    /// Plays the named effect at the character's position, with no link to the spell data.
    /// </summary>
    public void SpawnEffect(string _effect)
    {
        EffectManager.Instance.PlayingEffect(_effect, transform.position);
    }

    /// <summary>
    /// Reopens casting after a timed cast, whose own path leaves repeatCast set. It clears
    /// repeatCast, the pose and isAttack.
    /// </summary>
    public void PCanCast()
    {
        repeatCast = false;
        _characterBehavior.BehaviorState.CastType = 0;
        _characterBehavior.isAttack = false;
    }

    /// <summary>
    /// Applies the current spell by magicType: Attack spawns and sets up a projectile, Buff adds a
    /// buff, Movement runs the move its conditionCode names, and Recover heals. Afterwards the
    /// special-condition effects and the Naturalize MP refund run for every type.
    /// </summary>
    public void ActiveMagic()
    {
        // Random.Range(3, 8) with ints adds 3 to 7 burst. It runs before the dead and gathering
        // checks, so a cast cut off below still fills the gauge.
        _characterBehavior.AddBurstGuage(UnityEngine.Random.Range(3, 8));
        if (_characterBehavior.BehaviorState.IsDead) { return; }
        if (_characterBehavior.gathering.isGathering) { return; }
        if (DataMagic.Instance.activeMagic[indexActive].magicType == DataMagic.MagicType.Attack)
        {
            magicOBJ = DataMagic.Instance.activeMagic[indexActive].magicOBJ;
            // spawnNumber indexes tranformBullet for the spawn point. The clone starts unrotated,
            // and isRight passes the character's facing.
            GameObject clone = (GameObject)Instantiate(magicOBJ, tranformBullet[DataMagic.Instance.activeMagic[indexActive].spawnNumber].position, Quaternion.identity);
            // Setup goes to the first of three shapes found: a GroupMagicBullet on the root, a
            // MagicBullet on the root, or a MagicBullet on a child. A prefab with none of these
            // spawns without setup.
            if (clone.gameObject.GetComponent<GroupMagicBullet>() != null)
            {
                clone.gameObject.GetComponent<GroupMagicBullet>().isRight = _characterBehavior._isFacingRight;
                clone.gameObject.GetComponent<GroupMagicBullet>().magicType = DataMagic.Instance.activeMagic[indexActive].element.ToString();
                clone.gameObject.GetComponent<GroupMagicBullet>().ownAttack = this.gameObject;
                // An empty buffName means no status effect. Otherwise percent = floor(percentBuff
                // * enhance); percentBuff 20 with a Burn enhance of 1.25 gives 25.
                if (DataMagic.Instance.activeMagic[indexActive].buffName != string.Empty)
                {
                    clone.gameObject.GetComponent<GroupMagicBullet>().buffName = DataMagic.Instance.activeMagic[indexActive].buffName;
                    clone.gameObject.GetComponent<GroupMagicBullet>().buffDuration = DataMagic.Instance.activeMagic[indexActive].buffDuration;
                    clone.gameObject.GetComponent<GroupMagicBullet>().percent = Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].percentBuff * CalculateBuffEnchance(DataMagic.Instance.activeMagic[indexActive].buffName));
                }

                // Shadow Mist doubles this one shot's damage and is then used up by setting its
                // remaining duration to 0.01.
                if (PlayerBuff.Instance.shadowMist)
                {
                    clone.gameObject.GetComponent<GroupMagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString()) * 2;
                    PlayerBuff.Instance.buff[PlayerBuff.Instance.FindBuffIndex("Shadow Mist")].countDurationBuff = 0.01f;
                }
                else
                {
                    clone.gameObject.GetComponent<GroupMagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString());
                }
            }
            else if (clone.gameObject.GetComponent<MagicBullet>() != null)
            {
                clone.gameObject.GetComponent<MagicBullet>().isRight = _characterBehavior._isFacingRight;
                clone.gameObject.GetComponent<MagicBullet>().magicType = DataMagic.Instance.activeMagic[indexActive].element.ToString();
                clone.gameObject.GetComponent<MagicBullet>().ownAttack = this.gameObject;
                if (DataMagic.Instance.activeMagic[indexActive].buffName != string.Empty)
                {
                    clone.gameObject.GetComponent<MagicBullet>().buffName = DataMagic.Instance.activeMagic[indexActive].buffName;
                    clone.gameObject.GetComponent<MagicBullet>().buffDuration = DataMagic.Instance.activeMagic[indexActive].buffDuration;
                    clone.gameObject.GetComponent<MagicBullet>().percent = Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].percentBuff * CalculateBuffEnchance(DataMagic.Instance.activeMagic[indexActive].buffName));
                }

                if (PlayerBuff.Instance.shadowMist)
                {
                    clone.gameObject.GetComponent<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString()) * 2;
                    PlayerBuff.Instance.buff[PlayerBuff.Instance.FindBuffIndex("Shadow Mist")].countDurationBuff = 0.01f;
                }
                else
                {
                    clone.gameObject.GetComponent<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString());
                }
            }
            else if (clone.gameObject.GetComponentInChildren<MagicBullet>() != null)
            {
                clone.gameObject.GetComponentInChildren<MagicBullet>().isRight = _characterBehavior._isFacingRight;
                clone.gameObject.GetComponentInChildren<MagicBullet>().magicType = DataMagic.Instance.activeMagic[indexActive].element.ToString();
                clone.gameObject.GetComponentInChildren<MagicBullet>().ownAttack = this.gameObject;
                if (DataMagic.Instance.activeMagic[indexActive].buffName != string.Empty)
                {
                    clone.gameObject.GetComponentInChildren<MagicBullet>().buffName = DataMagic.Instance.activeMagic[indexActive].buffName;
                    clone.gameObject.GetComponentInChildren<MagicBullet>().buffDuration = DataMagic.Instance.activeMagic[indexActive].buffDuration;
                    clone.gameObject.GetComponentInChildren<MagicBullet>().percent = Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].percentBuff * CalculateBuffEnchance(DataMagic.Instance.activeMagic[indexActive].buffName));
                }
                if (PlayerBuff.Instance.shadowMist)
                {
                    clone.gameObject.GetComponentInChildren<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString()) * 2;
                    PlayerBuff.Instance.buff[PlayerBuff.Instance.FindBuffIndex("Shadow Mist")].countDurationBuff = 0.01f;
                }
                else
                {
                    clone.gameObject.GetComponentInChildren<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString());
                }
            }
        }
        else if (DataMagic.Instance.activeMagic[indexActive].magicType == DataMagic.MagicType.Buff)
        {
            // Buff spells act only when spawnNumber is 1 and always spawn at tranformBullet[1];
            // the visual is optional.
            if (DataMagic.Instance.activeMagic[indexActive].spawnNumber == 1)
            {
                if (DataMagic.Instance.activeMagic[indexActive].magicOBJ != null)
                {
                    magicOBJ = DataMagic.Instance.activeMagic[indexActive].magicOBJ;
                    Instantiate(magicOBJ, tranformBullet[1].position, Quaternion.identity);
                }
                // When FindOldBuff returns true, no new buff is added. Otherwise AddBuff also
                // receives indexActive.
                if (PlayerBuff.Instance.FindOldBuff(DataMagic.Instance.activeMagic[indexActive].magicName, DataMagic.Instance.activeMagic[indexActive].buffDuration))
                {
                }
                else
                {
                    PlayerBuff.Instance.AddBuff(DataMagic.Instance.activeMagic[indexActive].magicName, DataMagic.Instance.activeMagic[indexActive].buffDuration, indexActive);
                }
            }
        }
        else if (DataMagic.Instance.activeMagic[indexActive].magicType == DataMagic.MagicType.Movement)
        {
            // Movement spells need specialCondition, and conditionCode picks the move. Each
            // dash-type move may also spawn a projectile set up like the Attack path, but only a
            // MagicBullet on the root is checked; Smash spawns nothing.
            if (DataMagic.Instance.activeMagic[indexActive].specialCondition)
            {
                if (DataMagic.Instance.activeMagic[indexActive].conditionCode == "Dash")
                {
                    _characterBehavior.Dash();
                }
                else if (DataMagic.Instance.activeMagic[indexActive].conditionCode == "DashBack")
                {
                    _characterBehavior.DashBack();
                    if (DataMagic.Instance.activeMagic[indexActive].magicOBJ != null)
                    {
                        magicOBJ = DataMagic.Instance.activeMagic[indexActive].magicOBJ;
                        GameObject clone = (GameObject)Instantiate(magicOBJ, tranformBullet[DataMagic.Instance.activeMagic[indexActive].spawnNumber].position, Quaternion.identity);
                        if (clone.gameObject.GetComponent<MagicBullet>() != null)
                        {
                            clone.gameObject.GetComponent<MagicBullet>().isRight = _characterBehavior._isFacingRight;
                            clone.gameObject.GetComponent<MagicBullet>().magicType = DataMagic.Instance.activeMagic[indexActive].element.ToString();
                            clone.gameObject.GetComponent<MagicBullet>().ownAttack = this.gameObject;
                            if (DataMagic.Instance.activeMagic[indexActive].buffName != string.Empty)
                            {
                                clone.gameObject.GetComponent<MagicBullet>().buffName = DataMagic.Instance.activeMagic[indexActive].buffName;
                                clone.gameObject.GetComponent<MagicBullet>().buffDuration = DataMagic.Instance.activeMagic[indexActive].buffDuration;
                                clone.gameObject.GetComponent<MagicBullet>().percent = Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].percentBuff * CalculateBuffEnchance(DataMagic.Instance.activeMagic[indexActive].buffName));
                            }
                            if (PlayerBuff.Instance.shadowMist)
                            {
                                clone.gameObject.GetComponent<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString()) * 2;
                                PlayerBuff.Instance.buff[PlayerBuff.Instance.FindBuffIndex("Shadow Mist")].countDurationBuff = 0.01f;
                            }
                            else
                            {
                                clone.gameObject.GetComponent<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString());
                            }

                        }
                    }
                }
                else if (DataMagic.Instance.activeMagic[indexActive].conditionCode == "DashDrive")
                {
                    _characterBehavior.DashDrive();
                    if (DataMagic.Instance.activeMagic[indexActive].magicOBJ != null)
                    {
                        magicOBJ = DataMagic.Instance.activeMagic[indexActive].magicOBJ;
                        GameObject clone = (GameObject)Instantiate(magicOBJ, tranformBullet[DataMagic.Instance.activeMagic[indexActive].spawnNumber].position, Quaternion.identity);
                        if (clone.gameObject.GetComponent<MagicBullet>() != null)
                        {
                            clone.gameObject.GetComponent<MagicBullet>().isRight = _characterBehavior._isFacingRight;
                            clone.gameObject.GetComponent<MagicBullet>().magicType = DataMagic.Instance.activeMagic[indexActive].element.ToString();
                            clone.gameObject.GetComponent<MagicBullet>().ownAttack = this.gameObject;
                            if (DataMagic.Instance.activeMagic[indexActive].buffName != string.Empty)
                            {
                                clone.gameObject.GetComponent<MagicBullet>().buffName = DataMagic.Instance.activeMagic[indexActive].buffName;
                                clone.gameObject.GetComponent<MagicBullet>().buffDuration = DataMagic.Instance.activeMagic[indexActive].buffDuration;
                                clone.gameObject.GetComponent<MagicBullet>().percent = Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].percentBuff * CalculateBuffEnchance(DataMagic.Instance.activeMagic[indexActive].buffName));
                            }
                            if (PlayerBuff.Instance.shadowMist)
                            {
                                clone.gameObject.GetComponent<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString()) * 2;
                                PlayerBuff.Instance.buff[PlayerBuff.Instance.FindBuffIndex("Shadow Mist")].countDurationBuff = 0.01f;
                            }
                            else
                            {
                                clone.gameObject.GetComponent<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString());
                            }
                        }
                    }
                }
                else if (DataMagic.Instance.activeMagic[indexActive].conditionCode == "BackSlide")
                {
                    _characterBehavior.BackSlide();
                    if (DataMagic.Instance.activeMagic[indexActive].magicOBJ != null)
                    {
                        magicOBJ = DataMagic.Instance.activeMagic[indexActive].magicOBJ;
                        GameObject clone = (GameObject)Instantiate(magicOBJ, tranformBullet[DataMagic.Instance.activeMagic[indexActive].spawnNumber].position, Quaternion.identity);
                        if (clone.gameObject.GetComponent<MagicBullet>() != null)
                        {
                            clone.gameObject.GetComponent<MagicBullet>().isRight = _characterBehavior._isFacingRight;
                            clone.gameObject.GetComponent<MagicBullet>().magicType = DataMagic.Instance.activeMagic[indexActive].element.ToString();
                            clone.gameObject.GetComponent<MagicBullet>().ownAttack = this.gameObject;
                            if (DataMagic.Instance.activeMagic[indexActive].buffName != string.Empty)
                            {
                                clone.gameObject.GetComponent<MagicBullet>().buffName = DataMagic.Instance.activeMagic[indexActive].buffName;
                                clone.gameObject.GetComponent<MagicBullet>().buffDuration = DataMagic.Instance.activeMagic[indexActive].buffDuration;
                                clone.gameObject.GetComponent<MagicBullet>().percent = Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].percentBuff * CalculateBuffEnchance(DataMagic.Instance.activeMagic[indexActive].buffName));
                            }
                            if (PlayerBuff.Instance.shadowMist)
                            {
                                clone.gameObject.GetComponent<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString()) * 2;
                                PlayerBuff.Instance.buff[PlayerBuff.Instance.FindBuffIndex("Shadow Mist")].countDurationBuff = 0.01f;
                            }
                            else
                            {
                                clone.gameObject.GetComponent<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString());
                            }

                        }
                    }
                }
                else if (DataMagic.Instance.activeMagic[indexActive].conditionCode == "Smash")
                {
                    _characterBehavior.CallSmash();
                }
                else if (DataMagic.Instance.activeMagic[indexActive].conditionCode == "Teleport")
                {
                    _characterBehavior.CallTeleport();
                    if (DataMagic.Instance.activeMagic[indexActive].magicOBJ != null)
                    {
                        magicOBJ = DataMagic.Instance.activeMagic[indexActive].magicOBJ;
                        GameObject clone = (GameObject)Instantiate(magicOBJ, tranformBullet[DataMagic.Instance.activeMagic[indexActive].spawnNumber].position, Quaternion.identity);
                        if (clone.gameObject.GetComponent<MagicBullet>() != null)
                        {
                            clone.gameObject.GetComponent<MagicBullet>().isRight = _characterBehavior._isFacingRight;
                            clone.gameObject.GetComponent<MagicBullet>().magicType = DataMagic.Instance.activeMagic[indexActive].element.ToString();
                            clone.gameObject.GetComponent<MagicBullet>().ownAttack = this.gameObject;
                            if (DataMagic.Instance.activeMagic[indexActive].buffName != string.Empty)
                            {
                                clone.gameObject.GetComponent<MagicBullet>().buffName = DataMagic.Instance.activeMagic[indexActive].buffName;
                                clone.gameObject.GetComponent<MagicBullet>().buffDuration = DataMagic.Instance.activeMagic[indexActive].buffDuration;
                                clone.gameObject.GetComponent<MagicBullet>().percent = Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].percentBuff * CalculateBuffEnchance(DataMagic.Instance.activeMagic[indexActive].buffName));
                            }
                            if (PlayerBuff.Instance.shadowMist)
                            {
                                clone.gameObject.GetComponent<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString()) * 2;
                                PlayerBuff.Instance.buff[PlayerBuff.Instance.FindBuffIndex("Shadow Mist")].countDurationBuff = 0.01f;
                            }
                            else
                            {
                                clone.gameObject.GetComponent<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString());
                            }
                        }
                    }
                }


            }
        }
        else if (DataMagic.Instance.activeMagic[indexActive].magicType == DataMagic.MagicType.Recover)
        {
            // Recover heals only with spawnNumber 1 and a positive buffStat.hp. The amount comes
            // from the damage formula, so it scales with mg (or at for Power) and takes the 0.8 to
            // 1.2 roll.
            if (DataMagic.Instance.activeMagic[indexActive].spawnNumber == 1)
            {
                magicOBJ = DataMagic.Instance.activeMagic[indexActive].magicOBJ;
                Instantiate(magicOBJ, tranformBullet[1].position, Quaternion.identity);
                if (DataMagic.Instance.activeMagic[indexActive].buffStat.hp > 0)
                {
                    int healingHP = Mathf.FloorToInt(CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString()));
            TextDamage.Instance.SpawnText("Heal", healingHP.ToString(), tranformBullet[1].position);
                    _characterBehavior.Healing(healingHP);
                }
            }
        }



        // Extra effects keyed by conditionCode run after the main effect, whatever the magicType.
        if (DataMagic.Instance.activeMagic[indexActive].specialCondition)
        {
            // Half HP costs half of the current hp after the spell; the text shows the same hp / 2
            // that is subtracted.
            if (DataMagic.Instance.activeMagic[indexActive].conditionCode == "Half HP")
            {
                TextDamage.Instance.SpawnText("Damage", (_characterBehavior.summaryStat.hp / 2).ToString(), transform.position);
                _characterBehavior.summaryStat.hp -= _characterBehavior.summaryStat.hp / 2;
                _characterBehavior.UpdateHUD();
            }
            else if (DataMagic.Instance.activeMagic[indexActive].conditionCode == "Refresh")
            {
                // Cuts every other slot's running cooldown to 0.5 and leaves the casting slot's
                // own cooldown as set. A slot at 0 stays at 0, since only values above 0 are
                // touched.
                if (currentSlot != 1) { if (cooldownSlotI > 0) { cooldownSlotI = 0.5f; } }
                if (currentSlot != 2) { if (cooldownSlotII > 0) { cooldownSlotII = 0.5f; } }
                if (currentSlot != 3) { if (cooldownSlotIII > 0) { cooldownSlotIII = 0.5f; } }
            }
            else if (DataMagic.Instance.activeMagic[indexActive].conditionCode == "ABarrier")
            {
                // Uses up the Aqua Barrier buff that Cast required for this condition.
                if (PlayerBuff.Instance.FindBuff("Aqua Barrier"))
                {
                    PlayerBuff.Instance.buff[PlayerBuff.Instance.FindBuffIndex("Aqua Barrier")].countDurationBuff = 0.01f;
                }
            }
        }

        // The Naturalize refund is 75% of the base mpUse, floored, not of the reduced cost
        // actually paid: an mpUse of 30 refunds 22. It also applies when Dark Trade made the cast
        // free.
        if (PlayerBuff.Instance.naturalizeRecycle)
        {
            EffectManager.Instance.PlayingEffect("Naturalize", transform.position);
            var mpRecycle = Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].mpUse * 0.75f);
            _characterBehavior.HealingMP(mpRecycle);
            TextDamage.Instance.SpawnText("Heal-MP", mpRecycle.ToString(), transform.position);
        }

    }
    /// <summary>
    /// Spawns the current spell's projectile like the Attack path of ActiveMagic, but sets up only
    /// a MagicBullet on the root, ignores Shadow Mist and adds no burst gauge. With no magicOBJ it
    /// does nothing.
    /// </summary>
    public void SpawnMagicAttack()
    {
        if (DataMagic.Instance.activeMagic[indexActive].magicOBJ != null)
        {
            magicOBJ = DataMagic.Instance.activeMagic[indexActive].magicOBJ;
            GameObject clone = (GameObject)Instantiate(magicOBJ, tranformBullet[DataMagic.Instance.activeMagic[indexActive].spawnNumber].position, Quaternion.identity);
            if (clone.gameObject.GetComponent<MagicBullet>() != null)
            {
                clone.gameObject.GetComponent<MagicBullet>().isRight = _characterBehavior._isFacingRight;
                clone.gameObject.GetComponent<MagicBullet>().magicType = DataMagic.Instance.activeMagic[indexActive].element.ToString();
                clone.gameObject.GetComponent<MagicBullet>().ownAttack = this.gameObject;
                if (DataMagic.Instance.activeMagic[indexActive].buffName != string.Empty)
                {
                    clone.gameObject.GetComponent<MagicBullet>().buffName = DataMagic.Instance.activeMagic[indexActive].buffName;
                    clone.gameObject.GetComponent<MagicBullet>().buffDuration = DataMagic.Instance.activeMagic[indexActive].buffDuration;
                    clone.gameObject.GetComponent<MagicBullet>().percent = Mathf.FloorToInt(DataMagic.Instance.activeMagic[indexActive].percentBuff * CalculateBuffEnchance(DataMagic.Instance.activeMagic[indexActive].buffName));
                }

                clone.gameObject.GetComponent<MagicBullet>().Damage = CalculateMagicDamage(DataMagic.Instance.activeMagic[indexActive].baseDamage, DataMagic.Instance.activeMagic[indexActive].multipleDamage, DataMagic.Instance.activeMagic[indexActive].element.ToString());
            }
        }
    }

    /// <summary>
    /// Same 0.5 cut as the Refresh condition, but for all three slots, including the one just used.
    /// </summary>
    public void ResetCooldown()
    {
        if (cooldownSlotI > 0) { cooldownSlotI = 0.5f; }
        if (cooldownSlotII > 0) { cooldownSlotII = 0.5f; }
        if (cooldownSlotIII > 0) { cooldownSlotIII = 0.5f; }
    }

    /// <summary>
    /// Returns 0 before the random roll when both base and multiplier are 0. Power scales with at,
    /// every other element with mg * 1.35; the result is multiplied by CalculateElement and a
    /// random 0.8 to 1.2, then truncated. Example: mg 100, multiplier 1.5, base 20 gives 222.5; an
    /// element factor of 1.1 gives 244.75; a roll of 1.0 returns 244.
    /// </summary>
    public int CalculateMagicDamage(float _baseDamage, float _multipleDmg, string _element)
    {
        if(_baseDamage == 0 && _multipleDmg == 0) { return 0; }
        float damageFinal;
        if (_element == "Power")
        {
            damageFinal = (_characterBehavior.summaryStat.at * _multipleDmg) + _baseDamage;
            damageFinal *= CalculateElement(_element);
            damageFinal *= UnityEngine.Random.Range(0.8f, 1.2f);
        }
        else
        {
            damageFinal = (_characterBehavior.summaryStat.mg * 1.35f * _multipleDmg) + _baseDamage;
            damageFinal *= CalculateElement(_element);
            damageFinal *= UnityEngine.Random.Range(0.8f, 1.2f);
        }
        return (int)damageFinal;
    }

    /// <summary>
    /// Per-element damage multiplier from the character's stats; any element name not listed gets
    /// 1.
    /// </summary>
    public float CalculateElement(string elementType)
    {
        if (elementType == "Fire") { return _characterBehavior.summaryStat.elementEnchance.fireEnchance; }
        else if (elementType == "Water") { return _characterBehavior.summaryStat.elementEnchance.waterEnchance; }
        else if (elementType == "Wind") { return _characterBehavior.summaryStat.elementEnchance.windEnchance; }
        else if (elementType == "Earth") { return _characterBehavior.summaryStat.elementEnchance.earthEnchance; }
        else if (elementType == "Power") { return _characterBehavior.summaryStat.elementEnchance.powerEnchance; }
        else if (elementType == "Holy") { return _characterBehavior.summaryStat.elementEnchance.holyEnchance; }
        else if (elementType == "Dark") { return _characterBehavior.summaryStat.elementEnchance.darkEnchance; }
        else return 1;
    }

    /// <summary>
    /// Cooldown rate for CountCooldown: the element's stat plus the fairy boost, capped at 4.
    /// Unlike the cast-speed version it starts from 0, so for an unlisted element only the boost
    /// counts. With a stat of 1.2 and a boost of 0.3 the rate is 1.5, and a 9-second cooldown lasts
    /// 6 seconds.
    /// </summary>
    public float CalculateCooldown(string elementType)
    {
        float reduceCD = 0f;
        if (elementType == "Fire") { reduceCD = _characterBehavior.summaryStat.elementEnchance.fireCooldown; }
        if (elementType == "Water") { reduceCD = _characterBehavior.summaryStat.elementEnchance.waterCooldown; }
        if (elementType == "Wind") { reduceCD = _characterBehavior.summaryStat.elementEnchance.windCooldown; }
        if (elementType == "Earth") { reduceCD = _characterBehavior.summaryStat.elementEnchance.earthCooldown; }
        if (elementType == "Power") { reduceCD = _characterBehavior.summaryStat.elementEnchance.powerCooldown; }
        if (elementType == "Holy") { reduceCD = _characterBehavior.summaryStat.elementEnchance.holyCooldown; }
        if (elementType == "Dark") { reduceCD = _characterBehavior.summaryStat.elementEnchance.darkCooldown; }
        reduceCD += _characterBehavior.fairyBoost.boostCDDec;
        if (reduceCD > 4.0f) { reduceCD = 4.0f; }
        return reduceCD;
    }
    /// <summary>
    /// MP multiplier. The reduction is the element's stat plus the fairy boost, capped at 1 so the
    /// cost can fall to 0 but no lower, and the method returns 1 - reduction. A stat of 0.15 and a
    /// boost of 0.1 give 0.75, so an mpUse of 40 costs 30.
    /// </summary>
    public float CalculateMpDecrease(string elementType)
    {
        float reduceMP = 0f;
        if (elementType == "Fire") { reduceMP = _characterBehavior.summaryStat.elementEnchance.fireMpDec; }
        else if (elementType == "Water") { reduceMP = _characterBehavior.summaryStat.elementEnchance.waterMpDec; }
        else if (elementType == "Wind") { reduceMP = _characterBehavior.summaryStat.elementEnchance.windMpDec; }
        else if (elementType == "Earth") { reduceMP = _characterBehavior.summaryStat.elementEnchance.earthMpDec; }
        else if (elementType == "Power") { reduceMP = _characterBehavior.summaryStat.elementEnchance.powerMpDec; }
        else if (elementType == "Holy") { reduceMP = _characterBehavior.summaryStat.elementEnchance.holyMpDec; }
        else if (elementType == "Dark") { reduceMP = _characterBehavior.summaryStat.elementEnchance.darkMpDec; }
        reduceMP += _characterBehavior.fairyBoost.boostMPDec;
        if (reduceMP > 1.0f) { reduceMP = 1.0f; }
        return ConvertPercent(reduceMP);
    }
    /// <summary>
    /// Turns a reduction fraction into the share that is left: 0.25 becomes 0.75.
    /// </summary>
    public float ConvertPercent(float _num)
    {
        return 1 - _num;
    }

    /// <summary>
    /// Cast-speed multiplier used by CastingEnd; values above 1 shorten the cast. Unlisted elements
    /// start from 1 and listed ones from their stat; the fairy boost is then added and the sum
    /// capped at 3, so a cast takes at least a third of its castime.
    /// </summary>
    public float CalculateCastDecrease(string elementType)
    {
        float reduceCast = 1f;
        if (elementType == "Fire") { reduceCast = _characterBehavior.summaryStat.elementEnchance.fireCastDec; }
        else if (elementType == "Water") { reduceCast = _characterBehavior.summaryStat.elementEnchance.waterCastDec; }
        else if (elementType == "Wind") { reduceCast = _characterBehavior.summaryStat.elementEnchance.windCastDec; }
        else if (elementType == "Earth") { reduceCast = _characterBehavior.summaryStat.elementEnchance.earthCastDec; }
        else if (elementType == "Power") { reduceCast = _characterBehavior.summaryStat.elementEnchance.powerCastDec; }
        else if (elementType == "Holy") { reduceCast = _characterBehavior.summaryStat.elementEnchance.holyCastDec; }
        else if (elementType == "Dark") { reduceCast = _characterBehavior.summaryStat.elementEnchance.darkCastDec; }
        reduceCast += _characterBehavior.fairyBoost.boostCTDec;
        if (reduceCast > 3.0f) { reduceCast = 3.0f; }
        return reduceCast;
    }
    /// <summary>
    /// Status-effect multiplier for Burn, Freeze and Stun; any other buff name gets 1.
    /// </summary>
    public float CalculateBuffEnchance(string buffType)
    {
        if (buffType == "Burn") { return _characterBehavior.summaryStat.elementEnchance.burnEnchance; }
        else if (buffType == "Freeze") { return _characterBehavior.summaryStat.elementEnchance.freezeEnchance; }
        else if (buffType == "Stun") { return _characterBehavior.summaryStat.elementEnchance.stunEnchance; }
        else return 1;
    }

    /// <summary>
    /// Ratio for both UI gauges. Each caller reaches it only inside a loop that needs the maximum
    /// above 0: castingTime starts at castime and the draw timer at cooldownTime. So the division
    /// never sees a zero divisor there.
    /// </summary>
    float ConvertGuage(float curValue, float maxValue)
    {
        return curValue / maxValue;
    }
}
