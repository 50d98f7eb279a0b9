/*
 * A skeleton enemy with 90 HP whose turn is strikeRandomHero with skeletonHit and "Bone strike".
 */
using System.Collections.Generic;

public class skeleton : Enemy
{
    public skeleton() : base(Speed.SKELETON, 90, Damage.SKELETON, Defense.SKELETON) { }

    public override void Turn(List<Fighter> fighters)
    {
        strikeRandomHero(fighters, BattleScripts.sounds.skeletonHit, "Bone strike");
    }
}
