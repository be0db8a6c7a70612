/*
 * Sets up an equipment-preview scene. Awake loads tables, localization, settings, sound and tasks,
 * then builds one hidden actor for each of four classes, wearing its basic parts and a hair item.
 * Equip activates only the actor of an item's first permitted class and puts the item on it.
 * Update ticks the shared systems every frame and points the orbit camera at that actor only while
 * a mouse button is held.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ItemEquipFrame : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the most recently awakened instance is the one exposed.
	/// </summary>
	public static ItemEquipFrame Instance = null;
	
	public Color AmbientLight;
	private MouseOrbit m_kMouseOrbit;

	Dictionary<DnActorState.ActorType, DnActor> m_dicActor;
	DnActor m_kCurrentActor;

	void Awake()
	{
		Instance = this;

		RenderSettings.ambientLight = AmbientLight;
		m_dicActor = new Dictionary<DnActorState.ActorType, DnActor>();
		
		Application.targetFrameRate = 60;
		// Seeds UnityEngine.Random from the current clock ticks, truncated to int.
		UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
		Singleton<DnLocalize>.Instance.Initialize("UIString/Localize", DnLocalize.Language.Korea);
		// Tables must load before the actors below are built, since Initialize_Player reads
		// basicparts and charcreate.
		Singleton<DnTableMng>.Instance.Initialize("Table/TableList");
		Singleton<GameSetting>.Instance.LoadSetting();

		Singleton<EtActionCoreMng>.Instance.Initialize(true);
		Singleton<EtSoundMng>.Instance.Initialize();

		Singleton<TaskManager>.Instance.Initialize();
		Singleton<LevelDifference>.Instance.Initialize();

		//필드옵션
		Singleton<DnGameAttribute>.Instance.Initialize();

		//강화/옵션
		DnEnchantItem.Initialize();

		Singleton<TaskManager>.Instance.AddTask(new ItemTask());
		Singleton<TaskManager>.Instance.AddTask(new PlayerTask());
		
		DnActor.InitializeClass();
		MGCastShadowObject.InitializeClass();
		
		// Dictionary.Add throws on a duplicate key, so each class is added once.
		m_dicActor.Add(DnActorState.ActorType.Archer, Initialize_Player(DnActorState.ActorType.Archer));
		m_dicActor.Add(DnActorState.ActorType.Cleric, Initialize_Player(DnActorState.ActorType.Cleric));
		m_dicActor.Add(DnActorState.ActorType.Sorceress, Initialize_Player(DnActorState.ActorType.Sorceress));
		m_dicActor.Add(DnActorState.ActorType.Warrior, Initialize_Player(DnActorState.ActorType.Warrior));
		
		// The main camera is expected to carry MouseOrbit, which Update and Equip then drive.
		m_kMouseOrbit = Camera.main.GetComponent<MouseOrbit>();
		m_kMouseOrbit.distance = 4.0f;
	}

	private DnActor Initialize_Player(DnActorState.ActorType eActorType)
	{
		int nActorID = (int) eActorType;
		
		DnActor kActor = DnActor.CreateActor(nActorID, EtActionBase.USE_ELENEMT.Common);
		// The post-increment gives this actor the counter's current value and advances the shared
		// counter for the next one.
		kActor.UniqueID = DnActor.s_nUniqueCount++;
		kActor.Initialize();
		
		MAPartsBody sPartsBodyAction = kActor.GetComponent<MAPartsBody>();
		List<ITableHeader> listBasicparts = Singleton<DnTableMng>.Instance.Value2ItemList<int>("basicparts", "_ClassID",
		                                                                                 nActorID, false, false);
		if(null != listBasicparts)
		{
			foreach(THbasicparts kItem in listBasicparts)
			{
				int nItemID = kItem._ItemID;
				int nItemCount = kItem._Count;
				int nSeed = kItem._Seed;
				sPartsBodyAction.EquipFromItem(DnItem.Create(nItemID, nSeed, nItemCount), true);
			}
		}
		
		// Hair 장착
		THcharcreate kHairType = Singleton<DnTableMng>.Instance.Value2Item<int>("charcreate", "_ActorID", nActorID) as THcharcreate;
		if(null != kHairType)
		{
			// _HairType holds semicolon-separated item IDs; one entry is picked with
			// GetRandomValue and parsed, and a non-numeric entry makes Convert.ToInt32 throw
			// FormatException.
			string[] split_hairType = kHairType._HairType.Split(new char[]{';'});
			int nHair = Convert.ToInt32( split_hairType.GetRandomValue<string>() );
			sPartsBodyAction.EquipFromItem(DnItem.Create(nHair, 0, 1, 0, 1), false);
		}
		
		kActor.SetVisible(false);
		
		return kActor;
	}
	
	void Update()
	{
		Process();
	
		if (null != m_kCurrentActor)
		{
			bool bMouseButton = false;
			// Checks Unity mouse buttons 0 to 2; holding any of them locks the camera on the actor
			// and lets the scroll wheel change the distance.
			for (int i = 0; i < 3; ++i)
			{
				if (Input.GetMouseButton(i))
				{
					bMouseButton = true;
					break;
				}
			}
			
			if (bMouseButton)
			{
				m_kMouseOrbit.target = m_kCurrentActor.transform;
				m_kMouseOrbit.distance += Input.GetAxis("Mouse ScrollWheel");
			}
			else
				m_kMouseOrbit.target = null;
		}
	}
		
	// Update is called once per frame
	public void Process()
	{
		Singleton<TaskManager>.Instance.Process();
		Singleton<EtSoundMng>.Instance.Process();
		DnActor.ProcessClass();
	}

	public void Equip(THitem kResource)
	{
		if (DnItem.IsEquipItem((DnItem.ItemType)kResource._ItemType) == false)
			return;
		
		List<DnActorState.ActorType> listPermitClass = DnItem.GetPermitClass(kResource.TableID);
		// Only the first permitted class is used, so the item must list at least one class.
		DnActorState.ActorType eActorType = listPermitClass[0];
		
		foreach (KeyValuePair<DnActorState.ActorType, DnActor> pair in m_dicActor)
		{
			bool bSelect = (eActorType == pair.Key);
			// Every other actor is deactivated, leaving just the chosen one shown.
			pair.Value.gameObject.SetActive(bSelect);
			if (bSelect)
			{
				m_kCurrentActor = pair.Value;
				m_kMouseOrbit.target = m_kCurrentActor.transform;

				MAPartsBody sPartsBodyAction = pair.Value.GetComponent<MAPartsBody>();
				if (sPartsBodyAction)
				{
					sPartsBodyAction.EquipFromItem(DnItem.Create(kResource.TableID), true);
				}
			}
		}
	}
}
