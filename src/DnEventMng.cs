/*
 * Indexes event objects found under this game object by event type and by additional name, so
 * callers can fetch them or test whether a position falls inside any of them. RefreshInfo fills
 * both caches once. Every lookup triggers that fill if Awake has not yet run.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("LorvatiaGames/EventMng")]
public class DnEventMng : MonoBehaviour {

    /// <summary>
    /// One-shot flag: once set, later RefreshInfo calls return at once, so components added
    /// afterwards are never indexed.
    /// </summary>
    bool    m_bRefresh = false;

	// Use this for initialization
	void Awake () {	

        this.RefreshInfo();
	}

    public void RefreshInfo()
    {
        if (m_bRefresh)
            return;

        m_bRefresh = true;

        // Indexing by (int)eventType assumes the enum's values run from zero without gaps.
        for (int i = 0; i < System.Enum.GetValues(typeof(DnEventObject.EventType)).Length; ++i)
        {
            m_ListEventObjects[i] = new List<DnEventObject>();
            m_DicEventObjects[i] = new Dictionary<string, List<DnEventObject>>();
        }

        List<DnEventObject> listObjects = SundriesFunc.GetComponents<DnEventObject>(this.gameObject, false);
        foreach (DnEventObject eventObject in listObjects)
        {
            // Every object goes into its type's list, whether or not it also gets a named entry
            // below.
            m_ListEventObjects[(int)eventObject.eventType].Add(eventObject);

            if (System.String.IsNullOrEmpty(eventObject.name))
                continue;

            if (!m_DicEventObjects[(int)eventObject.eventType].ContainsKey(eventObject.additionalName))
                m_DicEventObjects[(int)eventObject.eventType].Add(eventObject.additionalName, new List<DnEventObject>());

            m_DicEventObjects[(int)eventObject.eventType][eventObject.additionalName].Add(eventObject);
        }
    }

    public DnEventObject GetEventObject(DnEventObject.EventType eventType, string additionalName = null) {
        try {
            // An empty list (index out of range) or a null list (null reference) both end in the
            // catch and yield null.
            return this.GetEventObjects(eventType, additionalName)[0];
        } catch {
            return null;
        }
    }

    public List<DnEventObject> GetEventObjects(DnEventObject.EventType eventType, string additionalName = null)
    {
        try
        {
            if (!m_bRefresh)
                this.RefreshInfo();

            // These are the cached lists themselves, so a caller that edits them alters the index.
            if (System.String.IsNullOrEmpty(additionalName))
                return m_ListEventObjects[(int)eventType];
            
            // An unknown name throws KeyNotFoundException, which the catch turns into null.
            return m_DicEventObjects[(int)eventType][additionalName];
        }
        catch
        {
            return null;
        }
    }

    public bool IsInside(Vector3 vPos, DnEventObject.EventType eventType, string additionalName = null) 
    {
        List<DnEventObject> listObjects = this.GetEventObjects(eventType, additionalName);
        // Null and empty results both fall through to false.
        if (listObjects == null)
            return false;

        foreach (DnEventObject eventObject in listObjects)
        {
            if (eventObject.IsInside(vPos))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Field initializers run before Awake, so these arrays exist when RefreshInfo fills them.
    /// </summary>
    private List<DnEventObject>[]                                           m_ListEventObjects = new List<DnEventObject>[System.Enum.GetValues(typeof(DnEventObject.EventType)).Length];
    private Dictionary<string, List<DnEventObject>>[]                       m_DicEventObjects = new Dictionary<string, List<DnEventObject>>[System.Enum.GetValues(typeof(DnEventObject.EventType)).Length];
}
