/*
 * A slime enemy with 60 HP whose turn is strikeRandomHero with MudMonsterSplat and "Mud splash".
 */
using System.Collections.Generic;

public class slime : Enemy
{
    public slime() : base(Speed.SLIME, 60, Damage.SLIME, Defense.SLIME) { }

    public override void Turn(List<Fighter> fighters)
    {
        strikeRandomHero(fighters, BattleScripts.sounds.MudMonsterSplat, "Mud splash");
    }
}
