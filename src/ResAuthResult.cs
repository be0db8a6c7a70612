/*
 * Authentication result with a code, the current server number, a decrypted string and a list of
 * WorldServerInfo; ServerList stays null until assigned.
 */
using UnityEngine;
using System.Collections.Generic;


public class ResAuthResult {
    public short AuthResult;
    public short CurrentServerNum;
    public string DecryptAuthData;
    public List<WorldServerInfo> ServerList;
}

[System.Serializable]
public class WorldServerInfo {
    public short ServerNumber;
    public string ServerName;
    public string ServerURL;
    public int ServerPORT;
    public int AccountCount;
    public eServer_Status ServerStatus;
}
