// Stand-in for a character as the game server keeps it: its unique id, class (DnActorState.ActorType),
// level, experience, nickname, avatar, the colours it was created with, the items it wears, its
// skills and its card deck. The
// Char/CHAR_INFO reply (DnActorBaseNet) and the character slots of the LOGIN reply are made from it.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class Character
	{
		public long				CharacterUnique;
		public byte				ClassID;
		public short			Level = 1;
		public int				Exp;
		public string			NickName = string.Empty;
		public int				AvatarID;
		public uint				HairColor;
		public uint				EyeColor;
		public uint				BodyColor;
		// Whether the hero is marked for attention (DnHeroFocusInfo of the inventory reply).
		public bool				Focus;
		// The items it wears (DnActorBaseNet.m_kItemNets).
		public List<DnItemNet>	Equipment = new List<DnItemNet>();
		// Whether it shows its avatar (Char/CHANGE_SHOW_AVATAR).
		public bool				ShowAvatar = true;
		// The skills learnt or raised beyond the class's first ones ("basicskill"), and the slots of
		// those put in one (DnActorBaseNet.m_kSkillNets).
		public List<DnSkillNet>	Skills = new List<DnSkillNet>();
		// The skill card (an inventory item's serial id) in each slot of its deck, 0 for none.
		public long[]			CardDeck = new long[(int)DnCard.eDECK_SLOT.MAX];
		// Its rune slots (DnActorBaseNet.m_kRuneNets), all closed at first.
		public DnRuneNet[]		Runes = Array.ConvertAll( new int[DnActor.RUNE_SLOT_COUNT], i => new DnRuneNet() );
	}
}
