using UnityEngine;

/// <summary>
/// Shows a text of the string table on the UILabel of its object: m_nStringID is the string's id
/// (0 leaves the label as it is). Reset shows it again, as after the language has changed.
/// </summary>
public class UIXmlLocalize : MonoBehaviour
{
	public int m_nStringID = 0;

	void Start()
	{
		Reset();
	}

	public void Reset()
	{
		if( m_nStringID == 0 )
			return;

		UILabel label = GetComponent<UILabel>();
		if( label != null )
			label.text = Singleton<UIStringMng>.Instance.GetString( m_nStringID );
	}
}
