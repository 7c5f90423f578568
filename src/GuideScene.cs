using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial's ground. At each step it puts what the tip speaks of ahead of the hero, along its
/// heading, under ActorRoot: berries, water drops, a hole, the animals that come at it, a banana
/// peel. Each frame it runs the creatures (PetManager) and checks what the hero touches; what is
/// used goes. The animals are Pets like the battle's other creatures.
/// </summary>
public class GuideScene : IGuideModule
{
    // The hero's body is GuidePlayer's circle of 0.35 and moves 1.5 a second; the animals are as
    // big and slower, so the hero can run from the monkey.
    private const float HERO_RADIUS = 0.35f;
    private const float ITEM_RADIUS = 0.15f;
    private const float HOLE_RADIUS = 0.6f;
    private const float ANIMAL_SPEED = 1.2f;
    private const float ZEBRA_SPEED = 2f;

    private List<GameObject> _foods = new List<GameObject>();
    private List<GameObject> _waters = new List<GameObject>();
    private GameObject _hole;
    private GameObject _peel;
    private Pet _animal;
    private bool _animalRuns;

    public void Init()
    {
    }

    public void Next()
    {
        switch (GuideManager.Step)
        {
            case GuideStep.RED_FOOD:
                PlaceRow("RedFood", _foods);
                break;
            case GuideStep.EAT_WATER:
                PlaceRow("Water", _waters);
                break;
            case GuideStep.HIDE_IN_HOLE:
                _hole = Place("Hole", Ahead(2));
                break;
            case GuideStep.ATTACK_ANIMAL:
                _animal = CreateAnimal(1, "兔子", Ahead(4));
                break;
            case GuideStep.BE_ATTACK_BY_MONKEY:
                _animal = CreateAnimal(4, "猴子", Ahead(4));
                // The hero only has to run from it for a while.
                SetTimeout.Start(GuideManager.Next, 5);
                break;
            case GuideStep.ATTACK_MONKEY:
                // The monkey stops with its back to the hero.
                _animalRuns = false;
                Vector3 away = _animal.netPosition - HeroPos;
                _animal.SetNetMovePos(_animal.netPosition, Angle(away));
                break;
            case GuideStep.SHOW_BANANER:
                _peel = Place("Banana", HeroPos);
                _animal = CreateAnimal(5, "斑马", Ahead(4));
                break;
        }
    }

    public void Update()
    {
        PetManager.Update();
        Vector3 hero = HeroPos;

        Eat(_foods, hero, GuideManager.player.EatFood);
        Eat(_waters, hero, GuideManager.player.EatWater);

        if (_hole != null)
        {
            if ((hero - _hole.transform.localPosition).magnitude < HOLE_RADIUS)
            {
                GuideManager.player.pet.Invisible();
            }
            else
            {
                GuideManager.player.pet.Visible();
            }
        }

        if (_animal == null)
        {
            return;
        }
        Vector3 target = _peel != null ? _peel.transform.localPosition : hero;
        float reach = _peel != null ? ITEM_RADIUS : HERO_RADIUS * 2;
        Vector3 d = target - _animal.netPosition;
        bool touches = d.magnitude < reach;
        if (_animalRuns && !touches)
        {
            float speed = _peel != null ? ZEBRA_SPEED : ANIMAL_SPEED;
            _animal.SetNetMovePos(_animal.netPosition + d / d.magnitude * Mathf.Min(d.magnitude, speed * Time.deltaTime), Angle(d));
        }
        if (!touches)
        {
            return;
        }
        if (GuideManager.Step == GuideStep.ATTACK_ANIMAL)
        {
            RemoveAnimal();
            GuideManager.player.ToPig();
        }
        else if (GuideManager.Step == GuideStep.ATTACK_MONKEY)
        {
            RemoveAnimal();
            GuideManager.player.ToMonkey();
        }
        else if (GuideManager.Step == GuideStep.SHOW_BANANER)
        {
            // The zebra slips on the peel and lies there.
            _animalRuns = false;
            Remove(ref _peel);
            GuideManager.Next();
        }
    }

    public void Dispose()
    {
        SetTimeout.Clear(GuideManager.Next);
        foreach (GameObject go in _foods)
        {
            GameObject.Destroy(go);
        }
        foreach (GameObject go in _waters)
        {
            GameObject.Destroy(go);
        }
        _foods.Clear();
        _waters.Clear();
        Remove(ref _hole);
        Remove(ref _peel);
        RemoveAnimal();
    }

    private Vector3 HeroPos
    {
        get { return GuideManager.player.pet.Position; }
    }

    /// <summary>The point that far ahead of the hero along its heading (GuidePlayer's angle).</summary>
    private Vector3 Ahead(float distance)
    {
        float rad = -GuideManager.player.angle * Mathf.Deg2Rad;
        return HeroPos + new Vector3(Mathf.Cos(rad), Mathf.Sin(rad)) * distance;
    }

    /// <summary>The angle a creature is given to head along d, as GuidePlayer gives its hero.</summary>
    private static float Angle(Vector3 d)
    {
        return -Mathf.Atan2(d.y, d.x) / Mathf.Deg2Rad;
    }

    /// <summary>Five in a row ahead of the hero, 0.6 apart.</summary>
    private void PlaceRow(string name, List<GameObject> list)
    {
        for (int i = 0; i < 5; i++)
        {
            list.Add(Place(name, Ahead(1.2f + 0.6f * i)));
        }
    }

    private GameObject Place(string name, Vector3 pos)
    {
        GameObject go = GameObject.Instantiate(ResourceManager.GetResource(AssetPathUtil.GetModel("Guide/" + name)) as GameObject);
        go.name = name;
        go.transform.SetParent(LayerManager.actorLayer, false);
        go.transform.localPosition = pos;
        return go;
    }

    /// <summary>Each one the hero touches goes, and counts once.</summary>
    private static void Eat(List<GameObject> list, Vector3 hero, System.Action eat)
    {
        foreach (GameObject go in list.ToArray())
        {
            if ((hero - go.transform.localPosition).magnitude < HERO_RADIUS + ITEM_RADIUS)
            {
                list.Remove(go);
                GameObject.Destroy(go);
                eat();
            }
        }
    }

    private static void Remove(ref GameObject go)
    {
        if (go != null)
        {
            GameObject.Destroy(go);
            go = null;
        }
    }

    private Pet CreateAnimal(uint animalid, string name, Vector3 pos)
    {
        RemoveAnimal();
        PetInfo info = new PetInfo();
        info.id = 10000 + animalid;
        info.animalid = animalid;
        info.name = name;
        info.bornPos = pos;
        _animalRuns = true;
        Pet pet = new Pet();
        pet.SetData(info);
        PetManager.Add(pet);
        return pet;
    }

    private void RemoveAnimal()
    {
        if (_animal != null)
        {
            PetManager.Remove(_animal);
            _animal = null;
        }
    }
}
