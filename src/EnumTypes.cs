/*
 * Declares the shooter's gameplay enums: weapons, teams, crosshair states, pool materials, rating
 * markets and game modes. It also declares Photon view sync, ownership and serialization options.
 * IPunPrefabPool is the one interface, with creation by prefab ID and position and destruction of
 * a GameObject.
 */
using UnityEngine;

/// <summary>
/// Numbering starts at 2 with no members for 0 or 1. NULL is -1, so casting 0 or 1 yields an
/// unnamed value.
/// </summary>
public enum PrimaryWeapon
{
    NULL = -1,
    MAC10 = 2,
    P90 = 3,
    MP5 = 4,
    AK47 = 5,
    M4A1 = 6,
    SG552 = 7,
    AUG = 8,
    M3 = 9,
    XM1014 = 10,
    SCOUT = 11,
    SG550 = 12,
    AWP = 13,
    M249 = 14,
    FAMAS = 15
}
/// <summary>
/// Real weapons run from 0 to 4 without gaps, and NULL sits at -1.
/// </summary>
public enum SecondaryWeapon
{
    NULL = -1,
    USP45 = 0,
    P228 = 1,
    FIVESEVEN = 2,
    DEAGLE = 3,
    ELITE = 4
}
public enum SpecialWeapon
{
    NULL = -1,
    KNIFE = 0,
    GRENADE = 1,
    FLASH = 2
}
/// <summary>
/// NULL is the last member with value 2, unlike the weapon enums, where NULL is -1.
/// </summary>
public enum Teams{COUNTER, TERORIST, NULL};
public enum CrossHairStates{Standing, Crouch, InAir, Climbing};
public enum CrossHairImageStates{Normal, Friend, Enemy};
public enum WeaponType {Primary, Secondary, Special};
public enum PoolObjectType{CONCRETE, METAL};
public enum UniRateMarketType{GooglePlay, AmazonAppstore }
/// <summary>
/// The AK47, KNIFE and AWP members share names with weapon members but are separate game mode
/// values.
/// </summary>
public enum _GameMode { TDM, FFA, DEFUSE, AK47, KNIFE, AWP, NULL }

public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange };
public interface IPunPrefabPool
{
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    void Destroy(GameObject gameObject);
}
public enum OwnershipOption { Fixed, Takeover, Request }
public enum OnSerializeTransform { OnlyPosition, OnlyRotation, OnlyScale, PositionAndRotation, All }
public enum OnSerializeRigidBody { OnlyVelocity, OnlyAngularVelocity, All }
