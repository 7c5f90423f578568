/*
 * Drives the tutorial's scripted player. It seeds BattleModel.Instance.MyInfo with a starting
 * record, spawns a guide hero and a circle body in the physics engine, and registers itself as
 * GuideManager.player. Each frame, Update turns the joystick direction and speed-up presses into a
 * velocity on the circle and copies the circle position onto the hero. Next shows the tip and sets
 * any tuning for the step now current. EatFood, EatWater, ToPig and ToMonkey change experience,
 * water and model, then step the guide forward, some of them after a delay through SetTimeout.
 */
using DG.Tweening;
using Physics;
using UnityEngine;

public class GuidePlayer : IGuideModule
{
    private GuideHero player;
    /// <summary>
    /// Last heading saved by Stop, reused when a speed burst starts while the hero stands still.
    /// </summary>
    private Vector3 oldDir;
    private Vector3 _dir;
    private Vector3 pos;
    /// <summary>
    /// Heading in degrees, set by Move and passed to the hero every frame.
    /// </summary>
    public float angle;
    private bool isPressSpeedUp;
    /// <summary>
    /// Real time of the last burst start; another burst can't begin until 1.8 s have passed since
    /// then.
    /// </summary>
    private float cdStart;
    private bool isCD;
    private bool isSpeedUp;
    /// <summary>
    /// Start of the current burst, which lasts 0.4 s.
    /// </summary>
    private float speedUpStart;
    private CirclePhysBody circle;

    private uint eatCount;

    public Vector3 Direction
    {
        get { return _dir; }
    }

    public GuideHero pet
    {
        get { return player; }
    }

    /// <summary>
    /// Velocity multiplier during a burst; Next raises it to 3 on SHOW_SPEED_BTN and sets it back
    /// to 2 on EAT_WATER.
    /// </summary>
    private float orSpeedScale = 2;

    public GuidePlayer()
    {
        pos = new Vector3(3, 6);
        usercmd.MsgPlayer msgPlayer = new usercmd.MsgPlayer();
        msgPlayer.ballId = 9999;
        msgPlayer.animalid = 1;
        msgPlayer.curexp = 45;
        msgPlayer.water = 55;
        // The guide runs on this local record. With curexp 45, five EatFood calls reach the 50
        // that triggers the first form change, and water 55 sits just above the 50 threshold
        // checked in Update.
        BattleModel.Instance.MyInfo = msgPlayer;
        PetInfo info = new PetInfo();
        info.id = 9999;
        info.animalid = 1;
        info.name = "^_^";
        info.bornPos = pos;
        player = PetManager.CreateGuideHero(info);

        // Other guide code reaches this instance through GuideManager.player, for example the
        // joystick and button handlers in GuideUI.
        GuideManager.player = this;

        // Same start point as the hero's bornPos, so the body and the hero begin together.
        circle = new Physics.CirclePhysBody(3, 6, 0.35f);
        Physics.APEngine.AddBody(circle);
    }

    public void Init()
    {
    }

    public void Update()
    {
        float scale = 1;

        // Uses the realtime clock, so the 1.8 s cooldown ignores Time.timeScale.
        if (isCD && Time.realtimeSinceStartup - cdStart > 1.8f)
        {
            isCD = false;
        }

        // isPressSpeedUp stays true while the button is held, so holding it fires a fresh burst
        // each time the cooldown ends.
        if (isPressSpeedUp && !isCD)
        {
            isCD = true;
            cdStart = Time.realtimeSinceStartup;
            isSpeedUp = true;
            speedUpStart = Time.realtimeSinceStartup;

            // Water costs 5 per burst, but only before ATTACK_ANIMAL and only while above 45. From
            // 55 it drops to 50, then to 45, then stays at 45.
            if (GuideManager.Step < GuideStep.ATTACK_ANIMAL &&
                BattleModel.Instance.MyInfo.water > 45)
            {
                BattleModel.Instance.MyInfo.water -= 5;
            }
        }

        if (isSpeedUp)
        {
            if (Time.realtimeSinceStartup - speedUpStart < 0.4f)
            {
                // Stop zeroes _dir. Restoring oldDir means a burst pressed while standing still
                // moves in the last heading.
                if (_dir == Vector3.zero)
                {
                    _dir = oldDir;
                }
                scale = orSpeedScale;
            }
            else
            {
                isSpeedUp = false;
                scale = 1;
            }
        }

        // Scaling by Time.deltaTime makes this a per-frame step. For example, at 60 fps with a
        // unit direction and burst scale 2, the value is 1.5*2/60 = 0.05 along the direction.
        circle.velocity = 1.5f * scale * Time.deltaTime * _dir;

        player.SetNetMovePos(new Vector3(circle.position.x, circle.position.y), angle);

        // Without eating water, the second burst (50 to 45) is what meets this condition during
        // SHOW_SPEED_BTN.
        if (BattleModel.Instance.MyInfo.water < 50 && GuideManager.Step == GuideStep.SHOW_SPEED_BTN)
        {
            GuideManager.Next();
        }
    }

