/*
 * Enemy gives every foe one damage rule, which the priest shield and hero defending modify, plus
 * numbered names and a helper for single random strikes. FinalBoss picks a move at random each
 * turn; above a third of its HP it fires single or group attacks, and below that it heals once and
 * then runs group attacks that raise its own damage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : Fighter
{
    public Enemy(float speed_, int maxHP_, int damage_, int defense_): base(speed_, maxHP_, damage_, defense_){}

    public override void attack(Fighter other){
        // Math.Round rounds halves to even, so defense 3 gives 4 and defense 5 gives 8.
        int reducedDef = (int) Math.Round(other.defense * 1.5f);

        if(!Constants.PRIEST_SHIELD){
            int total;

            // With damage 20 and defense 8, a defending hero takes 20 - 12 = 8 and otherwise takes
            // 12; results below 0 become 0.
            if(other.isDefending){
                total = damage - reducedDef;
            }else{
                total = damage - other.defense;
            }

            if(total <= 0){
                total = 0;
            }

            other.HP -= total;

            other.popText(total.ToString(), Color.white);
            other.checkDead();
        }

        else{
            // An active shield blocks the whole hit and is used up by it, showing a gold 0.
            other.popText("0", new Color(1, 0.75f, 0, 1));
            Constants.PRIEST_SHIELD = false;
        }
    }

    public override string returnName(){
        // Combines the fighter's name with its duplicate number, as in "slime 2".
        return name + " " + number;
    }

    /// <summary>
    /// A turn of one hit on a random living hero, with its sound and caption, then 1 s of waiting.
    /// </summary>
    protected void strikeRandomHero(List<Fighter> fighters, AudioClip sound, string move){
        // The first call in a turn makes the attack and sets waited; later calls only run the 1 s
        // wait.
        if(!waited){
            // Only the first three fighters, the heroes, whose dead flag is clear can be chosen.
            List<Fighter> alives = fighters.GetRange(0, 3).FindAll(f => !f.dead);

            BattleScripts.AudioFX.clip = sound;
            BattleScripts.AudioFX.Play();

            attack(alives[UnityEngine.Random.Range(0, alives.Count)]);
            showAction(move);
            waited = true;
        }else{
            waitForNextTurn(1);
        }
    }
}

public class FinalBoss: Enemy{
    /// <summary>
    /// Limits Healing Aura to one use per battle.
    /// </summary>
    private bool healed = false;
    public FinalBoss(): base(Speed.FINALBOSS, 314, Damage.FINALBOSS, Defense.FINALBOSS){}

    public override string returnName(){
        return "Dark Mage";
    }

    public override void Turn(List<Fighter> fighters){
        if(!waited){
            // Random.Range with ints excludes the upper bound, so i is 1, 2 or 3 and cases 1 and 2
            // together have a two-in-three chance.
            int i = UnityEngine.Random.Range(1, 4);
            
            int rand;
            
            List<Fighter> alives = new List<Fighter>();

            for(int j = 0; j < 3; j++){
                if(!fighters[j].dead){
                    alives.Add(fighters[j]);
                }
            }

            rand = UnityEngine.Random.Range(0, alives.Count);

            // With maxHP 314 the limit is 103.62, so the boss switches to its second phase at 103
            // HP or less.
            if(HP > maxHP*0.33){
                switch(i){
                    case 1:
                    case 2:
                        BattleScripts.AudioFX.clip = BattleScripts.sounds.electric;
                        BattleScripts.AudioFX.Play();
                        attack(alives[rand]);
                        showAction("Arcane Missile");
                        waited = true;
                        break;
                    case 3:
                        // Setting the shield again before each hit lets one shield block the
                        // attack for every hero, since each blocked hit clears it; after the loop
                        // it is false.
                        if(Constants.PRIEST_SHIELD){
                            foreach(Ally ally in alives){
                                Constants.PRIEST_SHIELD = true;
                                attack(ally);
                            }
                        }else{
                            foreach(Ally ally in alives){
                                attack(ally);
                            }
                        }

                        BattleScripts.AudioFX.clip = BattleScripts.sounds.bossMaybe2;
                        BattleScripts.AudioFX.Play();
                        showAction("Arcane Explosion");
                        waited = true;
                        break;
                }
            }else{
                if(!healed){
                    showAction("Healing Aura");
                    // With maxHP 314 the heal is 31 HP, and nothing here caps HP at maxHP.
                    popText(((int) Math.Round(maxHP*0.1)).ToString(), Color.green);
                    HP += (int) Math.Round(maxHP * 0.1);

                    BattleScripts.AudioFX.clip = BattleScripts.sounds.purifymaybe;
                    BattleScripts.AudioFX.Play();
                    
                    waited = true;
                    healed = true;
                }else{
                    switch (i){
                        case 1:
                        case 2:
                            if(Constants.PRIEST_SHIELD){
                                foreach(Ally ally in alives){
                                    Constants.PRIEST_SHIELD = true;
                                    attack(ally);
                                }
                            }else{
                                foreach(Ally ally in alives){
                                    attack(ally);
                                }
                            }

                            BattleScripts.AudioFX.clip = BattleScripts.sounds.bossMaybe;
                            BattleScripts.AudioFX.Play();
                            // The damage rise comes after the hits, so it applies from the boss's
                            // next attack on.
                            damage += 3;
                            showAction("Powerful sweep");
                            waited = true;
                            break;
                        case 3:
                            if(Constants.PRIEST_SHIELD){
                                foreach(Ally ally in alives){
                                    Constants.PRIEST_SHIELD = true;
                                    attack(ally);
                                }
                            }else{
                                foreach(Ally ally in alives){
                                    attack(ally);
                                }
                            }

                            BattleScripts.AudioFX.clip = BattleScripts.sounds.whoosh;
                            BattleScripts.AudioFX.Play();
                            damage += 2;
                            showAction("Defense stance");
                            waited = true;
                            break;
                    }
                }
            }
        }else{
            waitForNextTurn(2f);
        }
    }
}
