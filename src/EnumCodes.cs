#pragma warning restore 1591

/// <summary>
/// Used to define "target groups" when sending RPCs via PhotonView.RPC() and PhotonNetwork.RaiseEvent().
/// </summary>
/// <remarks>See method PhotonView.RPC() for more details.</remarks>
public enum ReceiverGroup : byte
{
    /// <summary>Defines the set of players in a room, except this client (for PhotonView.RPC() or PhotonNetwork.RaiseEvent()).</summary>
    Others,

    /// <summary>Defines the set of players in a room, including this client (for PhotonView.RPC() or PhotonNetwork.RaiseEvent()).</summary>
    All,

    /// <summary>Defines the set of players in a room which has the lowest player.ID.</summary>
    MasterClient
}

public enum ServerConnection
{
    MasterServer,
    GameServer,
    NameServer,
}

public enum AuthModeOption
{
    Auth,
    AuthOnce,
    AuthOnceWss,
}

/// <summary>
/// TestMainMenu starts a connect only when the state is none of the other four members. Any member
/// added here would also trigger a connect there.
/// </summary>
public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication,
}

/// <summary>
/// Available levels of logging.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>Only errors. Some are expected when the client in in the wrong state to execute a certain operation.</summary>
    ErrorsOnly,

    /// <summary>Connection State transitions and unexpected operation results are logged, too.</summary>
    Informational,

    /// <summary>Everything is logged.</summary>
    Full
}

[System.Flags]
public enum PropertyTypeFlag : byte
{
    None = 0,
    Game = 1,
    Actor = 2,
    /// <summary>
    /// GameAndActor equals Game | Actor, 1 | 2 = 3, so it tests true for both flags.
    /// </summary>
    GameAndActor = 3,
}
