/*
 * Drives one falling meteor. Birth places it and picks its speed and size by type, Update moves it
 * toward the target planet each frame during play, and Click destroys it on a tap and may spawn
 * follow-up meteors. Hitting a planet costs a heart and runs the ability checks. Instances come
 * from the object pool and go back through GameManager.MeteorPoolOff. Hard meteors leave a
 * _HARDAFTER meteor behind, and division meteors split into two _DIVSUV pieces that drift
 * sideways. Fast meteors own a warning marker, which is pooled off when they are tapped or hit the
 * planet.
 */
using UnityEngine;

public class Meteor : MonoBehaviour
{
    public enum STATE
    {
        _NONE = 0,
        _MOVE = 1,
        _BURN = 2,
    }

    public enum TYPE
    {
        _NORAML = 0,
        _HARD = 1,
        _HARDAFTER = 2,
        _DIV = 3,
        _DIVSUV = 4,
        _FAST = 5,
        _BOUNS = 6,
    }

    public STATE mSTATE;
    public TYPE mTYPE;

    Transform mTransform;

    /// <summary>
    /// Units per second used by MoveTowards. Birth sets it from the config and then multiplies it
    /// by 100.
    /// </summary>
    [HideInInspector]
    public float speed = 0.1f;

    /// <summary>
    /// Extra velocity added on top of the homing movement. Only split pieces are given a nonzero
    /// value, and Update decays it toward zero.
    /// </summary>
    Vector3 moveDir = Vector3.zero;

    bool b_bonusAni;

    private void Awake()
    {
        mTransform = transform;

    }

    float orgSize;

    GameObject g_FastBirthEff;
    public void Birth()
    {
        // An orgSize of 0 means nothing is cached yet, so the collider radius is read only on the
        // first Birth of a pooled instance.
        if(orgSize == 0)
            orgSize = GetComponent<SphereCollider>().radius;

        // Horizontal spawn offsets are multiplied by the screen aspect ratio. On a 1080x1920
        // portrait screen the ratio is 0.5625, so an offset of 2 lands at x = 1.125.
        float ratio = (float)Screen.width/ Screen.height;

        if (mTYPE == TYPE._FAST)
            mTransform.position = new Vector3(ratio * Random.Range(DataManager.I().mDEnvironment["fastMeteorCreateRelativeRangeLeftOffset"], DataManager.I().mDEnvironment["fastMeteorCreateRelativeRangeRightOffset"]), GameManager.I().startPlanetY, 0f);
        else if (mTYPE == TYPE._BOUNS)
        {
            mTransform.position = new Vector3(ratio * Random.Range(DataManager.I().mDEnvironment["bonusMeteorCreateRelativeRangeLeftOffset"], DataManager.I().mDEnvironment["bonusMeteorCreateRelativeRangeRightOffset"]), Random.Range(DataManager.I().mDEnvironment["bonusMeteorCreateRelativeRangeTopOffset"], DataManager.I().mDEnvironment["bonusMeteorCreateRelativeRangeBottomOffset"]), 0f);
            GetComponent<Animation>().Play("fever_appear");
        }
        else
            mTransform.position = new Vector3(ratio * Random.Range(DataManager.I().mDEnvironment["basicMeteorCreateRelativeRangeLeftOffset"], DataManager.I().mDEnvironment["basicMeteorCreateRelativeRangeRightOffset"]), GameManager.I().startPlanetY, 0f);

        mSTATE = STATE._MOVE;

        if (mTYPE == TYPE._BOUNS)
        {
            // Bonus meteors take their speed and size from environment ranges rather than from the
            // current wave, and their near-planet animation flag is reset for reuse.
            speed = Random.Range(DataManager.I().mDEnvironment["bonusMeteorMinSpeed"], DataManager.I().mDEnvironment["bonusMeteorMaxSpeed"]);
            mTransform.localScale = Vector3.one * Random.Range(DataManager.I().mDEnvironment["bonusMeteorMinSize"], DataManager.I().mDEnvironment["bonusMeteorMaxSize"]);
            b_bonusAni = false;
        }
        else
        {
            DWaveInfo.data dWaveData = DataManager.I().mDWaveInfo[GameManager.I().nowWaveIndex];

            if (mTYPE == TYPE._FAST)
                speed = DataManager.I().mDEnvironment["fastMeteorSpeed"];
            else
                speed = Random.Range(dWaveData.meteorMinSpeed, dWaveData.meteorMaxSpeed);
            
            mTransform.localScale = Vector3.one * Random.Range(dWaveData.meteorMinSize, dWaveData.meteorMaxSize);

            if(mTYPE == TYPE._FAST)
            {
                // Fast meteors place a warning marker on the target planet and keep it in
                // g_FastBirthEff, so Click and Break can return it to the pool.
                g_FastBirthEff = ObjectPool.I().PoolOn("meteor_block_sign", GameManager.I().g_meteor_block_sign, 5f);
                g_FastBirthEff.transform.position = GameManager.I().targetPlanet;

                Vector3 dir = transform.position - g_FastBirthEff.transform.position;
                dir = new Vector3(dir.x, dir.y, 0);
                // Atan2(-x, y) gives the z rotation that turns the marker's up axis toward the
                // meteor. A meteor straight above gives 0 degrees, and one directly to the right
                // gives -90.
                float atan2 = Mathf.Atan2(-dir.x, dir.y);
                //라디안이라는 단위로 나온다.
                atan2 *= Mathf.Rad2Deg;

                g_FastBirthEff.transform.eulerAngles = new Vector3(0, 0, atan2);


            }
            
        }

        // This is applied after every branch, so config speeds are in hundredths of a unit per
        // second; a wave speed of 0.05 becomes 5.
        speed *= 100;
    }

