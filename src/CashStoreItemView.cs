/*
 * Lays out store entries in a grid under this object, all built from one prefab. Init clears
 * existing children and stores the column count, origin, spacing and prefab. Each AddItem clones
 * the prefab, hands the row to the clone's entry component, and positions it by its child index.
 */
using UnityEngine;

public class CashStoreItemView : MonoBehaviour
{
    private float mBaseX, mBaseY;
    private float mOffsetX, mOffsetY;
    private int mNumX;

    private bool m_nShakeActive = false;
    private GameObject objCashItemLoaded;

    /// <summary>
    /// Children are detached before Destroy, which runs later, so the child count drops at once and
    /// later AddItem calls index from zero.
    /// </summary>
    public void RemoveAllItems()
    {
        int numChild = transform.GetChildCount();
        if (numChild > 0)
        {
            for (int i = numChild - 1; i >= 0; i--)
            {
                Transform child = transform.GetChild(i);
                child.parent = null;
                Destroy(child.gameObject);
            }
        }
    }

    public void SetShake(bool b)
    {
        m_nShakeActive = b;
    }

    public void Init(int numX, float baseX, float baseY, float offsetX, float offsetY, GameObject objCashItemLoaded)
    {
        RemoveAllItems();

        m_nShakeActive = false;
        this.objCashItemLoaded = objCashItemLoaded;

        mNumX = numX;
        mBaseX = baseX;
        mBaseY = baseY;
        mOffsetX = offsetX;
        mOffsetY = offsetY;
    }

    public void AddItem(THcashbuy info)
    {
        GameObject newObj = DnGUITools.AddChildItem(gameObject, objCashItemLoaded, null);

        if (newObj == null) return;

        CashStoreItem comp = SundriesFunc.GetComponent<CashStoreItem>(newObj);

        if (comp == null) return;

        // The suffix is the table ID padded to three digits, so ID 7 appends "007".
        comp.name += string.Format("{0:D3}", info.TableID);

        comp.SetInfo(info);

        // The new entry is the last child. Indices fill across the columns first and then move
        // down: with mNumX 3, index 4 lands in row 1, column 1, at (baseX + offsetX, baseY -
        // offsetY). With mNumX of 0 or less, the prefab's own position stays.
        int idx = transform.GetChildCount() - 1;

        if (mNumX > 0)
        {
            int x = idx / mNumX;
            int y = idx % mNumX;

            Vector3 vec = new Vector3(mBaseX + y * mOffsetX, mBaseY - x * mOffsetY, 0);

            comp.transform.localPosition = vec;
        }
    }

    public void AddItem(THitemstore info)
    {
        GameObject newObj = DnGUITools.AddChildItem(gameObject, objCashItemLoaded, null);
        if (newObj == null)
            return;

        ShopMarketStoreItem comp = SundriesFunc.GetComponent<ShopMarketStoreItem>(newObj);
        if (comp == null)
            return;

        comp.name += string.Format("{0:D3}", info.TableID);

        comp.SetInfo(info);

        // The shake flag set by SetShake applies only to entries added after it, and Init resets
        // it.
        if (m_nShakeActive)
            comp.StartShake();

        int idx = transform.GetChildCount() - 1;

        if (mNumX > 0)
        {
            int x = idx / mNumX;
            int y = idx % mNumX;

            Vector3 vec = new Vector3(mBaseX + y * mOffsetX, mBaseY - x * mOffsetY, 0);

            comp.transform.localPosition = vec;
        }
    }
}
