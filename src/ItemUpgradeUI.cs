/*
 * Popup that previews a recipe-based item upgrade and sends the request. Open reads the base
 * item's craft recipe and fills the before and after icons, the five material slots and the gold
 * cost. Any material shortfall disables the button. OnUpgrade checks gold, then StartUpgrade plays
 * a frame-driven line and particle animation before sending the item and material serial ids to
 * the server.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemUpgradeUI : MonoBehaviour
{
    private static ItemUpgradeUI m_Instance;

    static public string _MY_NAME = "ItemUpgrade";

    static public bool _IS_INSTANCED
    {
        get
        {
            return m_Instance != null;
        }
    }

    /// <summary>
    /// When no instance exists yet, this asks UIMng to load the window and then returns whatever
    /// Awake has registered. The result can still be null.
    /// </summary>
    static public ItemUpgradeUI Instance
    {
        get
        {
            if (m_Instance == null)
			{
				if(Singleton<UIMng>.Instance != null)
					Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
			}
            return m_Instance;
        }
    }

    public EnchantItemUI itemBefore;
    public EnchantItemUI itemAfter;

    public GameObject mBackCollider;

    public UIImageButton btnUpgrade;

    public UILabel txtBtn;

    public UILabel txtTitle;

    THcraftrecipe recipe;
    DnItem baseItem;

    /// <summary>
    /// Open fills these five slots in order from the recipe's material columns 1 to 5.
    /// </summary>
    public ItemUpgradeMat[] mats = new ItemUpgradeMat[5];

    /// <summary>
    /// Open resets this to true. SetMats can only clear it, so any single short material blocks
    /// both the button and OnUpgrade.
    /// </summary>
    bool enableUpgrade = true;

    public GameObject goEffect;
    public UILabel txtGold;

    public GameObject effectMark;
    public GameObject effectLine1;
    public GameObject effectLine2;
    public ParticleSystem effectParticle1;
    public ParticleSystem effectParticle2;

    void Awake()
    {
        m_Instance = this;
    }

    /// <summary>
    /// Does nothing if the window is already open. Otherwise it stops and hides all effects, so a
    /// previous animation does not carry over.
    /// </summary>
    public void Open(DnItem item)
    {
        if( gameObject.activeSelf == true )
            return;

		btnUpgrade.enabled = false;

        effectParticle1.Stop();
        effectParticle2.Stop();
        effectParticle1.gameObject.SetActive(false);
        effectParticle2.gameObject.SetActive(false);

        goEffect.SetActive(false);
        mBackCollider.SetActive(false);

        baseItem = item;
        gameObject.SetActive(true);
        enableUpgrade = true;

        itemBefore.SetItem(baseItem);
        recipe = Singleton<DnTableMng>.Instance.GetItem<THcraftrecipe>(baseItem.craftRecipeID, false);
        
        // A result id of 0 means the result is unknown. The after icon then shows "question" with
        // frames one grade above the base item.
        if (recipe._Result_ItemID != 0)
        {
            DnItem afterItem = DnItem.Create(recipe._Result_ItemID);

            itemAfter.SetItem(afterItem);  
        }
        else
        {
            itemAfter.mIcon.spriteName = "question";
            itemAfter.mIconBack.spriteName = DnGameAttribute.GetItemGradeColorSprite(item.m_ItemGrade + 1);
            itemAfter.mBackImage.spriteName = DnGameAttribute.GetItemGradeBGColorSprite(item.m_ItemGrade + 1);
            itemAfter.SetEnchat(0);
        }

        // These calls must follow the reset of enableUpgrade and come before the button is
        // enabled, because each one can turn upgrading off.
        SetMats(recipe._Material1_ItemID, recipe._Material1_Amount, mats[0]);
        SetMats(recipe._Material2_ItemID, recipe._Material2_Amount, mats[1]);
        SetMats(recipe._Material3_ItemID, recipe._Material3_Amount, mats[2]);
        SetMats(recipe._Material4_ItemID, recipe._Material4_Amount, mats[3]);
        SetMats(recipe._Material5_ItemID, recipe._Material5_Amount, mats[4]);

        txtGold.text = string.Format("{0:#,0}", recipe._NeedGold);

		btnUpgrade.enabled = enableUpgrade;

        // Unique and higher grades use a different title and button text from the others.
        if(baseItem.m_ItemGrade >= DnItem.ItemGrade._UNIQUE)
        {
            txtBtn.text = Singleton<UIStringMng>.Instance.GetString(11881);
            txtTitle.text = Singleton<UIStringMng>.Instance.GetString(11880);
        }
        else
        {
            txtBtn.text = Singleton<UIStringMng>.Instance.GetString(11875);
            txtTitle.text = Singleton<UIStringMng>.Instance.GetString(7159);
        }
    }

    void SetMats(int matId, int matCnt, ItemUpgradeMat itemUpgradeMat)
    {
        // An id of 0 or below is an unused slot. It is filled with null and reports hasMat true.
        if (matId <= 0){
            itemUpgradeMat.SetItem(null, 0);
        }
        else{
            itemUpgradeMat.SetItem(DnItem.Create(matId), matCnt);
        }

        if (itemUpgradeMat.hasMat == false)
        {
            enableUpgrade = false;
        }
    }

    public void OnClose()
    {
        gameObject.SetActive(false);

    }

    /// <summary>
    /// Repeats the material check, because the button's enabled flag alone does not stop this
    /// handler.
    /// </summary>
    void OnUpgrade()
    {
		if(!enableUpgrade)
			return;
		
        // With too little gold, the purchase prompt opens for the required amount and nothing is
        // sent.
        if(Task<PlayerTask>.Instance.Inventory.IsEnoughGold(recipe._NeedGold) == false )
        {
            CashStoreNotEnoughMessageBox messageBox = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
            messageBox.Set(PurchaseType.Gold, recipe._NeedGold, string.Empty);
            return;
        }
        StartCoroutine(StartUpgrade());
    }

    /// <summary>
    /// Each frame, the line grows 1.6 in x from 0 and the mark turns 7 degrees about z, until x
    /// reaches 137. That takes 86 frames (137 / 1.6 ≈ 85.6). Only then is the upgrade packet sent.
    /// </summary>
    IEnumerator StartUpgrade()
    {
        goEffect.SetActive(true);
        // The back collider is turned on for the duration of the effect.
        mBackCollider.SetActive(true);

        effectLine1.gameObject.SetActive(true);
        effectLine2.gameObject.SetActive(true);
        
        effectLine1.transform.localScale = new Vector3(0f, 10f, 1f);
        effectLine2.transform.localScale = effectLine1.transform.localScale;

        effectParticle1.gameObject.SetActive(true);
        effectParticle2.gameObject.SetActive(true);
        
        effectParticle1.Play();
        effectParticle2.Play();


        Vector3 lot = new Vector3(0f, 0f, 7f);

        while (true)
        {

            effectMark.transform.Rotate(lot);

            effectLine1.transform.localScale = effectLine1.transform.localScale + new Vector3(1.6f, 0f, 0f);
            effectLine2.transform.localScale = effectLine1.transform.localScale;

            yield return new WaitForEndOfFrame();

            // x is clamped to exactly 137 before leaving the loop, because the last step
            // overshoots it.
            if (effectLine1.transform.localScale.x >= 137f)
            {
                effectLine1.transform.localScale = new Vector3(137f, 10f, 1f);
                effectLine2.transform.localScale = effectLine1.transform.localScale;
                break;
            }
        }

        DnReqItemUpgrade_2 reqItemUpgrade = new DnReqItemUpgrade_2();

        reqItemUpgrade.m_nUpgradeItemSerialID = baseItem.UniqueID;

        List<long> mats = new List<long>();

        // Empty slots and unowned materials return null from GetMat and are skipped, so the array
        // holds only owned material stacks.
        for (int i = 0; i < this.mats.Length; ++i)
        {
            if (this.mats[i].GetMat() != null )
            {
                mats.Add(this.mats[i].GetMat().UniqueID);
            }
        }
        reqItemUpgrade.m_nMaterialItemSerialIDs = mats.ToArray();

        // The packet carries the base item's serial id and the material serial ids.
        Singleton<PmNetworkManager>.Instance.SendWebPacketItem(DnProtocol.eSubCommand_Item.UPGRADE_2, new object[] { reqItemUpgrade });
    }
}