    private void Update()
    {
        if (GameManager.I().mSTATE == GameManager.STATE._PLAY)
        {
            // Homing and drift are applied separately. MoveTowards never overshoots the target,
            // and moveDir then pushes the meteor sideways by its remaining velocity.
            mTransform.position = Vector3.MoveTowards(mTransform.position, GameManager.I().targetPlanet, speed * Time.deltaTime);

            mTransform.position += moveDir * Time.deltaTime;
            // Drift loses divisionMeteorDivisionDeceleration units of speed per second until it
            // reaches zero.
            moveDir = Vector3.MoveTowards(moveDir, Vector3.zero, DataManager.I().mDEnvironment["divisionMeteorDivisionDeceleration"] * Time.deltaTime);

            if (mTYPE == TYPE._BOUNS)
            {
                // The bonus animation plays once, on the first frame the meteor is within 2 units
                // of the target planet.
                if (b_bonusAni == false && Vector3.Distance(mTransform.position, GameManager.I().targetPlanet) < 2f)
                {
                    gameObject.GetComponent<Animation>().Play();
                    b_bonusAni = true;
                }
            }
            else
            {
                if (UIManager.I().mTutorialPanel.tuto1 == false)
                {
                    // While the first tutorial is unfinished, any non-bonus meteor that falls
                    // below the tutorial line starts it, with itself as the subject.
                    if (UIManager.I().mTutorialPanel.g_TutoLine.transform.position.y > transform.position.y)
                    {
                        UIManager.I().mTutorialPanel.Tuto1Start(gameObject);
                    }
                }
            }
        }
    }

