/*
 * Keeps received stream bytes in a circular array and cuts them into packets, each led by a 2-byte
 * Int16 size that covers the whole packet, header included. A receive is prepared by ReadReserve
 * or ReadReserveForSync, which hand the free region to an IRecvBufferGetter. ReadCompleted then
 * advances the write offset and counts every packet now complete. PopPacket or PeekPacket passes
 * the oldest complete packet to RecvMsgOperator, and PopPacket or RemoveFirstPacket releases its
 * bytes. The extra area past m_nBufferSize holds copies of wrapped bytes, so a packet crossing the
 * end reads as one contiguous run.
 */
using System;
using System.Threading;

#pragma warning disable 0618 // Ignore Thread Pool Warning

public class RecvBuffer
{
	// 네트워크에 사용될 버퍼
	protected byte[] m_bytBuffer;

	// 버퍼 사이즈
	protected readonly int m_nBufferSize;
	// 확장 버퍼 사이즈
	protected readonly int m_nExtraSize;

	// 첫 패킷의 시작 인덱스
	protected int m_nStartOffset;	// RecvProcessBuffer의 Start Offset
	// 수신 중 증가하는 인덱스
	protected int m_nCurrentOffset;	// RecvProcessBuffer의 Current Offset
	// 읽는중에 증가하는 인덱스 1
	protected int m_nCompletedOffset;	// RecvProcessBuffer의 Completed Offset
	// 버퍼링 끝부분
	protected int m_nEndOffset;	//IndexOfProcessBufferEnd

	// 전체 데이터 길이
	protected int m_nContainSize;	// ReceivedSizeOfProcessBuffer
	// 패킷 사이즈 합
	protected int m_nCompletedSize;	// PacketSizeOfProcessBuffer

	// 패킷 수신 완료 수
	protected int m_nPacketCount;	// PacketReceiveCount

	// 버퍼링 예약 상태인가?
	protected bool m_isReserved;

	/// <summary>
	/// Guards offsets, counts and the reservation flag between the receive path and the
	/// packet-consuming path.
	/// </summary>
	protected object m_bufferLocker;

	// const
	public const int PACKET_READ_SIZE = 2;

	protected RecvMsgOperatorDelegate m_kRecvMsgOperator;
	public RecvMsgOperatorDelegate RecvMsgOperator
	{
		set
		{
			// Initialize resets the operator to null, and the constructor calls Initialize, so it
			// has to be set after construction and after every later Initialize.
			m_kRecvMsgOperator = new RecvMsgOperatorDelegate(value.Invoke);
		}
	}

	/// <summary>
	/// 수신 버퍼
	/// </summary>
	/// <param name="nBufferSize">버퍼크기</param>
	/// <param name="nExtraSize">여분의 버퍼 크기 : 이 버퍼의 최대크기 max(nBufferSize) &lt; nExtraSize &lt; 32767</param>
	public RecvBuffer(int nBufferSize, int nExtraSize)
	{
		m_nBufferSize = nBufferSize;
		m_nExtraSize = nExtraSize;

		// The ring occupies the first m_nBufferSize bytes; the extra area after it receives copies
		// of the ring start when a header or packet wraps, so it must hold the largest wrapped
		// part.
		m_bytBuffer = new byte[m_nBufferSize + m_nExtraSize];

		m_bufferLocker = new object();

		Initialize();
	}

	public int TotalReceivedSize
	{
		get;
		protected set;
	}

	/// <summary>
	/// Empties the ring, makes the whole buffer writable by setting m_nEndOffset to m_nBufferSize,
	/// and clears the reservation and operator.
	/// </summary>
	public void Initialize()
	{
		m_nStartOffset = 0;
		m_nCurrentOffset = 0;
		m_nCompletedOffset = 0;
		m_nEndOffset = m_nBufferSize;

		m_nContainSize = 0;
		m_nCompletedSize = 0;
		m_nPacketCount = 0;

		m_isReserved = false;
		m_kRecvMsgOperator = null;
	}

	public void RecvBufferGet(IRecvBufferGetter kBufferGetter)
	{
		kBufferGetter.RecvBufferGet(m_bytBuffer, m_nStartOffset, m_nBufferSize);
	}

