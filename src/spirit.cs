/*
 * Defines an enemy whose only action is a single attack on one randomly chosen living fighter
 * among the first three, with a ghost sound and a "Shadowy strike" label. As in ent, the waited
 * flag lets one Turn call act, and later calls go to waitForNextTurn(1).
 */
using System.Collections.Generic;
using UnityEngine;

public class spirit : Enemy
{
    public spirit() : base(Speed.SPIRIT, 100, Damage.SPIRIT, Defense.SPIRIT) { }

    public override void Turn(List<Fighter> fighters)
    {
        if (waited == false)
        {
            var choice = (Random.Range(1, 11));

            var i = 0;
            var candidates = new List<Fighter>();

            while(i <3)
            {
                if(fighters[i].dead == false)
                {
                    candidates.Add(fighters[i]);
                }
                i++;
            }
            // Uniform over the living candidates: with two alive, target is 0 or 1.
            var target = Random.Range(0, candidates.Count);

            
            BattleScripts.AudioFX.clip = BattleScripts.sounds.ghost;
            BattleScripts.AudioFX.Play();

            attack(candidates[target]);
            
             showAction("Shadowy strike");

            waited = true;
            return;
        }
        
        waitForNextTurn(1);

    }
}