    public void Dispose()
    {
        if (null != player)
        {
            player.Dispose();
        }
        Physics.APEngine.RemoveBody(circle);

        // Cancels a pending speed-up tip so it can't fire after the tutorial is torn down.
        SetTimeout.Clear(SpeedUpTip);
    }

    /// <summary>
    /// Reacts to GuideManager.Step as it stands when called; steps without a branch do nothing
    /// here.
    /// </summary>
    public void Next()
    {
        if (GuideManager.Step == GuideStep.WELCOME)
        {
            GuideTip.Show("欢迎来到丛林世界");
            // Gives the hero an initial heading to the right, so it already moves during the
            // welcome.
            _dir = new Vector3(1, 0);
        }
        else if (GuideManager.Step == GuideStep.MOVE)
        {
            GuideTip.Show("触摸摇杆，控制移动方向", 360, 111, 5);
        }
        else if (GuideManager.Step == GuideStep.FINISH_MOVE)
        {
            GuideTip.Show("真棒！吃红色圆形浆果可以进化哦!", 470, 111, 5);
        }
        else if (GuideManager.Step == GuideStep.RED_FOOD)
        {
            GuideTip.Show("吃掉前方红色浆果，让兔子进化吧!", 470, 111, 5);
        }
        else if (GuideManager.Step == GuideStep.SHOW_SPEED_BTN)
        {
            // 加速能力 改为3
            orSpeedScale = 3;
        }
        else if (GuideManager.Step == GuideStep.EAT_WATER)
        {
            GuideTip.Show("一不小心就干渴了，通过吃蓝色水滴来补水吧!", 400, 130, 5);
            // 改回2
            orSpeedScale = 2;
        }
        else if (GuideManager.Step == GuideStep.STOP_MOVE)
        {
            GuideTip.Show("点击左侧屏幕任意位置，动物可停留在原地不动。",400,130,5);
        }
        else if (GuideManager.Step == GuideStep.FINISH_STOP_MOVE)
        {
            // Nested timeouts: the tip appears after a delay of 2, and the guide advances after a
            // further 5.
            SetTimeout.Start(() =>
            {
                GuideTip.Show("干的漂亮，利用停在原地的技巧，可停在洞里，躲避高级动物的追捕哦。",580,110,5);
                SetTimeout.Start(() =>
                {
                    GuideManager.Next();
                }, 5);
            }, 2);
        }
        else if (GuideManager.Step == GuideStep.HIDE_IN_HOLE)
        {
            GuideTip.Show("快看，前方就有一个地洞，在进洞的瞬间点击屏幕，就可以停在洞里啦！快去练习一下吧。",500,150,5);
        }
        else if (GuideManager.Step == GuideStep.FINISH_HID_IN_HOLE)
        {
            SetTimeout.Start(() =>
            {
                GuideTip.Show("没错，就是这样，你学到了一个实战中非常有用的技巧哦！",580,110,5);
                SetTimeout.Start(() =>
                {
                    GuideManager.Next();
                },3);
            }, 1);
        }
        else if (GuideManager.Step == GuideStep.ATTACK_ANIMAL)
        {
            GuideTip.Show("注意，有动物来了，不要怕!\n绿色边框代表能吃的低级动物，撞击它\n来进行攻击吧！",500,150,6);
        }
        else if (GuideManager.Step == GuideStep.TO_PIG)
        {
            GuideTip.Show("吃掉动物也能获得经验，这下进化成小猪了！",580,110,5);
        }
        else if (GuideManager.Step == GuideStep.BE_ATTACK_BY_MONKEY)
        {
            GuideTip.Show("快跑，红色边框代表能攻击你的高等级动作，它们是极其危险的。",500,110,5);
        }
        else if (GuideManager.Step == GuideStep.ATTACK_MONKEY)
        {
            GuideTip.Show("尾巴是高等生物的弱点，攻击它们的尾巴，可偷取大量的升级经验",500,110,5);
        }
        else if (GuideManager.Step == GuideStep.TO_MONKEY)
        {
            GuideTip.Show("干的漂亮，你成功击杀了高级动物，偷取了大量经验，现在升级成猴子啦！",400,150,5);
            SetTimeout.Start(() =>
            {
                GuideManager.Next();
            }, 5);
        }
        else if (GuideManager.Step == GuideStep.DES_SKILL)
        {
            GuideTip.Show("每种动物都有其专属技能，点击技能按钮可释放技能，猴子的技能就是扔香蕉皮。",400,150,5);
            SetTimeout.Start(() =>
            {
                GuideManager.Next();
            }, 6);
        }
        else if (GuideManager.Step == GuideStep.USE_SKILL)
        {
            GuideTip.Show("点击技能按钮，会扔出一支香蕉皮。踩到香蕉皮的动物就会滑倒。",500,110,5);
        }
        else if (GuideManager.Step == GuideStep.SHOW_BANANER)
        {
            GuideTip.Hide();
        }
        else if (GuideManager.Step == GuideStep.END_HORSE)
        {
            GuideTip.Show("干的漂亮，那只蠢蠢的斑马踩到香蕉皮滑倒啦！",500,110,5);
            SetTimeout.Start(() =>
            {
                GuideManager.Next();
            }, 3);
        }
    }

