using System.Collections.Generic;

/// <summary>
/// The task of the item store: the random market offer and the limits on buying each currency.
/// </summary>
public class ItemStoreTask : Task<ItemStoreTask>
{
	public RandomItemStore RandomItem = new RandomItemStore();
	// Buying limits by wealth type.
	public Dictionary<byte, DnWealthInfoNet> m_DicWealthInfo = new Dictionary<byte, DnWealthInfoNet>();

	public ItemStoreTask()
	{
		Instance = this;
	}
}
