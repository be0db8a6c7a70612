/*
 * Keeps a registry of GO commands that can be found by text name or by packet byte, plus a
 * parallel list of their network descriptors. LoadCommandList registers a fixed set through
 * AddCommand, which writes to all three collections only after every check passes, so they stay in
 * step. Lookups by name or byte return null when nothing matches, and GetGOCommandNets filters the
 * descriptors by a caller's level. Initialize builds the message operator for this object, and
 * OnRes_GOCommand turns a server reply into a line of result text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class GOCommandManager : Singleton<GOCommandManager>, IDnNetMsg, IDnNetMsgWorker
{
    /// <summary>
    /// Keyed by each command's StringCommand; AddCommand rejects an empty or repeated name, so a
    /// key maps to exactly one command.
    /// </summary>
    Dictionary<string, GOCommand> m_dicStringCommand;
    /// <summary>
    /// Keyed by each command's PacketCommand byte; holds the same command objects as the name map.
    /// </summary>
    Dictionary<byte, GOCommand> m_dicPacketCommand;
    /// <summary>
    /// Descriptors in registration order, one per successful AddCommand, used to answer
    /// GetGOCommandNets.
    /// </summary>
    List<GOCommand.GOCommandNet> m_lstGOCommandNet;

    /// <summary>
    /// Creates the collections empty, so lookups and AddCommand work before LoadCommandList runs.
    /// </summary>
    GOCommandManager()
    {
        m_dicStringCommand = new Dictionary<string, GOCommand>();
        m_dicPacketCommand = new Dictionary<byte, GOCommand>();
        m_lstGOCommandNet = new List<GOCommand.GOCommandNet>();
    }

    /// <summary>
    /// Each registration pairs the enum member's name with its byte value, so a command is found
    /// the same way by text or by packet. A registration that fails a check is dropped silently,
    /// and the method still returns true.
    /// </summary>
    public bool LoadCommandList()
    {
        AddCommand(new GOCommand(DnProtocol.eSubCommand_GO_Command.MONEY.ToString(), (byte)DnProtocol.eSubCommand_GO_Command.MONEY, (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER, "Gold"));
        AddCommand(new GOCommand(DnProtocol.eSubCommand_GO_Command.CASH.ToString(), (byte)DnProtocol.eSubCommand_GO_Command.CASH, (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER, "Cash"));
        AddCommand(new GOCommand(DnProtocol.eSubCommand_GO_Command.MAKE_ITEM.ToString(), (byte)DnProtocol.eSubCommand_GO_Command.MAKE_ITEM, (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER, "ItemID;Count;Seed;Enchant;Socket"));
        AddCommand(new GOCommand(DnProtocol.eSubCommand_GO_Command.LEVEL_UP.ToString(), (byte)DnProtocol.eSubCommand_GO_Command.LEVEL_UP, (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER, "되고자하는레벨"));
        AddCommand(new GOCommand(DnProtocol.eSubCommand_GO_Command.KEY.ToString(), (byte)DnProtocol.eSubCommand_GO_Command.KEY, (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER, "Key"));
        AddCommand(new GOCommand(DnProtocol.eSubCommand_GO_Command.STAR.ToString(), (byte)DnProtocol.eSubCommand_GO_Command.STAR, (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER, "Star"));
        AddCommand(new GOCommand(DnProtocol.eSubCommand_GO_Command.EXP.ToString(), (byte)DnProtocol.eSubCommand_GO_Command.EXP, (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER, "Exp"));
        AddCommand(new GOCommand(DnProtocol.eSubCommand_GO_Command.TEAMLEVEL.ToString(), (byte)DnProtocol.eSubCommand_GO_Command.TEAMLEVEL, (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER, "TeamLevel"));
        AddCommand(new GOCommand(DnProtocol.eSubCommand_GO_Command.TICKET.ToString(), (byte)DnProtocol.eSubCommand_GO_Command.TICKET, (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER, "TicKet"));
        AddCommand(new GOCommand(DnProtocol.eSubCommand_GO_Command.NEST.ToString(), (byte)DnProtocol.eSubCommand_GO_Command.NEST, (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER, "Nest"));
        AddCommand(new GOCommand(DnProtocol.eSubCommand_GO_Command.ALTAR_DRAGON.ToString(), (byte)DnProtocol.eSubCommand_GO_Command.ALTAR_DRAGON, (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER, "AltarDragon"));
        AddCommand(new GOCommand(DnProtocol.eSubCommand_GO_Command.RAID.ToString(), (byte)DnProtocol.eSubCommand_GO_Command.RAID, (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER, "Raid"));
        AddCommand(new GOCommand(DnProtocol.eSubCommand_GO_Command.ACHIEVEMENT.ToString(), (byte)DnProtocol.eSubCommand_GO_Command.ACHIEVEMENT, (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER, "Achievement"));


        return true;
    }

    public bool AddCommand(GOCommand kCommand)
    {
        // Checks run in this order and none of them writes anything, so a rejected command leaves
        // all three collections unchanged.
        if (string.IsNullOrEmpty(kCommand.StringCommand))
        {
            return false;
        }

        if (true == m_dicStringCommand.ContainsKey(kCommand.StringCommand))
        {
            return false;
        }
        else if (false == System.Enum.IsDefined(typeof(DnProtocol.eSubCommand_GO_Command), kCommand.PacketCommand))
        {
            return false;
        }
        else if (true == m_dicPacketCommand.ContainsKey(kCommand.PacketCommand))
        {
            return false;
        }

        // All three writes happen together, so the maps and the list always hold the same
        // commands.
        m_dicStringCommand.Add(kCommand.StringCommand, kCommand);
        m_dicPacketCommand.Add(kCommand.PacketCommand, kCommand);
        m_lstGOCommandNet.Add(kCommand.GetGOCommandNet());

        return true;
    }

    /// <summary>
    /// Wraps a received descriptor in a GOCommand and applies the same checks as the overload
    /// above.
    /// </summary>
    public bool AddCommand(GOCommand.GOCommandNet kCommandNet)
    {
        GOCommand kCommand = new GOCommand(kCommandNet);
        return AddCommand(kCommand);
    }

    public GOCommand GetGOCommand(string strCommand)
    {
        GOCommand kGOCommand = null;
        // TryGetValue leaves the variable null on a miss, so an unknown name returns null.
        m_dicStringCommand.TryGetValue(strCommand, out kGOCommand);
        return kGOCommand;
    }

    public GOCommand GetGOCommand(byte bytCommand)
    {
        GOCommand kGOCommand = null;
        m_dicPacketCommand.TryGetValue(bytCommand, out kGOCommand);
        return kGOCommand;
    }

    /// <summary>
    /// An unregistered byte is refused outright; otherwise the command's own level check decides.
    /// </summary>
    public bool CanCommanderLevel(byte nPacketCommand, byte nCommanderLevel)
    {
        if (false == m_dicPacketCommand.ContainsKey(nPacketCommand))
        {
            return false;
        }

        return m_dicPacketCommand[nPacketCommand].CanCommanderLevel(nCommanderLevel);
    }

    /// <summary>
    /// Keeps descriptors whose need level is at or below the given level. For example, level 3
    /// keeps commands needing 0 to 3 and drops those needing 4. Registration order is kept.
    /// </summary>
    public GOCommand.GOCommandNet[] GetGOCommandNets(byte nGOLevel)
    {
        List<GOCommand.GOCommandNet> GOCommandNetList = new List<GOCommand.GOCommandNet>();

        for( int i=0; i<m_lstGOCommandNet.Count; ++i)
        {
            if( nGOLevel >= m_lstGOCommandNet[i].m_nNeedLevel)
                GOCommandNetList.Add(m_lstGOCommandNet[i]);
        }
        return GOCommandNetList.ToArray();
    }

    /// <summary>
    /// Returns the command objects themselves, not copies of them, taken from the byte-keyed map.
    /// </summary>
    public IEnumerable<GOCommand> GetEnumerator()
    {
        return m_dicPacketCommand.Values;
    }

    public DnNetMsgOperator NetMsgOperator { get; private set; }

    public void Initialize()
    {
        // Binds the operator to this object.
        NetMsgOperator = new DnNetMsgOperator(this);
    }

    #region Net Message
    [DnRPC_GOCommand(DnProtocol.eSubCommand_GO_Command.NONE)]
    void OnRes_GOCommand(PacketHelper kPacketHelper, DnResGOCommand kResponse)
    {
        // Produces text such as "[MONEY] Result : Success", or the numeric result code when it is
        // not SUCCESS. A sub-command with no enum name leaves the brackets empty.
        PmNetworkGO.GOCommandResult.PushText(string.Format("[{0}] Result : {1}", System.Enum.GetName(typeof(DnProtocol.eSubCommand_GO_Command), kPacketHelper.SubCommand),
            (kResponse.m_nResult == (int)DnProtocol.eResult.SUCCESS) ? "Success" : kResponse.m_nResult.ToString() ));
    }
    #endregion
}