    public void Move(Vector3 dir)
    {
        _dir = dir;

        // Negated atan2 in degrees, since dividing by Deg2Rad converts from radians: (1, 0) gives
        // 0 and (0, 1) gives -90.
        angle = -Mathf.Atan2(_dir.y, _dir.x) / Mathf.Deg2Rad;
    }

    public void Stop()
    {
        // Remembers the heading so a later speed-up burst can resume it.
        oldDir = _dir;
        _dir = Vector3.zero;
    }

    public void EatFood()
    {
        BattleModel.Instance.MyInfo.curexp += 1;
        // Only the first form (animalid 1) changes here, once curexp reaches 50; later foods keep
        // adding experience without another change.
        if (BattleModel.Instance.MyInfo.curexp >= 50 && BattleModel.Instance.MyInfo.animalid == 1)
        {
            pet.ChangeModel(2);
            BattleModel.Instance.MyInfo.animalid = 2;
            pet.OpenProtectedEffect(5);
            GuideTip.Show("干得漂亮！变成狐狸了！", 350, 111, 3);
            // SpeedUpTip advances the guide; Dispose clears this pending call by the same
            // delegate.
            SetTimeout.Start(SpeedUpTip, 4, true);
        }
    }

    private void SpeedUpTip()
    {
        GuideTip.Show("按住加速键可以加速，但同时会消耗水", 500, 111, 5);
        GuideManager.Next();
    }

    public void EatWater()
    {
        eatCount++;
        BattleModel.Instance.MyInfo.water += 10;
        // An exact match, so the delayed advance is scheduled once, on the fifth drop; each drop
        // adds 10 water.
        if (eatCount == 5)
        {
            SetTimeout.Start(() => { GuideManager.Next(); }, 2);
        }
    }

    public void SpeedUp()
    {
        isPressSpeedUp = true;
    }

    public void CancelSpeedUp()
    {
        isPressSpeedUp = false;
    }

    public void ToPig()
    {
        BattleModel.Instance.MyInfo.curexp += 200;
        pet.ChangeModel(3);
        BattleModel.Instance.MyInfo.animalid = 3;
        pet.OpenProtectedEffect(5);
        // Advances now, then again after a delay of 3, so the guide moves past the next step
        // without further input.
        GuideManager.Next();

        SetTimeout.Start(() => { GuideManager.Next(); }, 3);
    }

    public void ToMonkey()
    {
        BattleModel.Instance.MyInfo.curexp += 100;
        pet.ChangeModel(4);
        BattleModel.Instance.MyInfo.animalid = 4;
        pet.OpenProtectedEffect(5);
        GuideManager.Next();
    }
}
