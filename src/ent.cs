/*
 * Defines an enemy that, on its turn, rolls 1 to 10 to choose among three actions: a sweep that
 * attacks every living fighter among the first three and raises its own damage, a single attack on
 * one random living fighter, or a heal of 30 percent of its current HP. The waited flag makes a
 * Turn call act once and return; a later call made while waited is still true goes to
 * waitForNextTurn(1) instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class ent : Enemy
{
    public ent() : base(Speed.ENT, 150, Damage.ENT, Defense.ENT) { }

    public override string returnName()
    {

        return "miconid " + number;
    }
    public override void Turn(List<Fighter> fighters)
    {
        if (waited == false)
        {
            // The integer overload of Random.Range excludes its upper bound, so choice runs from 1
            // to 10: cases 1 to 7 occur 70 percent of the time, 8 and 9 occur 20 percent, and 10
            // occurs 10 percent.
            var choice = (Random.Range(1, 11));

            var i = 0;
            var candidates = new List<Fighter>();

            // Only indices 0 to 2 are read, so fighters must hold at least three entries; the
            // living ones become candidates.
            while(i <3)
            {
                if(fighters[i].dead == false)
                {
                    candidates.Add(fighters[i]);
                }
                i++;
            }
            // An index from 0 to Count-1 into candidates, used only by the single-target case.
            var target = Random.Range(0, candidates.Count);
            switch (choice)
            {
                case (1):
                case (2):
                case (3):
                case (4):
                case (5):
                case (6):
                case (7):
                    {
                        
                        if (Constants.PRIEST_SHIELD == true)
                        {
                            // The foreach casts each Fighter to Ally, so every candidate must be
                            // an Ally.
                            foreach (Ally ally in candidates)
                            {
                                 // Setting the flag again before each attack keeps it true for
                                 // every candidate in turn, whatever an earlier attack in the loop
                                 // did to it.
                                 Constants.PRIEST_SHIELD = true;
                                 attack(ally);
                            }

                        }
                        else
                        {
                            foreach (Ally ally in candidates)
                            {
                                 attack(ally);
                            }

                        }
                        BattleScripts.AudioFX.clip = BattleScripts.sounds.EntAttackRoot;
                        BattleScripts.AudioFX.Play();
                        // The increase is permanent, so the damage keeps growing with every sweep:
                        // a damage of 20 becomes 23, then 26.
                        damage = damage +3;


                        showAction("Tree sweep");

                        waited = true;
                        return;
                    }
                case (8):
                case (9):
                    {
                        
                        attack(candidates[target]);
                        BattleScripts.AudioFX.clip = BattleScripts.sounds.EntRoar;
                        BattleScripts.AudioFX.Play();

                        showAction("Wooden pole");

                        waited = true;
                        return;
                    }
                case (10):
                    {
                        
                        // Math.Round rounds halves to even. With HP 150, the heal is 45 and HP
                        // becomes 195; with HP 15, 4.5 rounds to 4. The amount is shown before HP
                        // is changed.
                        var HPG = System.Math.Round(HP * 0.3);
                        popText(((int)HPG).ToString(), Color.green);
                        HP = HP + ((int)HPG);

                        BattleScripts.AudioFX.clip = BattleScripts.sounds.whoosh;
                        BattleScripts.AudioFX.Play();

                        showAction("Photosynthesis");

                        waited = true;
                        return;
                    }
                default:
                    {
                        return;
                    }
            }
        }
        
        // Reached only when waited is already true, that is, on a call after this enemy has acted.
        waitForNextTurn(1);
    }
}
