/// <summary>
/// Chat message kinds, from None at zero to SYSTEM at seven.
/// </summary>
public enum eChatMessageType
{
	None,
	NAME,
	WHISPER_NAME,
	OTHER_PEOPLE,
	MYSELF,
	SENDER_WHISPER,
	RECEIVER_WHISPER,
	SYSTEM
}
