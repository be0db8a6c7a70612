/// <summary>
/// Serves as the common base type for every signal data class and maps a signal name to a fresh
/// instance of the matching subclass. CreateSignalStructure matches the exact, case-sensitive
/// string, and each known name is the subclass name without its Signal suffix, so
/// "CameraEffect_Quake" yields a new CameraEffect_QuakeSignal with its field defaults set. Any
/// other string, including null or a differently cased name, falls through the switch and returns
/// null, so callers must handle that result. A new signal type is only reachable through this
/// method once a case for it is added.
/// </summary>
public class ISignalStructure
{
	public static ISignalStructure CreateSignalStructure(string signalName)
	{
		switch (signalName)
		{
		case "InputAction":return new InputActionSignal();
		case "InputEquipDefaultSkill":return new InputEquipDefaultSkillSignal();
		case "Hit":return new HitSignal();
		case "HitSphere":return new HitSphereSignal();
		case "LockLook":return new LockLookSignal();
		case "InputLook":return new InputLookSignal();
		case "InputMove":return new InputMoveSignal();
		case "Test":return new TestSignal();
		case "Default":return new DefaultSignal();
		case "GameObject":return new GameObjectSignal();
		case "ElementalEffect":return new ElementalEffectSignal();
		case "DestroyGameObject":return new DestroyGameObjectSignal();
		case "Sound":return new SoundSignal();
		case "Projectile":return new ProjectileSignal();
		case "Destroy":return new DestroySignal();
		case "AlphaBlend":return new AlphaBlendSignal();
		case "SendActionWeapon":return new SendActionWeaponSignal();
		case "Visible":return new VisibleSignal();
		case "LineTrail":return new LineTrailSignal();
		case "CameraEffect_Quake":return new CameraEffect_QuakeSignal();
		case "CameraEffect_ZoomShot": return new CameraEffect_ZoomShotSignal();
		case "SuperAmmor":return new SuperAmmorSignal();
		case "RotationSpeed":return new RotationSpeedSignal();
		case "StateEffect":return new StateEffectSignal();
		case "ResetLook":return new ResetLookSignal();
		case "CheckTarget":return new CheckTargetSignal();
		case "CheckPriorityTarget":return new CheckPriorityTargetSignal();
		case "Skill":return new SkillSignal();
		case "AutoLook":return new AutoLookSignal();
		case "SignalValueModifier":return new SignalValueModifierSignal();
		case "DamageAlarm":return new DamageAlarmSignal();
		case "DisableShadow":return new DisableShadowSignal();
		case "DistanceReaction":return new DistanceReactionSignal();
		case "DropObject":return new DropObjectSignal();
        case "SkillProperty":return new SkillPropertySignal();
        }
		
		return null;
	}
}
