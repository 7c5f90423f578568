using System.Collections.Generic;
using UnityEngine;

/// <summary>What a Pet is made from: its ball, where it is born, its animal, looks, team and health.</summary>
public class PetInfo
{
    public uint id;
    public Vector3 bornPos;
    public uint animalid;
    public uint equipID;
    public uint equipLevel;
    public List<uint> skins = new List<uint>();
    public uint teamDefID;
    public uint size;
    public string name;
    public uint sex;
    public uint curhp;
}
