/*
 * Scrolls a queue of labels from right to left across a clipped panel, one after another. Awake
 * finds or creates the clipping panel and loads a default font. Start, or the reposition flag in
 * Update, lays the child labels out end to end and gives each one a position tween that ends past
 * the left edge. When a tween ends, EndOneScroll either moves that label to the back of the queue
 * behind the last one (loop) or destroys it, calling onFinished once the queue is empty. AddLabel
 * appends labels at runtime, and m_lstTextLabel holds the on-screen order that all of these read.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class AutoScrollLabel : MonoBehaviour
{
    public delegate void OnFinished();

    #region Variable

    /// <summary>
    /// Clipping panel whose clipRange.z (width) sets where every label enters and leaves; it is
    /// found or added in Awake, so placement code must run after Awake.
    /// </summary>
    private UIPanel mtextPanel = null;

    public UIFont font;

    /// <summary>
    /// Setting this to true makes the next Update re-collect the child labels and restart all their
    /// tweens, after which it clears itself.
    /// </summary>
    public bool reposition = false;

    /// <summary>
    /// Invoked once, when loop is off and the last label has finished scrolling and been destroyed.
    /// </summary>
    [HideInInspector] public OnFinished onFinished;

    /// <summary>
    /// Speed in local units per second; 0 makes RepositionLabels do nothing.
    /// </summary>
    public float scrollSpeed = 80f;

    /// <summary>
    /// Horizontal gap left between the right edge of one label and the left edge of the next.
    /// </summary>
    public float nextTextDistance = 50f;

    public bool loop = true;
    public Vector2 textScale = new Vector2(20, 20);

    // private variables
    private List<UILabel> m_lstTextLabel = new List<UILabel>();

    #endregion


    #region Function
    protected virtual void Awake()
    {
        mtextPanel = SundriesFunc.GetComponent<UIPanel>(gameObject);
        m_lstTextLabel = SundriesFunc.GetComponents<UILabel>(gameObject, false);

        if(mtextPanel == null)
        {
            mtextPanel = SundriesFunc.AddComponent<UIPanel>(gameObject, false);
            // The clip range is only sized here, when this component created the panel; an
            // existing panel keeps its own range.
            mtextPanel.clipping = UIDrawCall.Clipping.AlphaClip;

            if(m_lstTextLabel.Count > 0)
            {
                // Width and height come from the first label's printed size times its x scale
                // (both axes use x); an empty first label uses 200 by 30 before scaling.
                Vector2 textSize = (m_lstTextLabel[0].text.Length == 0 ? new Vector2(200, 30) : m_lstTextLabel[0].font.CalculatePrintedSize(m_lstTextLabel[0].text, m_lstTextLabel[0].supportEncoding, m_lstTextLabel[0].symbolStyle)) * m_lstTextLabel[0].transform.localScale.x;
                mtextPanel.clipRange = new Vector4(0, 0, textSize.x, textSize.y);
            }
        }

        if(font == null)
        {
            // Loaded only when no font was assigned; AddLabel gives this font to each new label.
            GameObject pFontPrefab = Singleton<EtResMng>.Instance.Load<GameObject>("UI_Font!/GoDoB_Font");
			GameObject pFont = SundriesFunc.Instantiate(pFontPrefab);
            font = pFont.GetComponent<UIFont>();
        }
    }

    void Start()
    {
        RepositionLabels();
    }

    // Update is called once per frame
    void Update()
    {
        if (reposition)
        {
            m_lstTextLabel.Clear();
            // Re-reading the children picks up labels added or removed since Awake.
            m_lstTextLabel = SundriesFunc.GetComponents<UILabel>(gameObject, false);
            RepositionLabels();
            reposition = false;
        }
    }

    private void RepositionLabels()
    {
        if (m_lstTextLabel.Count == 0 ||
        scrollSpeed == 0f)
        {
            return;
        }

        // The first label starts from its current x; a current x of 0 makes SetScrollTween start
        // it just past the right clip edge.
        SetScrollTween(m_lstTextLabel[0], m_lstTextLabel[0].transform.localPosition.x);

        for (int i = 1; i < m_lstTextLabel.Count; i++)
        {
            Vector2 size1 = (m_lstTextLabel[i - 1].font.CalculatePrintedSize(m_lstTextLabel[i - 1].text, m_lstTextLabel[i - 1].supportEncoding, m_lstTextLabel[i - 1].symbolStyle)) * m_lstTextLabel[i - 1].transform.localScale.x;
            Vector2 size2 = (m_lstTextLabel[i].font.CalculatePrintedSize(m_lstTextLabel[i].text, m_lstTextLabel[i].supportEncoding, m_lstTextLabel[i].symbolStyle)) * m_lstTextLabel[i].transform.localScale.x;
            // Each label is centred half of both widths plus the gap to the right of the previous
            // one, whose x SetScrollTween has just set; e.g. previous at 250 with width 100, this
            // width 60, gap 50 gives 250 + 80 + 50 = 380.
            SetScrollTween(m_lstTextLabel[i], m_lstTextLabel[i - 1].transform.localPosition.x + (size1.x + size2.x) * 0.5f + nextTextDistance);

            // 단어의 크기를 구함 && nextTextDistance 만큼의 빈공간을 가진 SetScrollTween()을 세팅
        }
    }
    /// <summary>
    /// Runs as the tween's onFinished for one label; it drops that label from the list, then either
    /// requeues it or destroys it.
    /// </summary>
    private void EndOneScroll(UITweener tween)
    {
        SundriesFunc.RemoveComponent<TweenAlphaAllChild>(tween.gameObject);

        if (m_lstTextLabel.Count > 0)
        {
            // 스크롤이 끝난 단어는 맨 마지막으로 이동
            UILabel lbleFinished = SundriesFunc.GetComponent<UILabel>(tween.gameObject);
            m_lstTextLabel.Remove(lbleFinished);

            if(loop)
            {
                float ScrollOffset = 0.0f;
                // String 2개 이상씩 검사하기 때문에 2개 미만일경우 의미가 없음.
                if(m_lstTextLabel.Count > 1)
                {
                    int index = m_lstTextLabel.Count;
                    Vector2 size1 = (m_lstTextLabel[index - 1].font.CalculatePrintedSize(m_lstTextLabel[index - 1].text, m_lstTextLabel[index - 1].supportEncoding, m_lstTextLabel[index - 1].symbolStyle)) * m_lstTextLabel[index - 1].transform.localScale.x;
                    Vector2 size2 = (lbleFinished.font.CalculatePrintedSize(lbleFinished.text, lbleFinished.supportEncoding, lbleFinished.symbolStyle)) * lbleFinished.transform.localScale.x;

                    // Places the finished label after the current last one, e.g. last at 120 with
                    // width 80, finished width 100, gap 50 gives 120 + 90 + 50 = 260; with one
                    // label or none left, ScrollOffset stays 0 and it restarts at the right clip
                    // edge.
                    ScrollOffset = m_lstTextLabel[index - 1].transform.localPosition.x + (size1.x + size2.x) * 0.5f + nextTextDistance;
                }
                

                // Re-adding at the end keeps the list in on-screen order, so the next finish
                // measures from this label.
                m_lstTextLabel.Add(lbleFinished);
                SetScrollTween(lbleFinished, ScrollOffset);
            }
            else
            {
                Destroy(lbleFinished.gameObject);

                // onFinished fires only when the list is empty, after the last label's object has
                // been destroyed.
                if(m_lstTextLabel.Count == 0 && onFinished != null)
                {
                    onFinished();
                }
            }
        }
    }
    /// <summary>
    /// Places the label at its start x and tweens it to the mirrored position -fEndOffset, where it
    /// is fully clipped on the left.
    /// </summary>
    private void SetScrollTween(UILabel lblText, float fStartOffset = 0.0f)
    {
        if(lblText == null)
            return;

        Vector2 textSize = (lblText.font.CalculatePrintedSize(lblText.text, lblText.supportEncoding, lblText.symbolStyle)) * lblText.transform.localScale.x;
        float textWidth = textSize.x;
        // Distance from the panel centre at which the label lies just outside the clip, e.g. clip
        // width 400 and text width 100 give 200 + 50 = 250.
        float fEndOffset = mtextPanel.clipRange.z * 0.5f + textWidth * 0.5f;

        // A start of exactly 0 means none was given, so a label can never start at the centre; it
        // starts at the right edge instead.
        float fCurOffset = fStartOffset == 0 ? fEndOffset : fStartOffset;

        lblText.transform.localPosition = new Vector3(fCurOffset, lblText.transform.localPosition.y, lblText.transform.localPosition.z);

        Vector3 targetPos = new Vector3(-fEndOffset, lblText.transform.localPosition.y, lblText.transform.localPosition.z);

        // This is the tween duration: travel distance over speed, e.g. from 250 to -250 is 500
        // units, which at 80 per second takes 6.25 seconds.
        float fTimePerPixel = Mathf.Abs((Mathf.Abs(fEndOffset + lblText.transform.localPosition.x) / scrollSpeed));
        TweenPosition tween = TweenPosition.Begin(lblText.gameObject, fTimePerPixel, targetPos);	
        tween.eventReceiver = gameObject;
        // Hooking EndOneScroll here is what keeps the scroll going label after label.
        tween.onFinished = EndOneScroll;
    }
    public void AddLabel(string strText)
    {
        UILabel newlbl = NGUITools.AddWidget<UILabel>(gameObject);
        if(newlbl == null)
        {
            Debug.LogError("ERROR : [AutoScrollLabel]::AddLabel() failed to create New Label");
            return;
        }

        newlbl.font = font;
        newlbl.text = strText;
        newlbl.name = "AutoScrollLabel_" + (m_lstTextLabel.Count + 1);

        newlbl.transform.localPosition = new Vector3(0, 0, -10);
        newlbl.transform.localScale = textScale;
        

        if (m_lstTextLabel.Count == 0)
        {
            m_lstTextLabel.Add(newlbl);
            SetScrollTween(newlbl);
        }
        else
        {
            UILabel preLbl = m_lstTextLabel[m_lstTextLabel.Count - 1];

            Vector2 preLSize = (preLbl.font.CalculatePrintedSize(preLbl.text, preLbl.supportEncoding, preLbl.symbolStyle)) * preLbl.transform.localScale.x;
            float maxX = mtextPanel.clipRange.z * 0.5f;
            // validX is the right edge of the previous label at its current, mid-tween position.
            float validX = preLbl.transform.localPosition.x + preLSize.x * 0.5f;
            if (maxX > validX)
            {
                Vector2 curSize = (newlbl.font.CalculatePrintedSize(newlbl.text, newlbl.supportEncoding, newlbl.symbolStyle)) * newlbl.transform.localScale.x;
                // This reduces to validX + gap + half width, the same spacing as the else branch,
                // while the previous edge is still inside the clip.
                float xPos = maxX + (nextTextDistance - (maxX - validX)) + curSize.x * 0.5f;
                // If that spot falls inside the visible area, the label starts just past the right
                // edge instead, e.g. maxX 200, validX 120, gap 50 gives 50 - 80 < 0, so x = 200
                // plus half its width.
                if(nextTextDistance - (maxX - validX) < 0)
                {
                    xPos = maxX + curSize.x * 0.5f;
                }

                m_lstTextLabel.Add(newlbl);
                SetScrollTween(newlbl, xPos);
            }
            else
            { 
                // The previous label's edge is already past the right clip edge, so the gap is
                // measured straight from it.
                Vector2 curSize = (newlbl.font.CalculatePrintedSize(newlbl.text, newlbl.supportEncoding, newlbl.symbolStyle)) * newlbl.transform.localScale.x;
                m_lstTextLabel.Add(newlbl);
                SetScrollTween(newlbl, validX + nextTextDistance + curSize.x * 0.5f);
            }
            
        }
    }
    #endregion
}
