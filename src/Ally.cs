/*
 * Hero fighters for a battle: Ally adds menu-driven turns, a haste countdown, a death look and a
 * coloured HP label on top of Fighter, and mage, priest and warrior set base stats, a hit sound
 * and stat growth. Each subclass's Turn creates a Menu while inMenu is false, then, once
 * MenuIsOver is set, waits 1.5 s through waitForNextTurn before marking turnIsOver and clearing
 * both flags. Current HP is read from Constants at construction, and updateStats rescales maxHP,
 * defense and damage from Constants.ABSORBED.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Ally : Fighter
{
    /// <summary>
    /// inMenu gates creation of a new Menu in Turn, and MenuIsOver gates the 1.5 s wait;
    /// waitForNextTurn clears both when the wait ends.
    /// </summary>
    public bool inMenu = false;
    public bool MenuIsOver = false;

    public bool combining = false;

    /// <summary>
    /// Counts remaining haste rounds: Battle.Turn lowers it by one for every ally each time the
    /// turn index wraps, and Turn keeps it from going below -1.
    /// </summary>
    public int hasteTurns = 0;
    
    public Ally(float speed_, int maxHP_, int damage_, int defense_): base(speed_, maxHP_, damage_, defense_){}

    public override void death(){
        // A combining ally that dies also empties the shared Buffer.combining slot, so
        // Battle.Update's Combining label stops showing it.
        if(combining){
            combining = false;
            Buffer.combining = null;
        }

        // Alpha 0 hides the first child's sprite, while the battler object itself stays in the
        // scene.
        battler.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(0.1f, 0.1f, 0.1f, 0);
    }

    public void showHP(GameObject text){
        // Negative HP is written back as 0 on the fighter itself, not only on the label.
        if(HP < 0){
            HP = 0;
        }

        // Bands by HP ratio: above 0.5 green, above 0.1 up to 0.5 yellow, above 0 up to 0.1 red,
        // and 0 grey. For maxHP 80, HP 40 gives exactly 0.5 and so yellow, and HP 8 gives 0.1 and
        // so red.
        if(((float) HP / maxHP) > 0.5f){
            text.GetComponent<TextMeshProUGUI>().color = Color.green;
        }else if(((float) HP / maxHP) > 0.1f && ((float) HP / maxHP) <= 0.5f){
            text.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 0, 1);
        }else if(((float) HP / maxHP) > 0 && ((float) HP / maxHP) <= 0.1f){
            text.GetComponent<TextMeshProUGUI>().color = new Color(1, 0, 0, 1);
        }else{
            text.GetComponent<TextMeshProUGUI>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }

        // Without a battler the label keeps its last position.
        if(battler){
            text.transform.position = battler.transform.position + new Vector3(0f, 1.5f, 0f);
        }

        text.GetComponent<TextMeshProUGUI>().text = HP.ToString() + " / " + maxHP.ToString();
    }

    public virtual void updateStats(){}
}

public class mage : Ally{
    public mage(): base(Speed.MAGE, 80, Damage.MAGE, Defense.MAGE){
        // HP carries over from the previous battle, where Battle.exitBattle stores it.
        HP = Constants.ACTUALHP_MAGE;
    }

    public override void Turn(List<Fighter> fighters){
        if(!inMenu){
            // Clamping at -1 keeps the counter from sinking further on every round that passes
            // with no haste active.
            if(hasteTurns < -1){
                hasteTurns = -1;
            }
            // Haste ends once its turns run out and the marker exists. Speed returns to the
            // constructor value.
            if(hasteTurns <= 0 && Constants.mageHaste != null){
                speed = Speed.MAGE;
                GameObject.Destroy(Constants.mageHaste);
                Constants.mageHaste = null;
            }

            // Defending lasts only until this ally's next turn begins.
            isDefending = false;
            new Menu(fighters, this);
        }

        if(MenuIsOver){
            waitForNextTurn(1.5f);
        }
    }

    public override void waitForNextTurn(float seconds){
        timer += Time.deltaTime;

        if(timer >= seconds){
            // Resetting the timer lets the next turn's wait start from zero.
            timer = 0;

            turnIsOver = true;
            MenuIsOver = false;
            inMenu = false;
        }
    }

    public override void attack(Fighter other){
        base.attack(other);

        BattleScripts.AudioFX.clip = BattleScripts.sounds.whoosh2;
        BattleScripts.AudioFX.Play();
    }

    public override void updateStats(){
        // For example, ABSORBED 4 gives maxHP 92, defense 18 and damage 32.
        maxHP = 80 + 3 * Constants.ABSORBED;
        defense = Defense.MAGE + 2 * Constants.ABSORBED;
        damage = Damage.MAGE + 3 * Constants.ABSORBED;
    }
}

public class priest : Ally{
    public priest(): base(Speed.PRIEST, 90, Damage.PRIEST, Defense.PRIEST){
        HP = Constants.ACTUALHP_PRIEST;
    }

    public override void Turn(List<Fighter> fighters){
        if(!inMenu){
            if(hasteTurns < -1){
                hasteTurns = -1;
            }
            if(hasteTurns <= 0 && Constants.priestHaste != null){
                speed = Speed.PRIEST;
                GameObject.Destroy(Constants.priestHaste);
                Constants.priestHaste = null;
            }

            // The shield is dropped when the priest's next turn begins; Enemy.attack also clears
            // it after blocking a hit.
            Constants.PRIEST_SHIELD = false;
            isDefending = false;
            new Menu(fighters, this);
        }
        
        if(MenuIsOver){
            waitForNextTurn(1.5f);
        }
    }

    public override void waitForNextTurn(float seconds){
        timer += Time.deltaTime;

        if(timer >= seconds){
            timer = 0;

            turnIsOver = true;
            MenuIsOver = false;
            inMenu = false;
        }
    }

    public override void attack(Fighter other){
        base.attack(other);

        BattleScripts.AudioFX.clip = BattleScripts.sounds.Ability;
        BattleScripts.AudioFX.Play();
    }

    public override void updateStats(){
        // For example, ABSORBED 2 gives maxHP 96, with 4 added to defense and 6 to damage.
        maxHP = 90 + 3 * Constants.ABSORBED;
        defense = Defense.PRIEST + 2 * Constants.ABSORBED;
        damage = Damage.PRIEST + 3 * Constants.ABSORBED;
    }
}

public class warrior : Ally{
    public warrior(): base(Speed.WARRIOR, 150, Damage.WARRIOR, Defense.WARRIOR){
        HP = Constants.ACTUALHP_WARRIOR;
    }

    public override void Turn(List<Fighter> fighters){
        if(!inMenu){
            if(hasteTurns < -1){
                hasteTurns = -1;
            }
            if(hasteTurns <= 0 && Constants.warriorHaste != null){
                speed = Speed.WARRIOR;
                GameObject.Destroy(Constants.warriorHaste);
                Constants.warriorHaste = null;
            }

            isDefending = false;
            new Menu(fighters, this);
        }

        if(MenuIsOver){
            waitForNextTurn(1.5f);
        }
    }

    public override void waitForNextTurn(float seconds){
        timer += Time.deltaTime;

        if(timer >= seconds){
            timer = 0;

            turnIsOver = true;
            MenuIsOver = false;
            inMenu = false;
        }
    }

    public override void attack(Fighter other){
        base.attack(other);

        BattleScripts.AudioFX.clip = BattleScripts.sounds.attackmaybe;
        BattleScripts.AudioFX.Play();
    }

    public override void updateStats(){
        // For example, ABSORBED 5 gives maxHP 165, with 10 added to defense and 15 to damage.
        maxHP = 150 + 3 * Constants.ABSORBED;
        defense = Defense.WARRIOR + 2 * Constants.ABSORBED;
        damage = Damage.WARRIOR + 3 * Constants.ABSORBED;
    }
}
