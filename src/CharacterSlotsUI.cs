/*
 * Fills up to four quick slots with the player's characters other than the local one, in list
 * order, and disables any slots left over. The slots are refreshed in Start, on every later
 * enable, and whenever "ResetLocalCharInfoUI" is broadcast while the component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSlotsUI : MonoBehaviour
{
    #region fields
    private const int MAX_SLOT_COUNT = 4;
    private List<CharacterSlotItemUI> m_SlotList = new List<CharacterSlotItemUI>();
    /// <summary>
    /// OnEnable runs before Start on the first activation, so this flag skips that early refresh.
    /// </summary>
    private bool m_bLoadComplete = false;
    #endregion
 
    #region override methodes

    // Use this for initialization
    void Awake()
    {
        // 슬롯 게임객체 얻어오기
        for (int i = 0; i < MAX_SLOT_COUNT; ++i)
        {
            // Slots are looked up by the names Slot1 to Slot4.
            CharacterSlotItemUI item = gameObject.GetComponentInChildren<CharacterSlotItemUI>(string.Format("Slot{0}",(i + 1)));
            m_SlotList.Add(item);
        }
    }

    void Start()
    {
        UpdateSlots();

        m_bLoadComplete = true;
    }

    void OnEnable()
    {
        EtMessenger.AddListener("ResetLocalCharInfoUI", UpdateSlots);

        if (m_bLoadComplete == true)
            UpdateSlots();
    }

    void OnDisable()
    {
        EtMessenger.RemoveListener("ResetLocalCharInfoUI", UpdateSlots);
    }
    #endregion

    // 내 캐릭과 빠른 슬롯의 정보를 업데이트한다
    void UpdateSlots()
    {
        if (Task<PlayerTask>.Instance == null || DnActor.s_LocalActor == null)
            return;

        int listIndex = 0;

        // 캐릭터 리스트에서 내 캐릭 제외하고 슬롯에 셋팅
        for (int i = 0; i < Task<PlayerTask>.Instance.listCharacters.Count; ++i)
        {
            // With 6 characters and the local one at index 1, the slots show numbers 1, 3, 4 and
            // 5, and the sixth character is not shown.
            if (Task<PlayerTask>.Instance.listCharacters[i].CharacterUnique != DnActor.s_LocalActor.UniqueID
                && listIndex < m_SlotList.Count)
            {
                m_SlotList[listIndex].SetEnable(true);
                m_SlotList[listIndex].CharacterUnique = Task<PlayerTask>.Instance.listCharacters[i].CharacterUnique;
                m_SlotList[listIndex].lbNumber.text = (i + 1).ToString();
                m_SlotList[listIndex].lbLevel.text = string.Format("Lv.{0}", Task<PlayerTask>.Instance.listCharacters[i].Level);
                m_SlotList[listIndex].sprIcon.spriteName = DnGameAttribute.ActorType2ImageString((DnActorState.ActorType)Task<PlayerTask>.Instance.listCharacters[i].ClassID);

                ++listIndex;
            }
        }

        // Slots not filled above are disabled.
        for (; listIndex < m_SlotList.Count; ++listIndex)
        {
            m_SlotList[listIndex].SetEnable(false);
        }
    }
}
