/// <summary>
/// The cash store as the newer screens open it (UIList.Shop_CashStoreUI, from the currency bar's
/// cash button, the team level popup and the not-enough box): the shop on its purchase tab of
/// dragon stones. The shop is a screen of the older generation, so this one shows nothing of its
/// own: it leaves UIManager's stack at once and opens the shop afresh, as the heart button does.
/// </summary>
public class Shop_CashStoreUI : GeneralUI
{
	public override void Open()
	{
		MonoSingleton<UIManager>.instance._PopStack( this );

		if( ShopUI._IS_INSTANCED && ShopUI.Instance.mIsOpen )
		{
			ShopUI.Instance.Close();
		}
		ShopUI.Instance.Open( CashStoreUI.StoreItemUIType.DragonStone, eMAIN_CATEGORY_TYPE.PURCHASE, ePURCHASE_CATEGORY_TYPE.DRAGONSTONE );
	}
}
