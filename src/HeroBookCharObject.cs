/*
 * Shows one character's card in a hero book: Init looks up an entry in the "avatar" table and
 * checks whether it has an object name for the actor's class. If it does, the card shows the owned
 * group with the hero image; if not, it shows the not-owned group. Either way it fills in the
 * nickname, level and class icon. Selecting asks the parent HeroBookInfoUI to equip the avatar.
 * Init must run first, because it stores the parent and actor that selection relies on.
 */
using UnityEngine;

public class HeroBookCharObject : MonoBehaviour
{
	private const int STAR_COUNT = 5;

	//공통
	public GameObject Group_Common;
	public UILabel		LBL_Name;
	public UISprite		SPR_CharIcon;

	//미보유
	public GameObject NoHero;					//미보유인 경우 On

	//보유
	public UISprite		SPR_HeroImg;

	//그룹 보유
	public GameObject	 Group_On;
	public UILabel		 LBL_OnLv;
	public UILabel		 LBL_OnHeroName;
	public UIImageButton BTN_Select;
	public UIImageButton BTN_Cancel;

	//미보유
	public GameObject Group_Off;
	public UILabel	  LBL_OffLv;
	public UILabel	  LBL_OffHeroName;

	public GameObject[] starPoint = new GameObject[STAR_COUNT];

	//===========================

	private HeroBookInfoUI parent	= null;
	/// <summary>
	/// True between a Select press and a Cancel press; SetButton shows Cancel while it is true.
	/// </summary>
	private bool		   isSelected = false;		//선택중
	private DnActor		   actor	= null;
	private int			   avatar_id = 0;

	public void Init(HeroBookInfoUI parent, DnActor kActor, int avatar_id)
	{
		this.parent  = parent;
		this.actor	 = kActor;
		this.avatar_id = avatar_id;

		isSelected = false;
		// Buttons are reset before the table lookups, so an early return on a missing table or
		// entry still leaves Select showing, though the labels keep whatever they held before.
		SetButton(isSelected);

		EtTable table = Singleton<DnTableMng>.Instance.GetTable("avatar");
		if(table == null)
		{
			Debug.LogError("avatar table is null");
			return;
		}

		THavatar avatar_table = table.GetItem<THavatar>(avatar_id, false);
		if(avatar_table == null)
		{
			Debug.LogError("avatar item is null -> " + avatar_id);
			return;
		}

		// Only the name column matching the actor's class counts: an Archer actor whose entry has
		// _ObjectName1 set but _ObjectName2 empty gets the not-owned layout.
		bool comp_actor = false;
		if(!System.String.IsNullOrEmpty(avatar_table._ObjectName1)
			&& kActor.State.actorType == DnActorState.ActorType.Warrior )
		{
			comp_actor = true;
		}
		else if(!System.String.IsNullOrEmpty(avatar_table._ObjectName2)
			&& kActor.State.actorType == DnActorState.ActorType.Archer )
		{
			comp_actor = true;
		}
		else if( !System.String.IsNullOrEmpty(avatar_table._ObjectName3)
			&& kActor.State.actorType == DnActorState.ActorType.Cleric )
		{
			comp_actor = true;
		}
		else if( !System.String.IsNullOrEmpty(avatar_table._ObjectName4)
			&& kActor.State.actorType == DnActorState.ActorType.Sorceress )
		{
			comp_actor = true;
		}

		if(comp_actor)
		{
			Group_On.SetActive(true);
			Group_Off.SetActive(false);

			NoHero.SetActive(false);

			this.SPR_HeroImg.spriteName = avatar_table._IconName;

			for(int i = 0 ; i < STAR_COUNT ; ++i )
			{
				starPoint[i].SetActive(false);
			}

			this.LBL_OnLv.text		= kActor.State.Level.ToString();
			this.LBL_OnHeroName.text = Singleton<UIStringMng>.Instance.GetString(avatar_table._Name);
		}
        else
        {
            Group_On.SetActive(false);
            Group_Off.SetActive(true);

            NoHero.SetActive(true);

            this.SPR_HeroImg.enabled = false;

			for(int i = 0 ; i < STAR_COUNT ; ++i )
			{
				starPoint[i].SetActive(false);
			}

			this.LBL_OffLv.text       = kActor.State.Level.ToString();
			this.LBL_OffHeroName.text = Singleton<UIStringMng>.Instance.GetString(avatar_table._Name);
        }
		
		this.LBL_Name.text	   = kActor.CharNickName;
		this.SPR_CharIcon.spriteName = DnGameAttribute.ActorTypeImageStringNew(kActor.State.actorType);
	}

	/// <summary>
	/// Exactly one of the two buttons is visible at a time: Cancel while enable is true, Select
	/// otherwise.
	/// </summary>
	public void SetButton(bool enable)
	{
		if(enable)
		{	
			BTN_Select.gameObject.SetActive(false);
			BTN_Cancel.gameObject.SetActive(true);
		}
		else
		{
			BTN_Select.gameObject.SetActive(true);
			BTN_Cancel.gameObject.SetActive(false);
		}
	}

	//선택중일때
	public bool IsSelected()
	{
		return isSelected;
	}

	public DnActor GetActor()
	{
		return actor;
	}

	private void OnSelectChar()
	{
		isSelected = true;
		SetButton(isSelected);
		// The parent receives the actor's UniqueID, not the avatar_id this card was built with.
		parent.RequestEquipAvatar(actor.UniqueID);
	}

	private void OnCancelChar()
	{
		// Cancelling only resets this card and sends nothing to the parent.
		isSelected = false;
		SetButton(isSelected);
	}
}
