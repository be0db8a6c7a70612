/// <summary>
/// A text with marked elements (an account, an item) that a label shows as links. ParseString is
/// the text as shown, with each element replaced by its shown text; each ParseInfo is one element.
/// </summary>
public class XMLString
{
	public class ParseInfo
	{
		// The element's text as it stands in ParseString.
		public string resultStr = string.Empty;
	}

	private string m_szParseString = string.Empty;

	public string ParseString
	{
		get { return m_szParseString; }
	}
}