	/// <summary>
	/// Returns how many bytes can be written contiguously at m_nCurrentOffset, stopping at the
	/// physical end or at m_nEndOffset, which trails the oldest unconsumed packet. Example with
	/// buffer 100: current 90 and end 40 give 10; current 10 and end 40 give 30.
	/// </summary>
	public int GetEndFreeSize()
	{
		if(m_nCurrentOffset > m_nEndOffset)
		{
			// 현재 버퍼의 끝 이후에 쓰여진 버퍼가 있다.
			return (m_nBufferSize - m_nCurrentOffset);
		}

		// 현재 버퍼의 끝까지 사용후 버퍼의 크기만큼을 버퍼링 했다.
		// 그렇다면 수신할 수 있는 최대 사이즈는?
		// 버퍼의 끝 - 현재 버퍼 인덱스가 된다.
		return (m_nEndOffset - m_nCurrentOffset);
	}
	// Read Reserve Functions
	// BeginReceive 호출전 준비
	public bool ReadReserve(IRecvBufferGetter kBufferGetter)
	{
		lock(m_bufferLocker)
		{
			// 동일한 동시 다발적으로 두개의 recv를 사용할 수는 없다.	
			if(m_isReserved)
			{
				return false;
			}

			m_isReserved = true;

			// m_nContainSize counts bytes received but not yet released, so reaching m_nBufferSize
			// leaves no room for another receive.
			if(m_nContainSize >= m_nBufferSize)
			{
				// 시작 지점에서 시작 지점까지 패킷이 들어 있는 상태이다.
				// 현재 프로세스는 모든 패킷을 해석하지 못한 상태
				return false;
			}

			int nEndFreeSize = GetEndFreeSize();
			int nStartOffset = m_nCurrentOffset;

			if(0 >= nEndFreeSize)
			{
				return false;
			}

			if(null != kBufferGetter)
			{
				// The async path passes only the offset and length, while ReadReserveForSync also
				// passes the array.
				kBufferGetter.RecvBufferGet(nStartOffset, nEndFreeSize);
			}
		}

		return true;
	}


	// Read Reserve Functions
	// BeginReceive 호출전 준비
	public bool ReadReserveForSync(IRecvBufferGetter kBufferGetter)
	{
		if(m_isReserved)
		{
			// 동일한 동시 다발적으로 두개의 recv를 사용할 수는 없다.
			return false;
		}

		m_isReserved = true;

		if(m_nContainSize >= m_nBufferSize)
		{
			// 시작 지점에서 시작 지점까지 패킷이 들어 있는 상태이다.
			// 현재 프로세스는 모든 패킷을 해석하지 못한 상태

			// ERROR : ReceiveBufferOverflow
			return false;
		}

		int nEndFreeSize = GetEndFreeSize();
		int nStartOffset = m_nCurrentOffset;

		if(0 >= nEndFreeSize)
		{
			return false;
		}

		if(null != kBufferGetter)
		{
			kBufferGetter.RecvBufferGet(m_bytBuffer, nStartOffset, nEndFreeSize);
		}

		return true;
	}

	/// <summary>
	/// Commits nReceiveSize bytes written at m_nCurrentOffset. It then walks forward from
	/// m_nCompletedOffset and counts every packet whose full length has arrived; no data is
	/// delivered here. It requires an active reservation and a size within the free space
	/// GetEndFreeSize reports.
	/// </summary>
	public void ReadCompleted(int nReceiveSize)
	{
		int nPostion;

		int nLength;

		lock(m_bufferLocker)
		{
			if(false == m_isReserved)
			{
				throw new System.InvalidOperationException("[ReadCompleted] Not Reserved");
			}

			if(GetEndFreeSize() < nReceiveSize)
			{
				throw new System.InvalidOperationException("[ReadCompleted] nReceiveSize is Wrong");
			}

			m_nContainSize += nReceiveSize;
			m_nCurrentOffset += nReceiveSize;

			if(m_nCurrentOffset == m_nBufferSize)
			{
				// 종단에서는 사이즈가 같으면 시작 인덱스로 이동시켜준다.
				m_nCurrentOffset = 0;
			}

			#region 패킷 조립
			// 여기서 부터는 받은 패킷을 이용해 패킷을 조립하는 과정이다.
			// 정상적인 패킷 인덱스
			nPostion = m_nCompletedOffset;

			// 조립해야할 잔여 데이터
			nLength = (m_nContainSize - m_nCompletedSize);
			while(true)
			{
				// 최소한의 SIZE 만큼은 받았는가?
				if(nLength < PACKET_READ_SIZE)
				{
					break;
				}

				// When the header straddles the end, its second byte is at index 0. Copying it to
				// index m_nBufferSize lets ToInt16 read both bytes in order; with buffer 100 and
				// position 99, it reads bytes 99 and 100.
				if(nPostion + PACKET_READ_SIZE > m_nBufferSize)
				{
					m_bytBuffer[m_nBufferSize] = m_bytBuffer[0];
				}

				short nPacketSize = BitConverter.ToInt16(m_bytBuffer, nPostion);
				if(0 >= nPacketSize)
				{
					// 패킷 사이즈 에러
					throw new System.InvalidOperationException("[ReadCompleted] Packet Size Is Zero");
				}

				if(DnProtocol.PACKET_MAXSIZE < nPacketSize)
				{
					// 패킷 수신 오버
					throw new System.InvalidOperationException("[ReadCompleted] Packet Size Over The Max Size");
				}

				// 여유 버퍼가 패킷의 사이즈 보다 크거나 같아야만 완성된다.
				if(nPacketSize > nLength)
				{
					// 아직 받아들이지 못한 데이터
					break;
				}

				// 끝까지 완성된 패킷
				if(nPostion + nPacketSize > m_nBufferSize)
				{
					// 버퍼의 끝까지 사용한 준비된 경우
					int nBufferLength = nPacketSize - (m_nBufferSize - nPostion);
					// The wrapped part is copied from the ring start into the extra area, so the
					// packet lies whole from nPostion onward. Example: buffer 100, position 95,
					// size 10 copies 5 bytes to 100..104 and the next packet starts at 5.
					Buffer.BlockCopy(m_bytBuffer, 0, m_bytBuffer, m_nBufferSize, nBufferLength);
					nPostion = nBufferLength;
				}
				else
				{
					nPostion += nPacketSize;
				}

				// A packet that ends exactly at the physical end sends the next position back to
				// 0.
				if(nPostion == m_nBufferSize)
				{
					// 정상 패킷의 종단
					nPostion = 0;
				}

				nLength -= nPacketSize;

				// The completed size and offset only advance for whole packets, so a partial
				// packet is read again from its header on the next ReadCompleted.
				m_nCompletedSize += nPacketSize;
				m_nCompletedOffset = nPostion;

				++m_nPacketCount;
			}
			#endregion
			// reserve off
			m_isReserved = false;
		}
	}

