/*
 * Moves a projectile in a straight line toward an auto-aimed target, damages whatever its first
 * successful hit signal reaches, and can then spawn a follow-on projectile for a chained attack.
 * InitializeProjectile scales the range and speed by extra float parameters, reads the chain count
 * and always turns toward the nearest target found by SearchTarget. The m_bHit flag lets only one
 * signal land a hit per projectile. MakeOtherProjectile then creates the next projectile at the
 * current pose, copies the skill, weapon and state effects, passes on the parameters with the
 * chain count reduced by one, and adds the hit object to the new projectile's ignore list so that
 * it picks a different target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class DnProjectileTrajectoriesLinearChain : MonoBehaviour
{
    protected DnActionBase m_ActionBase = null;
    protected DnProjectile m_Projectile = null;
    /// <summary>
    /// Set by the first signal that lands a hit and reset in InitializeProjectile; once set, later
    /// Hit and HitSphere signals return at once.
    /// </summary>
    bool m_bHit = false;
    /// <summary>
    /// The prefab used to create each follow-on projectile, taken from the projectile in
    /// InitializeProjectile.
    /// </summary>
    GameObject m_kLoadedGameObject = null;
    public float m_fMaxLength = 5.0f;
    public float m_fSpeed = 5.0f;
    public float m_fTraceAngle = 20.0f;

    /// <summary>
    /// Overwritten from int parameter 2; a follow-on projectile is spawned only when this is
    /// greater than 1.
    /// </summary>
    public int m_nChainCount = 1;

    private Vector3 m_vStartPosition = Vector3.zero;

    private string mDescription = "";

    /// <summary>
    /// With no DnActionBase, Update does nothing and OnSignal is never registered.
    /// </summary>
    void Awake()
    {
        m_ActionBase = SundriesFunc.GetComponent<DnActionBase>(gameObject);
        m_Projectile = SundriesFunc.GetComponent<DnProjectile>(gameObject);
    }

    /// <summary>
    /// Registration is paired with removal in OnDisable, so only enabled projectiles receive hit
    /// signals.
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
    /// Clearing m_bHit here lets a projectile that is initialised again land a new hit.
    /// </summary>
    public void InitializeProjectile()
    {
        m_bHit = false;
        m_vStartPosition = transform.position;
        // The range is the base range (float parameter 1 or the weapon length) multiplied by float
        // parameter 4 and divided by 500. For example, a base of 10 with a factor of 100 gives
        // 1000 / 500 = 2 units.
        if (m_Projectile.ScriptParamFloat.Length > 1)
            m_fMaxLength = m_Projectile.ScriptParamFloat[1] * m_Projectile.ScriptParamFloat[4];
        else
            m_fMaxLength = m_Projectile.GetWeaponLength() * m_Projectile.ScriptParamFloat[4];

        m_fMaxLength /= 500.0f;
        // The speed is float parameter 0 scaled by float parameter 3, so both must exist.
        m_fSpeed = m_Projectile.ScriptParamFloat[0] * m_Projectile.ScriptParamFloat[3];

        m_nChainCount = m_Projectile.ScriptParamInt[2];

        m_kLoadedGameObject = m_Projectile.LoadedGameObject;

        //자동조준
        DnActor actorTarget;
        DnProp propTarget;
        SearchTarget(out actorTarget, out propTarget);

        Vector3 direction = transform.forward;
        if (propTarget != null)
        {
            direction = (propTarget.transform.position - transform.position);
        }
        if (actorTarget != null)
        {
            direction = (actorTarget.transform.position - transform.position);
        }

        direction.Normalize();
        transform.forward = direction;
    }

    /// <summary>
    /// Once the current action is "Destroy", movement stops.
    /// </summary>
    void Update()
    {
        if (m_ActionBase == null)
            return;

        if (m_ActionBase.GetCurrentAction() == "Destroy")
            return;

        // The projectile moves speed times deltaTime units along its forward axis each frame.
        transform.position += transform.forward * m_fSpeed * Time.deltaTime;

        // Squared distances are compared; a range of 2 means the projectile is out of range once
        // the squared distance exceeds 4.
        if ((transform.position - m_vStartPosition).sqrMagnitude > (m_fMaxLength * m_fMaxLength))
        {
            m_ActionBase.SetActionQueue("Destroy", 0, 2.0f, 0.0f);
            
        }
    }

    /// <summary>
    /// The method searches a 15-unit, 1-unit-high cone for the nearest hittable actor, then for
    /// props, and returns the nearest GameObject or null. It skips the shooter and every object on
    /// the projectile's ignore list, so a chained projectile never re-targets the object it was
    /// spawned from.
    /// </summary>
    private GameObject SearchTarget(out DnActor actorTarget, out DnProp propTarget)
    {
        actorTarget = null;
        propTarget = null;

        List<DnActor> ActorList = MGHitObject.CalcHitObject<DnActor>(transform.position, transform.forward, 0f, 15f, 0f, 1f, 0f, m_fTraceAngle);
        float fTargetDistance = float.MaxValue;
        GameObject target = null;        
        // Only Attacker is filled in; the result is used to ask IsHittable whether the shooter can
        // hit each actor.
        MGHitObject.HitResult hitResult = new MGHitObject.HitResult();
        hitResult.Attacker = m_Projectile.GetShooter();
        foreach (DnActor actor in ActorList)
        {
            if (m_Projectile.GetShooter() == actor)
                continue;
            if (actor.IsHittable(hitResult, false) == false)
                continue;
            if ( m_Projectile.m_listIgnoreCustomCheckTarget.Contains(actor.gameObject) )
                continue;
            
            Vector3 vSub = actor.trans.position - transform.position;
            // 최대한 타겟과 먼 적은 배제시킨다.
            float fDistance = vSub.sqrMagnitude;

            // The comparison is strict, so among candidates at equal distance the last one wins.
            if (fDistance > fTargetDistance)
                continue;

            fTargetDistance = fDistance;
            target = actor.gameObject;
            actorTarget = actor;
        }

        // Props are measured against the best actor distance, so a nearer prop becomes the return
        // value, while actorTarget remains set and still decides the aim.
        if (m_Projectile.CheckProp)
        {
            List<DnProp> PropList = MGHitObject.CalcHitObject<DnProp>(transform.position, transform.forward, 0f, 15f, 0f, 1f, 0f, m_fTraceAngle);
            foreach (DnProp prop in PropList)
            {
                if (m_Projectile.m_listIgnoreCustomCheckTarget.Contains(prop.gameObject))
                    continue;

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

        return  target;
    }

    private void OnSignal(EtActionSignal Signal, float fSignalStartTime, float fSignalEndTime, int nSignalArrayIndex)
    {
        switch (Signal.SignalName)
        {
            case "Hit":
                // Only the first signal that lands a hit takes effect; later hit signals are
                // ignored.
                if (m_bHit)
                    return;

                HitSignal pStructure = Signal.GetSignalStructure<HitSignal>();

                // The local offset is converted along the forward, right and up axes; for example,
                // offset (0, 1, 3) places the centre 3 units ahead and 1 unit up.
                Vector3 vExplosionCenter = transform.position;
                Vector3 vOffset = pStructure.Offset;
                vExplosionCenter += transform.forward * vOffset.z;
                vExplosionCenter += transform.right * vOffset.x;
                vExplosionCenter += transform.up * vOffset.y;

                List<DnActor> ActorList = MGHitObject.CalcHitObject<DnActor>(vExplosionCenter, transform.forward,
                    pStructure.MinDistance, pStructure.MaxDistance, pStructure.MinHeight, pStructure.MaxHeight,
                    pStructure.CenterAngle, pStructure.Angle);

                Vector3 Direction = Vector3.zero;
                // A HitLookDirection of 1 sends the forward vector as the hit direction; any other
                // value leaves it at zero.
                switch (pStructure.HitLookDirection)
                {
                    case 0:
                        Direction = Vector3.zero;
                        break;
                    case 1:
                        Direction = transform.forward;
                        break;
                }

                // This holds the last object that accepted damage; a damaged prop later in the
                // order replaces an actor. Only this one object is handed to MakeOtherProjectile
                // as the object to ignore.
                GameObject hitObject = null;
                foreach (DnActor actor in ActorList)
                {
                    // The ignore list keeps a follow-on projectile from damaging the object that
                    // spawned it.
                    if (m_Projectile.m_listIgnoreCustomCheckTarget.Contains(actor.gameObject))
                        continue;

                    if (actor.OnDamage(new MGHitObject.HitResult(
                                    m_Projectile.GetShooter(),
                                    m_Projectile,
                                    Signal,
                                    vExplosionCenter,
                                    Direction,
                                    0.0f), true, -1) == false)
                        continue;

                    hitObject = actor.gameObject; 
                }

                if (m_Projectile.CheckProp)
                {
                    List<DnProp> PropList = MGHitObject.CalcHitObject<DnProp>(vExplosionCenter, transform.forward,
                        pStructure.MinDistance, pStructure.MaxDistance, pStructure.MinHeight, pStructure.MaxHeight,
                        pStructure.CenterAngle, pStructure.Angle);

                    foreach (DnProp prop in PropList)
                    {
                        if (m_Projectile.m_listIgnoreCustomCheckTarget.Contains(prop.gameObject))
                            continue;

                        if (prop.OnDamage(new MGHitObject.HitResult(
                                        m_Projectile.GetShooter(),
                                        m_Projectile,
                                        Signal,
                                        vExplosionCenter,
                                        Direction,
                                        0.0f)) == false)
                            continue;

                        hitObject = prop.gameObject;
                    }
                }

                // Every object in the area is damaged, but the projectile changes action and can
                // chain only when at least one of them accepted the damage.
                if (hitObject != null)
                {
                    m_bHit = true;

                    if (!string.IsNullOrEmpty(pStructure.ChangeMyAction) && m_ActionBase.GetCurrentAction() != "Destroy")
                    {
                        m_ActionBase.SetAction(pStructure.ChangeMyAction, 0.0f, 2.0f, false);
                    }
                    else if (m_ActionBase.GetCurrentAction() != "Destroy")
                    {
                        m_ActionBase.SetActionQueue("Destroy", 0, 2.0f, 0.0f);

                    }

                    // For example, with a chain count of 3 this projectile spawns one more, and
                    // the parameters passed on carry a count of 2.
                    if (m_nChainCount > 1)
                        MakeOtherProjectile(hitObject);
                }                

                break;

            case "HitSphere":

                // This uses the same single-hit guard as the "Hit" case.
                if (m_bHit)
                    return;

                HitSphereSignal pHitSphereStructure = Signal.GetSignalStructure<HitSphereSignal>();
                int sphereCount = pHitSphereStructure.SphereCount;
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
                GameObject hitObject1 = null;
                for (int i = 0; i < sphereCount; i++)
                {
                    Vector3 vHitSphereCenter = transform.position;
                    Vector3 vOffset1 = pHitSphereStructure.Offset[i];
                    float radius = pHitSphereStructure.Radius[i];
                    vHitSphereCenter += transform.forward * vOffset1.z;
                    vHitSphereCenter += transform.right * vOffset1.x;
                    vHitSphereCenter += transform.up * vOffset1.y;
                    
                    // Each sphere's centre and radius come from index i, so Offset and Radius need
                    // at least SphereCount entries.
                    List<DnActor> ActorList1 = MGHitObject.CalcHitObject<DnActor>(vHitSphereCenter, radius);

                    foreach (DnActor actor in ActorList1)
                    {
                        if (m_Projectile.m_listIgnoreCustomCheckTarget.Contains(actor.gameObject))
                            continue;

                        if (actor.OnDamage(new MGHitObject.HitResult(
                                        m_Projectile.GetShooter(),
                                        m_Projectile,
                                        Signal,
                                        vHitSphereCenter,
                                        direction,
                                        0.0f), true, -1) == false)
                            continue;

                        hitObject1 = actor.gameObject;
                    }

                    // 프랍이면
                    if (m_Projectile.CheckProp && hitObject1 == null)
                    {
                        List<DnProp> PropList = MGHitObject.CalcHitObject<DnProp>(vHitSphereCenter, radius);
                        foreach (DnProp prop in PropList)
                        {
                            if (m_Projectile.m_listIgnoreCustomCheckTarget.Contains(prop.gameObject))
                                continue;

                            if (prop.OnDamage(new MGHitObject.HitResult(
                                            m_Projectile.GetShooter(),
                                            m_Projectile,
                                            Signal,
                                            vHitSphereCenter,
                                            direction,
                                            0.0f)) == false)
                                continue;

                            hitObject1 = prop.gameObject;
                        }
                    }

                    // Testing stops at the first sphere that hits, and the later spheres are
                    // skipped.
                    if( hitObject1 != null )
                        break;
                }

                if (hitObject1 != null)
                {
                    m_bHit = true;

                    if (!string.IsNullOrEmpty(pHitSphereStructure.ChangeMyAction) && m_ActionBase.GetCurrentAction() != "Destroy")
                    {
                        m_ActionBase.SetAction(pHitSphereStructure.ChangeMyAction, 0.0f, 2.0f, false);
                    }
                    else if (m_ActionBase.GetCurrentAction() != "Destroy")
                    {
                        m_ActionBase.SetActionQueue("Destroy", 0, 2.0f, 0.0f);
                    }

                    if (m_nChainCount > 1)
                        MakeOtherProjectile(hitObject1);
                }
                break;
        }
    }

    /// <summary>
    /// The new projectile starts at this projectile's current position, forward direction and
    /// scale, so it launches from the point of impact.
    /// </summary>
    private void MakeOtherProjectile(GameObject kHitObject)
    {
        Vector3 pos = transform.position;
        Vector3 angle = transform.forward;
        Vector3 scale = transform.localScale;
        DnProjectile projectile =  DnProjectile.Create(m_Projectile.GetShooter(), m_kLoadedGameObject, pos, angle,scale);
        if ( projectile != null )
        {
            m_Projectile.ActorState.SetBaseStateValue(projectile.ActorState);

            projectile.actorSkill = m_Projectile.actorSkill;
            projectile.actorWeapon = m_Projectile.actorWeapon;

            // Each state-effect property group is cloned into a new group named after the new
            // projectile's item, added under the same key and attached to the new projectile's
            // StateEffect.
            foreach (int key in m_Projectile.dicStateEffectPropertyGroup.Keys)
            {
                 DnStateEffectPropertyGroup pPropertyGroup = new DnStateEffectPropertyGroup(projectile.m_szItemName);
                m_Projectile.dicStateEffectPropertyGroup[key].CloneSignalPropertyList(pPropertyGroup);
                projectile.dicStateEffectPropertyGroup.Add(key, pPropertyGroup);
                pPropertyGroup.AddPropertyGroup(projectile.StateEffect);
            }

            // The count is decremented in this projectile's own int array before the array is
            // passed on, so the next link reads a smaller chain count. A chain ends once a
            // projectile's count is 1 or less.
            m_Projectile.ScriptParamInt[2]--;

            // Parameters and the ignore entry are set before InitializeProjectile is sent, because
            // initialisation reads the chain count and SearchTarget reads the ignore list when it
            // aims.
            projectile.SetScriptParam(m_Projectile.ScripParamCount, m_Projectile.ScriptParamInt, m_Projectile.ScriptParamFloat,m_Projectile.LoadedGameObject);
            projectile.CheckProp = m_Projectile.CheckProp;
            projectile.ChangeAction = m_Projectile.ChangeAction;

            if (projectile.Action != null)
                projectile.Action.SetActionQueue("Idle", 0, 2.0f, 0.0f);

            projectile.m_listIgnoreCustomCheckTarget.Add(kHitObject);
            // Unity calls InitializeProjectile on every component of the new GameObject that
            // defines it, and raises no error if none does.
            projectile.gameObject.SendMessage("InitializeProjectile", SendMessageOptions.DontRequireReceiver);
            projectile.Action.SetActionQueue("hit", 0, 2.0f, 0.0f);
        }
    }

    /// <summary>
    /// The description is empty, so ToString returns an empty string.
    /// </summary>
    public override string ToString()
    {
        return mDescription;
    }
}
