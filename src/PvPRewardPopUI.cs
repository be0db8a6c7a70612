/*
 * A popup that lists PvP rewards, with one row for each entry in the "pvpreward" table. On Open it
 * clears the grid, adds a slot per row and fills it through PvpRewardRankItem, then repositions
 * the grid and resets the scroll panel. Init sets the rank label separately.
 */
using System;
using UnityEngine;
using AssetBundles;

public class PvPRewardPopUI : GeneralUI
{
	public UILabel LBL_Rank;

	public GameObject slotPref;

	public UIDraggablePanel dragPanal;

	public UIGrid grid;

	public override void Open()
	{
		base.Open();
		this.InitData();
	}

	protected override void Close()
	{
		base.Close();
	}

	private void OnBack()
	{
		this.OnClose();
	}

	public override void StackOpen()
	{
		base.StackOpen();
	}

	public override void OnClose()
	{
		base.OnClose();
	}

	private void InitData()
	{
		// Clearing first keeps reopening from stacking duplicate rows.
		DnGUITools.ClearChildren(this.grid.gameObject);
		EtTable table = Singleton<DnTableMng>.Instance.GetTable("pvpreward");
		foreach (THpvpreward current in table.GetItemList())
		{
			PvpRewardRankItem component = this.AddSlot().GetComponent<PvpRewardRankItem>();
			// A slot without the component stays in the grid, unfilled.
			if (component != null)
			{
				component.SetRewardInfo(current);
			}
		}
		// Runs after all slots exist so the grid lays out every row at once.
		this.ResetPosition();
	}

	private GameObject AddSlot()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(this.slotPref) as GameObject;
		gameObject.transform.parent = this.grid.transform;
		gameObject.transform.localPosition = new Vector3(0f, 0f, -10f);
		gameObject.transform.localScale = Vector3.one;
		return gameObject;
	}

	private void ResetPosition()
	{
		this.grid.Reposition();
		this.dragPanal.ResetPosition();
	}

	public void Init(string rank_text)
	{
		if (rank_text == Singleton<UIStringMng>.Instance.GetString(2008))
		{
			// The label is scaled to 26 only when the text equals string 2008; other texts keep
			// their current scale.
			this.LBL_Rank.transform.localScale = new Vector3(26f, 26f, 0f);
		}
		this.LBL_Rank.text = rank_text;
	}
}
