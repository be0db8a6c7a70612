/*
 * Moves a projectile in a straight line and applies damage when its action system raises hit
 * signals. InitializeProjectile must run first: it reads the projectile's script parameters,
 * records the start point and can turn the projectile toward the nearest valid target found by
 * SearchTarget. Each frame, Update then advances the projectile along its forward axis and queues
 * "Destroy" once it passes its range or its player shooter has died. OnSignal receives "Hit" and
 * "HitSphere" signals from the DnActionBase. It damages actors, and props when CheckProp is set,
 * then switches to the signal's ChangeMyAction or queues "Destroy".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DnProjectileTrajectoriesLinear : MonoBehaviour
{
    protected DnActionBase              m_ActionBase = null;
    protected DnProjectile              m_Projectile = null;

    /// <summary>
    /// Both defaults are overwritten by InitializeProjectile: the range comes from float parameter
    /// 1 or the weapon length, and the speed comes from float parameter 0.
    /// </summary>
    public float m_fMaxLength = 5.0f;
    public float m_fSpeed = 5.0f;
    /// <summary>
    /// Set in InitializeProjectile; Update measures the distance travelled from this point.
    /// </summary>
    private Vector3 m_vStartPosition = Vector3.zero;

    /// <summary>
    /// Returned by ToString as the description of the script parameters this component reads.
    /// </summary>
    private string mDescription = "1 : 발사체 속도(Float, 미터/초), 자동 방향설정On/Off (Int, 0/1) \r\n"
            + " 2 : 사정거리(Float, 미터)\r\n3 : 유지시간(Float, 초) : 0이거나 등록 안하면 사용 안함";

    /// <summary>
    /// If either component is missing the field stays null; a null m_ActionBase stops Update from
    /// moving the projectile and leaves OnSignal unregistered.
    /// </summary>
    void Awake()
    {
        m_ActionBase = SundriesFunc.GetComponent<DnActionBase>(gameObject);
        m_Projectile = SundriesFunc.GetComponent<DnProjectile>(gameObject);
    }

    /// <summary>
    /// OnSignal is registered here and removed in OnDisable, so a disabled projectile stops
    /// handling hit signals.
    /// </summary>
    void OnEnable()
    {
        if (m_ActionBase != null)
            m_ActionBase.InsertSignalReceiver(OnSignal);
    }

    void OnDisable()
    {
        if (m_ActionBase != null)
            m_ActionBase.RemoveSignalReceiver(OnSignal);
    }

    /// <summary>
    /// Float parameter 0 must exist, because the speed is read from it without a length check.
    /// </summary>
    public void InitializeProjectile()
    {
        m_vStartPosition = transform.position;
        if (m_Projectile.ScriptParamFloat.Length > 1)
            m_fMaxLength = m_Projectile.ScriptParamFloat[1];
        else
            m_fMaxLength = m_Projectile.GetWeaponLength();
        m_fSpeed = m_Projectile.ScriptParamFloat[0];

        // An optional lifetime: if float parameter 2 is present and nonzero, a coroutine queues
        // "Destroy" after that many seconds, whatever the distance travelled.
        if (m_Projectile.ScriptParamFloat.Length > 2 && m_Projectile.ScriptParamFloat[2] != 0f)
        {
            StartCoroutine(DestroyObject(m_Projectile.ScriptParamFloat[2]));
        }

        // Auto-aim stays on when the int parameter array is empty or its first value is zero or
        // negative; any positive first value turns it off.
        bool useAutoLook = true;
        //자동조준인지
        if (m_Projectile.ScriptParamInt.Length > 0 && m_Projectile.ScriptParamInt[0] > 0)
        {
            useAutoLook = false;
        }

        // An actor target overrides a prop target even when the prop is nearer. With no target at
        // all, the current forward is kept.
        if (useAutoLook)
        {
            //자동조준이면
            DnActor actorTarget;
            DnProp propTarget;
            SearchTarget(out actorTarget, out propTarget);

            Vector3 direction = transform.forward;
            if(propTarget != null)
            {
                direction = (propTarget.transform.position - transform.position);
            }
            if (actorTarget != null)
            {
                direction = (actorTarget.transform.position - transform.position);
            }
            
            // The vector is normalised before it is assigned, so only the direction toward the
            // target is kept and the distance is dropped.
            direction.Normalize();
            transform.forward = direction;
        }
    }

    /// <summary>
    /// Movement stops once the current action is "Destroy", so the projectile stays still while
    /// that action plays.
    /// </summary>
    void Update()
    {
        if (m_ActionBase == null)
            return;

        if (m_ActionBase.GetCurrentAction() == "Destroy")
            return;

        // Movement is frame-rate independent; for example, a speed of 5 with a deltaTime of 0.02
        // moves the projectile 0.1 m.
        transform.position += transform.forward * m_fSpeed * Time.deltaTime;

        // Squared lengths avoid a square root; with a range of 5 the projectile is out of range
        // once the squared distance exceeds 25.
        if ((transform.position - m_vStartPosition).sqrMagnitude > (m_fMaxLength * m_fMaxLength))
        {
            m_ActionBase.SetActionQueue("Destroy", 0, 2.0f, 0.0f);

        }
        // The cast yields null for shooters that are not DnPlayerActor, so only a dead player
        // shooter ends the projectile early.
        DnPlayerActor player = m_Projectile.GetShooter() as DnPlayerActor;
        if ( player && player.State.IsDie() )
        {
            m_ActionBase.SetActionQueue("Destroy", 0, 2.0f, 0.0f);
        }
    }
    /// <summary>
    /// This is the cone angle passed to the hit query that SearchTarget uses to pick aim targets.
    /// </summary>
    public float m_fTraceAngle = 20.0f;
    /// <summary>
    /// The method scans a cone 0 to 15 units ahead and 0 to 1 unit high, and keeps the nearest
    /// candidate by squared distance. It fills both out parameters and returns the chosen
    /// GameObject, or null.
    /// </summary>
    private GameObject SearchTarget(out DnActor actorTarget, out DnProp propTarget)
    {
        actorTarget = null;
        propTarget = null;

        List<DnActor> ActorList = MGHitObject.CalcHitObject<DnActor>(transform.position, transform.forward, 0f, 15f, 0f, 1f, 0f, m_fTraceAngle);
        float fTargetDistance = float.MaxValue;
        GameObject target = null;
        // A HitResult with only Attacker set, used just to ask each actor whether the shooter may
        // hit it.
        MGHitObject.HitResult hitResult = new MGHitObject.HitResult();
        hitResult.Attacker = m_Projectile.GetShooter();
        foreach (DnActor actor in ActorList)
        {
            if (m_Projectile.GetShooter() == actor)
                continue;
            if (actor.IsHittable(hitResult, false) == false)
                continue;
            Vector3 vSub = actor.trans.position - transform.position;
            // 최대한 타겟과 먼 적은 배제시킨다.
            float fDistance = vSub.sqrMagnitude;

            // The comparison is strict, so a later candidate at the same distance replaces the
            // earlier one.
            if (fDistance > fTargetDistance)
                continue;

            fTargetDistance = fDistance;
            target = actor.gameObject;
            actorTarget = actor;
        }

        // Props are compared against the nearest actor's distance, so a nearer prop becomes the
        // return value. actorTarget still keeps the earlier actor, though, and
        // InitializeProjectile aims at that actor.
        if (m_Projectile.CheckProp)
        {
            List<DnProp> PropList = MGHitObject.CalcHitObject<DnProp>(transform.position, transform.forward, 0f, 15f, 0f, 1f, 0f, m_fTraceAngle);
            foreach (DnProp prop in PropList)
            {
                Vector3 vSub = prop.trans.position - transform.position;
                // 최대한 타겟과 먼 적은 배제시킨다.
                float fDistance = vSub.sqrMagnitude;

                if (fDistance > fTargetDistance)
                    continue;

                fTargetDistance = fDistance;
                target = prop.gameObject;
                propTarget = prop;
            }
        }

        if (target == null)
            return null;

        return target;
    }

    /// <summary>
    /// The two signal types are handled separately; any other signal name is ignored.
    /// </summary>
    private void OnSignal(EtActionSignal Signal, float fSignalStartTime, float fSignalEndTime, int nSignalArrayIndex)
    {
        switch (Signal.SignalName)
        {
            case "Hit":
                HitSignal pStructure = Signal.GetSignalStructure<HitSignal>();

                // The local offset is turned into world space along the projectile's axes; for
                // example, offset (1, 0, 2) places the centre 2 units ahead and 1 unit to the
                // right.
                Vector3 vExplosionCenter = transform.position;
                Vector3 vOffset = pStructure.Offset;
                vExplosionCenter += transform.forward * vOffset.z;
                vExplosionCenter += transform.right * vOffset.x;
                vExplosionCenter += transform.up * vOffset.y;

                List<DnActor> ActorList = MGHitObject.CalcHitObject<DnActor>(vExplosionCenter, transform.forward,
                    pStructure.MinDistance, pStructure.MaxDistance, pStructure.MinHeight, pStructure.MaxHeight,
                    pStructure.CenterAngle, pStructure.Angle);

                bool isHit = false;
                Vector3 Direction = Vector3.zero;
                // A HitLookDirection of 1 sends the projectile's forward vector as the hit
                // direction; 0 or any other value sends a zero vector.
                switch (pStructure.HitLookDirection)
                {
                    case 0:
                        Direction = Vector3.zero;
                        break;
                    case 1:
                        Direction = transform.forward;
                        break;
                }

                foreach (DnActor actor in ActorList)
                {
                    // isHit is set only when an actor accepts the damage. Props damaged further
                    // down do not count as hits, so they never change the projectile's action.
                    if (actor.OnDamage(new MGHitObject.HitResult(
                                    m_Projectile.GetShooter(),
                                    m_Projectile,
                                    Signal,
                                    vExplosionCenter,
                                    Direction,
                                    0.0f), true, -1) == false)
                        continue;

                    isHit = true;
                }

                // After a hit the projectile switches to the signal's ChangeMyAction if one is
                // set, and otherwise queues "Destroy". Nothing happens if "Destroy" is already the
                // current action.
                if (isHit)
                {
                    if (!string.IsNullOrEmpty(pStructure.ChangeMyAction) && m_ActionBase.GetCurrentAction() != "Destroy")
                    {
                        m_ActionBase.SetAction(pStructure.ChangeMyAction, 0.0f, 2.0f, false);
                    }
                    else if (m_ActionBase.GetCurrentAction() != "Destroy")
                    {
                        m_ActionBase.SetActionQueue("Destroy", 0, 2.0f, 0.0f);
                    }
                }

                if (m_Projectile.CheckProp)
                {
                    List<DnProp> PropList = MGHitObject.CalcHitObject<DnProp>(vExplosionCenter, transform.forward,
                        pStructure.MinDistance, pStructure.MaxDistance, pStructure.MinHeight, pStructure.MaxHeight,
                        pStructure.CenterAngle, pStructure.Angle);

                    foreach (DnProp prop in PropList)
                    {
                        if (prop.OnDamage(new MGHitObject.HitResult(
                                        m_Projectile.GetShooter(),
                                        m_Projectile,
                                        Signal,
                                        vExplosionCenter,
                                        Direction,
                                        0.0f)) == false)
                            continue;                       
                    }
                }
                

                break;

            case "HitSphere":
                HitSphereSignal pHitSphereStructure = Signal.GetSignalStructure<HitSphereSignal>();
                // Offset and Radius are indexed up to SphereCount, so both arrays need at least
                // that many entries.
                int sphereCount = pHitSphereStructure.SphereCount;
                bool isHit1 = false;
                Vector3 direction = Vector3.zero;
                switch (pHitSphereStructure.HitLookDirection)
                {
                    case 0:
                        direction = Vector3.zero;
                        break;
                    case 1:
                        direction = transform.forward;
                        break;
                }
                // Each sphere's centre is the projectile position plus that sphere's offset,
                // rotated into the projectile's axes as in the "Hit" case.
                for (int i = 0; i < sphereCount; i++)
                {
                    Vector3 vHitSphereCenter = transform.position;
                    Vector3 vOffset1 = pHitSphereStructure.Offset[i];
                    float radius = pHitSphereStructure.Radius[i];
                    vHitSphereCenter += transform.forward * vOffset1.z;
                    vHitSphereCenter += transform.right * vOffset1.x;
                    vHitSphereCenter += transform.up * vOffset1.y;

                    List<DnActor> ActorList1 = MGHitObject.CalcHitObject<DnActor>(vHitSphereCenter, radius);

                    foreach (DnActor actor in ActorList1)
                    {
                        if (actor.OnDamage(new MGHitObject.HitResult(
                                        m_Projectile.GetShooter(),
                                        m_Projectile,
                                        Signal,
                                        vHitSphereCenter,
                                        direction,
                                        0.0f), true, -1) == false)
                            continue;

                        isHit1 = true;
                    }

                    // 프랍이면
                    if (m_Projectile.CheckProp)
                    {
                        List<DnProp> PropList = MGHitObject.CalcHitObject<DnProp>(vHitSphereCenter, radius);
                        foreach (DnProp prop in PropList)
                        {
                            if (prop.OnDamage(new MGHitObject.HitResult(
                                            m_Projectile.GetShooter(),
                                            m_Projectile,
                                            Signal,
                                            vHitSphereCenter,
                                            direction,
                                            0.0f)) == false)
                                continue;

                            // Unlike the "Hit" case, prop hits here count toward the action
                            // change.
                            isHit1 = true;
                        }
                    }

                    // Spheres are tested in order, and the loop stops after the first sphere that
                    // hits. For example, if sphere 0 misses and sphere 1 hits, sphere 2 is never
                    // tested.
                    if (isHit1)
                        break;
                }

                if (isHit1)
                {
                    if (!string.IsNullOrEmpty(pHitSphereStructure.ChangeMyAction) && m_ActionBase.GetCurrentAction() != "Destroy")
                    {
                        m_ActionBase.SetAction(pHitSphereStructure.ChangeMyAction, 0.0f, 2.0f, false);
                    }
                    else if (m_ActionBase.GetCurrentAction() != "Destroy")
                    {
                        m_ActionBase.SetActionQueue("Destroy", 0, 2.0f, 0.0f);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Started from InitializeProjectile only when a nonzero lifetime parameter exists; it waits
    /// the given number of seconds and then queues "Destroy".
    /// </summary>
    IEnumerator DestroyObject(float second)
    {
        yield return new WaitForSeconds(second);
        m_ActionBase.SetActionQueue("Destroy", 0, 2.0f, 0.0f);
    }

    public override string ToString()
    {
        return mDescription;
    }
}
