/*
 * Declares Photon connection enums for encryption, join type, matchmaking, lobby type and join
 * mode, plus byte keys for encryption parameters.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public enum EncryptionMode
{
    PayloadEncryption,
    /// <summary>
    /// Set to 10, so DatagramEncryption does not follow on from PayloadEncryption, which is 0.
    /// </summary>
    DatagramEncryption = 10
}

internal enum JoinType : int { CreateRoom, JoinRoom, JoinRandomRoom, JoinOrCreateRoom };
public enum MatchmakingMode : byte { FillRoom, SerialMatching, RandomMatching };
/// <summary>
/// Values skip 1, so casting an arbitrary byte may give an unnamed lobby type.
/// </summary>
public enum LobbyType : byte { Default = 0, SqlLobby = 2, AsyncRandomLobby = 3 }
public enum JoinMode : byte { Default, CreateIfNotExists, JoinOrRejoin, RejoinOnly };

public static class EncryptionDataParameters
{
    public const byte Mode = 0;
    public const byte Secret1 = 1;
    public const byte Secret2 = 2;
}