	// 해석된 패킷 정보 : 남아 있는 패킷 해석
	public bool PeekPacket()
	{
		// Delivers the oldest complete packet without releasing it; RemoveFirstPacket releases it
		// afterwards.
		if(1 > m_nPacketCount)
		{
			// 아직 남은 패킷이 없다.
			return false;
		}

		// A counted packet lies contiguous from m_nStartOffset, possibly running into the extra
		// area, so the operator receives its start index and full size.
		short nPacketSize = BitConverter.ToInt16(m_bytBuffer, m_nStartOffset);
		if(null != m_kRecvMsgOperator)
		{
			m_kRecvMsgOperator(m_bytBuffer, m_nStartOffset, nPacketSize);
		}

		return true;
	}

	// 사용한 패킷 티켓 제거
	public void RemoveFirstPacket()
	{
		int nPacketSize;

		lock(m_bufferLocker)
		{
			if(1 > m_nPacketCount)
			{
				// 아직 남은 패킷이 없다.
				return;
			}

			nPacketSize = BitConverter.ToInt16(m_bytBuffer, m_nStartOffset);
			// A wrapped packet pushes the offset past m_nBufferSize. The branches below bring it
			// back into the ring and set m_nEndOffset one before the new start. Example: buffer
			// 100, start 95, size 10 gives 105, so start becomes 5 and end 4.
			m_nStartOffset += nPacketSize;

			m_nContainSize -= nPacketSize;
			m_nCompletedSize -= nPacketSize;

			if(m_nStartOffset == m_nBufferSize)
			{
				m_nStartOffset = 0;
				m_nEndOffset = m_nBufferSize;
			}
			else if(m_nStartOffset > m_nBufferSize)
			{
				m_nStartOffset = m_nStartOffset - m_nBufferSize;
				m_nEndOffset = m_nStartOffset - 1;
			}
			else
			{
				m_nEndOffset = m_nStartOffset - 1;
			}

			--m_nPacketCount;
		}
	}

	//해석된 패킷을 파서에게 넘겨준다.
	public bool PopPacket()
	{
		short nPacketSize;

		lock(m_bufferLocker)
		{
			if(1 > m_nPacketCount)
			{
				return false;
			}

			nPacketSize = BitConverter.ToInt16(m_bytBuffer, m_nStartOffset);
			if(null != m_kRecvMsgOperator)
			{
				m_kRecvMsgOperator(m_bytBuffer, m_nStartOffset, nPacketSize);
			}

			// The release runs under the same lock right after the operator returns, so the
			// operator has to finish with the packet bytes before it returns.
			m_nStartOffset += nPacketSize;

			m_nContainSize -= nPacketSize;
			m_nCompletedSize -= nPacketSize;

			if(m_nStartOffset == m_nBufferSize)
			{
				m_nStartOffset = 0;
				m_nEndOffset = m_nBufferSize;
			}
			else if(m_nStartOffset > m_nBufferSize)
			{
				m_nStartOffset = m_nStartOffset - m_nBufferSize;
				m_nEndOffset = m_nStartOffset - 1;
			}
			else
			{
				m_nEndOffset = m_nStartOffset - 1;
			}

			--m_nPacketCount;
		}

		return true;
	}
}
