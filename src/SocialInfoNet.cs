/// <summary>
/// Class : SocialInfoNet
/// Desc : 유저 정보 리스트
/// </summary>

public class SocialInfoNet
{
    /// <summary>
    /// Field order and types should be kept as they are; the fixed char arrays imply a set layout.
    /// </summary>
    public long m_nAccountUnique;                  /// ///< 계정의 유니크 아이디
    public byte m_nState;                          /// ///< 사용자의 접속 상태
    public int m_nPartyTime;                      /// ///< 파티가 적용된 시간
    public int m_nConnectedTime;                  /// ///< 에이전트 서버에 접속해있는시간
    public short m_nTeamLevel;                     /// ///< 팀레벨
    public byte m_CharacterClass;                 /// ///< 캐릭터클래스
    public int m_nCharacterPoint;                 /// ///< 캐릭터포인트 (캐릭터 출력값)
    public long m_nCharUnique;                    /// ///< 캐릭터 유니크 아이디
    public byte m_CharLevel;                      /// ///< 케릭터 레벨

    /// <summary>
    /// Both nickname buffers are fixed at 20 chars.
    /// </summary>
    public char[] m_szNickName = new char[20];            /// ///< 계정별닉네임
    public char[] m_szCharNickName = new char[20];            /// ///< 캐릭터별닉네임
}
