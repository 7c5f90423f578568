using System.Collections.Generic;
using UnityEngine;
using usercmd;

/// <summary>
/// Every player's creature (Pet) in the battle, by ball id: the room's scenes make, move and
/// remove them; hero is one's own. BattleUI updates them each frame (the tutorial's ground, its
/// own creatures and guideHero, its hero).
/// </summary>
public static class PetManager
{
    public static Pet hero;
    public static GuideHero guideHero;
    private static Dictionary<uint, Pet> _pets = new Dictionary<uint, Pet>();
    private static List<Pet> _petList = new List<Pet>();

    public static Pet GetPet(uint ballId)
    {
        Pet pet;
        _pets.TryGetValue(ballId, out pet);
        return pet;
    }

    public static List<Pet> GetPetList()
    {
        return _petList;
    }

    /// <summary>A new player's creature is made, each ball's moves on, a gone player's is disposed.</summary>
    public static void UpdateScene(MsgS2CScene scene)
    {
        Vector3 pos = Vector3.zero;
        HashSet<uint> inScene = new HashSet<uint>();
        foreach (MsgPlayer player in scene.players)
        {
            MsgPlayerBall ball = scene.balls.Find(b => b.id == player.ballId);
            if (ball == null)
            {
                continue;
            }
            inScene.Add(ball.id);
            pos = BattleUtil.ToClientPos(ball.x, ball.y, pos);
            Pet pet = GetPet(ball.id);
            if (pet == null)
            {
                PetInfo info = new PetInfo();
                info.id = ball.id;
                info.bornPos = pos;
                info.animalid = player.animalid;
                info.equipID = player.equipID;
                info.equipLevel = player.equipLevel;
                info.skins.AddRange(player.skins);
                info.teamDefID = player.TeamName;
                info.size = ball.animalsize;
                info.name = player.name;
                info.sex = player.sex;
                pet = new Pet();
                pet.SetData(info);
                Add(pet);
                if (SingletonBase<BattleModel>.Instance.IsMyBall(ball.id))
                {
                    hero = pet;
                }
            }
            pet.SetNetMovePos(pos, ball.angle);
        }
        foreach (Pet pet in _petList.ToArray())
        {
            if (!inScene.Contains(pet.Info.id))
            {
                Remove(pet);
            }
        }
    }

    /// <summary>The tutorial's hero, which no room sends: made from its info and updated with the creatures.</summary>
    public static GuideHero CreateGuideHero(PetInfo info)
    {
        guideHero = new GuideHero();
        guideHero.SetData(info);
        return guideHero;
    }

    public static void Add(Pet pet)
    {
        _pets[pet.Info.id] = pet;
        _petList.Add(pet);
    }

    public static void Remove(Pet pet)
    {
        _pets.Remove(pet.Info.id);
        _petList.Remove(pet);
        pet.Dispose();
        if (hero == pet)
        {
            hero = null;
        }
    }

    public static void Update()
    {
        for (int i = 0; i < _petList.Count; i++)
        {
            _petList[i].Update();
        }
        if (guideHero != null)
        {
            guideHero.Update();
        }
    }

    public static void Clear()
    {
        foreach (Pet pet in _petList.ToArray())
        {
            Remove(pet);
        }
    }
}
