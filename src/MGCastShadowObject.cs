/// <summary>
/// The objects that cast a shadow on the ground. Shadows are not drawn here, so there is nothing
/// for the class to keep: InitializeClass, called where a scene readies its actor classes, has
/// nothing to reset.
/// </summary>
public static class MGCastShadowObject
{
	public static void InitializeClass()
	{
	}
}
