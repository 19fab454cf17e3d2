/*
 * Holds a vehicle's base settings and the current settings built from them by multiplying in all
 * active buffs, with HP carried across rebuilds. Changes arrive through Change, which can start a
 * buff and sends HP through HPChange for team and armour handling; other settings are added to
 * directly. When HP reaches zero, Death records statistics, rolls a bonus drop and tells the
 * vehicle and game controller. A human vehicle then counts down to Respawn, while an AI vehicle is
 * disabled and destroyed. Buff coroutines rebuild the current settings when a buff starts and when
 * it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Combines all values that can change(hp, armor, mass, fuelRes, etc.)
/// also containes local event for top menu
/// </summary>
public class ZRCommonSettings : MonoBehaviour
{
    public int level;
    public ZRSettings settings = new ZRSettings();
    public ZRSettings currentSettings = new ZRSettings();
    public List<ZRBuff> buffs = new List<ZRBuff>();
    public ZRBonusSystem bonusSystem;

    public int team = -1;
    public bool destroyed;

    public int effectDestroy = 3;

    public ZRStatisticSystem statistic;

    ZRExploder exploder;
    ZRVehicle vehicle;

    ZRTaskTarget taskTarget;

    public event OnSettingChangeHandler OnSettingChangeEvent = delegate { };
    public event OnTimerHandler OnTimerEvent = delegate { };
    public event OnBuffStatusChanged OnBuffStatusChangedEvent = delegate { };

    private void Awake()
    {
        exploder = GetComponent<ZRExploder>();
        vehicle = GetComponent<ZRVehicle>();
        bonusSystem = GetComponent<ZRBonusSystem>();
        statistic = new ZRStatisticSystem();
        // settings.Init runs before the first rebuild, which copies settings into currentSettings.
        settings.Init();

        UpdateCurrentSettings();

        Subscribe();
    }

    private void Start()
    {
        taskTarget = GetComponent<ZRTaskTarget>();
    }

    public void UpdateCurrentSettings(bool start = false)
    {
        // The current HP is saved before currentSettings is replaced by a copy of the base
        // settings, and it is written back unless start is true; a start rebuild takes HP from the
        // base settings instead, which the vehicle relies on after scaling them.
        ZRValue val = currentSettings[ZRSetting.HP].Clone();
        currentSettings = settings.Clone();
        if (!start)
        {
            if (val.max > 0)
            {
                currentSettings[ZRSetting.HP, true] = val;
            }
        }
        currentSettings.Multyply(buffs.GetSettings().Clone());
    }

    void OnDestroy()
    {
        UnSubscribe();
    }

    public void BuffOn(ZRBuff buff, ZRVehicle performer)
    {
        // A buff that is already active is ignored, so the same buff never stacks or restarts its
        // timer.
        if (buffs.Contains(buff)) return;
        StartCoroutine(BuffStartRoutine(buff, performer));
    }

    IEnumerator BuffStartRoutine(ZRBuff buff, ZRVehicle performer)
    {
        Debug.Log("BuffStartRoutine: " + buff.name);
        buffs.Add(buff);

        // The periodic routine starts only after the buff is in the list, because its loop runs
        // only while the list contains the buff.
        if (buff.type == ZRBuffType.Periodic)
        {
            StartCoroutine(BuffPeriodicRoutine(buff, performer));
        }

        UpdateCurrentSettings();
        buff.Begin(this);
        OnBuffStatusChangedEvent();

        // Removal waits for the full duration. Death clears the list early, but this routine still
        // rebuilds and ends the buff when the time is up, unless the object is destroyed first.
        yield return new WaitForSeconds(buff.duration);

        buffs.Remove(buff);
        UpdateCurrentSettings();
        OnBuffStatusChangedEvent();
        buff.End();
    }

    IEnumerator BuffPeriodicRoutine(ZRBuff buff, ZRVehicle performer)
    {
        while (buffs.Contains(buff))
        {
            yield return new WaitForSeconds(buff.step);

            for (int i = 0; i < buff.settings.count; i++)
            {
                var setting = buff.settings.names[i];
                // Each tick changes the setting by the buff's value times the current setting,
                // credited to the performer, so HP ticks go through that performer's team check
                // and statistics.
                Change(setting, buff.settings.values[i].current * currentSettings[setting], ZRDamageType.None, performer);
            }
        }
    }

    void Subscribe()
    {
        // Any buffs set in the inspector are dropped here.
        buffs.Clear();

        ZRGameController.OnBattleEndedEvent += OnBattleEndedReaction;
    }

    void UnSubscribe()
    {
        ZRGameController.OnBattleEndedEvent -= OnBattleEndedReaction;
    }

    void OnBattleEndedReaction()
    {
        // Only a vehicle without sync, or one owned locally, reports; and only a player-controlled
        // one passes its statistics on.
        if (vehicle == null || (vehicle.sync != null && !vehicle.sync.photonView.isMine))
        {
            return;
        }
        if (vehicle.playerControlled)
        {
            ZRStatistic.ChangeStatistic(statistic);
        }
    }

    public void OnExplosionReaction(ZRSettings settings, ZRVehicle performer, int buffId = -1)
    {
        // A vehicle is never hurt by its own explosion.
        if (performer.commonSettings == this)
        {
            return;
        }
        // Rolled damage is truncated to an int and negated, so 37.8 becomes -37.
        Change(ZRSetting.HP, -(int)settings[ZRSetting.Damage].RandomValue(), ZRDamageType.Explosion, performer, buffId);
    }

    public void Change(ZRSettings settings, ZRSetMode mode)
    {
        for (int i = 0; i < settings.count; i++)
        {
            float value = settings.values[i].RandomValue();
            var setting = settings.names[i];
            if (mode == ZRSetMode.Multyply)
            {
                value *= currentSettings[setting].max;
            }

            // The change is capped at the room left below max, so with current at 80 that 50
            // becomes 20; negative values are not limited.
            value = Mathf.Min(value, currentSettings[setting].max - currentSettings[setting].current);

            Change(setting, value, ZRDamageType.None);
        }
    }

    public void Change(ZRSetting setting, float delta, ZRDamageType damageType, ZRVehicle performer = null, int buffId = -1)
    {
        if (buffId >= 0)
        {
            BuffOn(ZRBuffController.GetById(buffId), performer);
        }

        switch (setting)
        {
            case ZRSetting.HP:
                HPChange(delta, performer, damageType);
                break;

            default:
                currentSettings[setting].current += delta;
                break;
        }
    }

    public void HPChange(float delta, ZRVehicle performer, ZRDamageType damageType)
    {
        if (destroyed) return;

        // Damage from a teammate is ignored; a performer with team -1 always passes this check.
        if (performer != null)
        {
            if (performer.team != -1)
            {
                if (performer.team == team)
                {
                    return;
                }
            }
        }

        // When armour has a max, the change is multiplied by the armour roll.
        if (currentSettings[ZRSetting.Armor].max > 0)
        {
            delta = currentSettings[ZRSetting.Armor].RandomValue() * delta;
        }

        currentSettings[ZRSetting.HP].current += delta;
        OnSettingChangeEvent(ZRSetting.HP, delta, performer);

        // Only the controller's own vehicle records Loss, and only its hits record Damage, both as
        // absolute values, so positive changes are counted too.
        if (vehicle == ZRGameController.GetController())
        {
            statistic.AdditionParameter(ZRStatisticParam.Loss, Mathf.Abs(delta));
        }
        if (performer == ZRGameController.GetController())
        {
            var param = ZRStatisticParam.Damage;
            performer.commonSettings.statistic.AdditionParameter(param, Mathf.Abs(delta));
        }
        // Death sets destroyed, so later HP changes are ignored until Respawn.
        if (currentSettings[ZRSetting.HP].current <= 0)
        {
            currentSettings[ZRSetting.HP].Reset();
            Death(performer, damageType);
        }
    }

    public void ShowHP(bool show)
    {
        vehicle.ShowHP(show);
    }

    public void Death(ZRVehicle performer = null, ZRDamageType damageType = ZRDamageType.None)
    {
        if (destroyed) return;

        destroyed = true;
        // Clearing buffs stops periodic ticks at their next check.
        buffs.Clear();

        if (bonusSystem != null)
        {
            bonusSystem.CheckIt();
        }

        if (vehicle == ZRGameController.GetController())
        {
            statistic.AdditionParameter(ZRStatisticParam.Deaths, 1);
            if (damageType == ZRDamageType.Ram)
            {
                statistic.AdditionParameter(ZRStatisticParam.Destroy, 1);
            }

            if (vehicle.sync != null)
            {
                ZRConnector.SetCustomProps("deaths", (int)statistic.parameters[ZRStatisticParam.Deaths]);
            }
        }

        if (performer == ZRGameController.GetController())
        {
            performer.commonSettings.statistic.AdditionParameter(ZRStatisticParam.Frags, 1);
            if (performer.sync != null)
            {
                ZRConnector.SetCustomProps("frags", (int)performer.commonSettings.statistic.parameters[ZRStatisticParam.Frags]);
            }
        }

        ZREffects.Play(effectDestroy, 0, transform.position, transform.rotation);

        if (taskTarget != null)
        {
            taskTarget.Complete();
        }

        if (vehicle != null)
        {
            if (performer != null)
            {
                ZRGameController.VehicleDestroyed(vehicle, performer);
            }
            vehicle.Death();

            // A human vehicle counts down to respawn; an AI vehicle loses its colliders after
            // hellTime and is destroyed five seconds later.
            if (!vehicle.ai)
            {
                StartCoroutine(RespawnRoutine(ZRGameController.instance.respawnTime));
            }
            else
            {
                StartCoroutine(GotIntoHell(ZRGameController.instance.hellTime));
            }

            ZRStageController.StartStage();
        }

        if (exploder != null)
        {
            exploder.Explode();
        }
    }

    IEnumerator GotIntoHell(float t)
    {
        yield return new WaitForSeconds(t);

        var coll = gameObject.GetComponentsInChildren<Collider>();
        for (int i = 0; i < coll.Length; i++)
        {
            coll[i].enabled = false;
        }

        StartCoroutine(DestroyRoutine(5));
    }

    IEnumerator DestroyRoutine(float t)
    {
        yield return new WaitForSeconds(t);

        Destroy(gameObject);
    }

    IEnumerator RespawnRoutine(float t)
    {
        // The countdown works in whole seconds: with t at 3, the timer event gets 2, 1 and 0, each
        // followed by a one-second wait, and then Respawn runs.
        float timer = t;
        while (timer > 0)
        {
            timer -= 1;
            OnTimerEvent((int)timer);
            yield return new WaitForSeconds(1);
        }

        Respawn();
    }

    public void Respawn(bool force = false)
    {
        // Force skips restoring HP, clearing destroyed and restoring the exploder, and only lets
        // the vehicle respawn.
        if (!force)
        {
            currentSettings[ZRSetting.HP].Refresh();
            destroyed = false;
            if (exploder != null) exploder.Restore();
        }
        vehicle.Respawn();
    }
}
