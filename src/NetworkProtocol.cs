/*
 * Defines plain data classes for game messages, each inheriting a string header from one base
 * class. Vectors such as wind, aim rotation and hit point travel as three separate string
 * components, while equipment and emoticon choices are integer indices.
 */
using UnityEngine;

public class JsonPacketBase
{
    /// <summary>
    /// Shared by every packet type; the subclasses with empty bodies carry nothing but this field.
    /// </summary>
    public string header;
}

public class Packet_PlayerInfo : JsonPacketBase
{
    public int rifleIndex;
    public int scopeIndex;
    public int bulletIndex;
    public int armIndex;
}

public class Packet_LoadingCompelte : JsonPacketBase
{

}

public class Packet_StartWait : JsonPacketBase
{
    public string windX;
    public string windY;
    public string windZ;
}

public class Packet_EquipWeapon : JsonPacketBase
{

}

public class Packet_EquipWeaponCancel : JsonPacketBase
{

}

public class Packet_MoveAim : JsonPacketBase
{
    public string rotX;
    public string rotY;
    public string rotZ;
}

public class Packet_ShootBullet : JsonPacketBase
{
    /// <summary>
    /// Rotation and hit position travel together in one packet, one string per axis.
    /// </summary>
    public string rotX;
    public string rotY;
    public string rotZ;
    public string hitX;
    public string hitY;
    public string hitZ;
}

public class Packet_ChangeWeapon : JsonPacketBase
{
    public int rifleIndex;
    public int scopeIndex;
    public int bulletIndex;
    public int armIndex;
}

public class Packet_TurnTimeOut : JsonPacketBase
{

}

public class Packet_EmoticonChat : JsonPacketBase
{
    public int emoticonIndex;
}