    public void Click()
    {
        // Taps count during play and during the tutorial; in any other state they are ignored.
        if(GameManager.I().mSTATE == GameManager.STATE._PLAY || GameManager.I().mSTATE == GameManager.STATE._TUTO )
        {
            if(UIManager.I().mTutorialPanel.tuto1 == false)
            {
                UIManager.I().mTutorialPanel.Tuto1End();
            }

            if (mTYPE == TYPE._HARD)
            {
                // A hard meteor is replaced by a _HARDAFTER meteor at the same spot and scale.
                // Birth is not called for it, so the speed copied here is already multiplied by
                // 100 and is not scaled again.
                GameObject rT = ObjectPool.I().PoolOn("2TouchAfterMeteor", GameManager.I().Base2TouchAfterMeteor.gameObject, -1f);
                rT.SetActive(true);
                rT.transform.position = mTransform.position;
                rT.transform.localScale = mTransform.localScale;

                Meteor rMeteor = rT.GetComponent<Meteor>();
                rMeteor.mTYPE = TYPE._HARDAFTER;
                rMeteor.mSTATE = STATE._MOVE;
                rMeteor.speed = speed;
                
                GameManager.I().TouchBrokenEff(this);
                GameManager.I().MeteorPoolOff(this);
            }
            else if (mTYPE == TYPE._DIV)
            {
                GameObject rT = ObjectPool.I().PoolOn("DivMeteorSuv", GameManager.I().BaseDivMeteorSuv.gameObject, -1f);
                rT.SetActive(true);

                Meteor rMeteor = rT.GetComponent<Meteor>();
                rMeteor.mTYPE = TYPE._DIVSUV;
                rMeteor.mSTATE = STATE._MOVE;
                // Birth runs before the position and scale are set, so its random spawn point and
                // size are overwritten with the parent's, while its wave speed stays.
                rMeteor.Birth();

                rT.transform.position = mTransform.position;
                rT.transform.localScale = mTransform.localScale;

                float deg = Random.Range(DataManager.I().mDEnvironment["divisionMeteorDivisionMinAngle"], DataManager.I().mDEnvironment["divisionMeteorDivisionMaxAngle"]);
                Quaternion rot = Quaternion.Euler(0f, 0f, 90f - deg);

                // Worked example: a 30 degree roll rotates down by 60 degrees to (0.866, -0.5).
                // Flipping y gives (0.866, 0.5), so this piece leaves up and to the right; the
                // second piece flips both axes and leaves up and to the left.
                Vector3 direction = rot * Vector3.down;
                                
                rMeteor.moveDir = direction * DataManager.I().mDEnvironment["divisionMeteorDivisionSpeed"];

                rMeteor.moveDir = new Vector3(rMeteor.moveDir.x, -rMeteor.moveDir.y, 0f);

                rT = ObjectPool.I().PoolOn("DivMeteorSuv", GameManager.I().BaseDivMeteorSuv.gameObject, -1f);
                rT.SetActive(true);
                rMeteor = rT.GetComponent<Meteor>();
                rMeteor.mTYPE = TYPE._DIVSUV;
                rMeteor.mSTATE = STATE._MOVE;
                rMeteor.Birth();

                rT.transform.position = mTransform.position;
                rT.transform.localScale = mTransform.localScale;

                rMeteor.mTYPE = TYPE._DIVSUV;
                rMeteor.mSTATE = STATE._MOVE;

                deg = Random.Range(DataManager.I().mDEnvironment["divisionMeteorDivisionMinAngle"], DataManager.I().mDEnvironment["divisionMeteorDivisionMaxAngle"]);
                rot = Quaternion.Euler(0f, 0f, 90f - deg);

                direction = rot * Vector3.down;

                rMeteor.moveDir = direction * DataManager.I().mDEnvironment["divisionMeteorDivisionSpeed"];
                rMeteor.moveDir = new Vector3(-rMeteor.moveDir.x, -rMeteor.moveDir.y, 0f);

                GameManager.I().TouchBrokenEff(this);
                GameManager.I().MeteorPoolOff(this);
            }
            else
            {
                if (mTYPE == TYPE._FAST)
                    ObjectPool.I().PoolOff("meteor_block_sign", g_FastBirthEff);

                GameManager.I().TouchBrokenEff(this);
                GameManager.I().MeteorPoolOff(this);
            }

            // Bonus meteors get their own destruction sound, and every other type shares the
            // normal one.
            if(mTYPE == TYPE._BOUNS)
                SoundManager.I().Play(SoundManager.Sound._game_destroy_bonus);
            else
                SoundManager.I().Play(SoundManager.Sound._game_destroy);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        Break(collision.gameObject);
    }

    private void OnTriggerEnter(Collider collision)
    {
        Break(collision.gameObject);
    }

    /// <summary>
    /// Only contact with the Planet layer counts. A bonus meteor that reaches the planet is just
    /// removed, and no heart is lost.
    /// </summary>
    void Break(GameObject g)
    {
        if (g.layer == LayerMask.NameToLayer("Planet"))
        {
            if (mTYPE == TYPE._BOUNS)
                GameManager.I().MeteorPoolOff(this);
            else
            {
                bool restart = false;

                if (mTYPE == TYPE._FAST)
                    ObjectPool.I().PoolOff("meteor_block_sign", g_FastBirthEff);

                // In test mode no heart is lost, but the rest of the hit handling still runs.
                if(GameManager.I().b_Test == false)
                    UIManager.I().SetHeart(--GameManager.I().nowHeart);

                // 연타방벽 스킬보유, 발동 체크
                bool comboDefence = false;
                // Each chance check rolls 0 to 100 against the ability's parameter1 as a
                // percentage. ComboDefense only keeps the combo and fever gauge from being reset
                // below.
                if (GameManager.I().Ability(DAbilityInfo.TYPE._ComboDefense) && Random.Range(0f, 100f) <= DataManager.I().mDAbilityInfo[DAbilityInfo.TYPE._ComboDefense].parameter1)
                {
                    comboDefence = true;
                    UIManager.I().mInGameMsg.Birth(InGameMsg.TYPE._ActiveSkill, DAbilityInfo.TYPE._ComboDefense);
                }

                // 피버오토 스킬보유, 발동 체크
                if (GameManager.I().Ability(DAbilityInfo.TYPE._AutoFever) && GameManager.I().nowHeart > 0 && GameManager.I().feverCombo >= (int)DataManager.I().mDEnvironment["needComboForFeverMode"])
                {
                    // When AutoFever can fire, fever starts in place of the normal hit handling
                    // and the method returns. The damage effect, rebirth, ActionReaction and
                    // game-over steps below are therefore skipped for this hit.
                    GameManager.I().FeverStart();
                    UIManager.I().mInGameMsg.Birth(InGameMsg.TYPE._ActiveSkill, DAbilityInfo.TYPE._AutoFever);
                    GameManager.I().combo = 0;
                    return;
                }

                if (comboDefence == false)
                {
                    GameManager.I().combo = 0;
                    GameManager.I().feverCombo = 0;
                    UIManager.I().ViewFeverGauge(0);
                }


                GameManager.I().BrokenEff(this);
                UIManager.I().g_Combo.SetActive(false);

                // 부활스킬 발동체크
                if (GameManager.I().nowHeart == 0 && GameManager.I().Ability(DAbilityInfo.TYPE._Rebirth) && Random.Range(0f, 100f) <= DataManager.I().mDAbilityInfo[DAbilityInfo.TYPE._Rebirth].parameter1 && GameManager.I().b_Rebirth == false)
                {
                    // Rebirth can restore the last heart only once per run, because b_Rebirth is
                    // set here and also by the ad continue in GameOverWin.
                    GameManager.I().b_Rebirth = true;
                    UIManager.I().SetHeart(++GameManager.I().nowHeart);
                    UIManager.I().mInGameMsg.Birth(InGameMsg.TYPE._ActiveSkill, DAbilityInfo.TYPE._Rebirth);
                    restart = true;
                }

                //반작용
                if (GameManager.I().Ability(DAbilityInfo.TYPE._ActionReaction) && Random.Range(0f, 100f) <= DataManager.I().mDAbilityInfo[DAbilityInfo.TYPE._ActionReaction].parameter1)
                {
                    // ActionReaction sets the fever combo to exactly the threshold, so the gauge
                    // shows full even after the reset above.
                    GameManager.I().feverCombo = (int)DataManager.I().mDEnvironment["needComboForFeverMode"];
                    UIManager.I().ViewFeverGauge(GameManager.I().feverCombo);
                    UIManager.I().mInGameMsg.Birth(InGameMsg.TYPE._ActiveSkill, DAbilityInfo.TYPE._ActionReaction);
                }

                GameObject objEff = ObjectPool.I().PoolOn("eff_planetdamage", GameManager.I().g_eff_planetdamage, 5f);
                objEff.transform.position = g.transform.position;

                Vector3 dir = transform.position - objEff.transform.position;
                dir = new Vector3(dir.x, dir.y, 0);
                // Uses the same angle rule as the fast marker, pointing the damage effect from the
                // planet toward the meteor.
                float atan2 = Mathf.Atan2(-dir.x, dir.y);
                //라디안이라는 단위로 나온다.
                atan2 *= Mathf.Rad2Deg;

                objEff.transform.eulerAngles = new Vector3(0, 0, atan2);
                UIManager.I().mInGameMsg.Birth(InGameMsg.TYPE._HeartBreak, DAbilityInfo.TYPE._None);

                // Losing the last heart opens the game-over window with its parent, switches to
                // the result state, stops the looping music and loops the result theme.
                if (GameManager.I().nowHeart <= 0)
                {
                    UIManager.I().g_GameOverWin.transform.parent.gameObject.SetActive(true);
                    UIManager.I().g_GameOverWin.SetActive(true);
                    GameManager.I().mSTATE = GameManager.STATE._RESULT;
                    SoundManager.I().Stop();
                    SoundManager.I().Play(SoundManager.Sound._BGM_gameResult, true);
                }

                GameManager.I().MeteorPoolOff(this);
            }
        }
    }
}
