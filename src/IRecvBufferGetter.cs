/// <summary>
/// What receives into a RecvBuffer. RecvBuffer.RecvBufferGet hands over its buffer through the
/// first method; ReadReserve names, through the second, the free part of that buffer that the next
/// receive may fill, and ReadCompleted takes the count received.
/// </summary>
public interface IRecvBufferGetter
{
	void RecvBufferGet( byte[] bytBuffer, int nOffset, int nSize );
	void RecvBufferGet( int nOffset, int nSize );
}
