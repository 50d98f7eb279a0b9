using UnityEngine;
using System.Collections.Generic;
using TMPro;
using System;
using UnityEngine.UI;

/// <summary>
/// Builds a target menu with one button per listed fighter, placed beside the previous menu. A
/// click stores that fighter in Buffer.selectedFighter and then runs the member named by method on
/// this object.
/// </summary>
public class SubMenu //sub menu handling
{
    Battle BattleScripts; //utility;
    List<GameObject> Buttons = new List<GameObject>(); //utility;
    public GameObject MenuObj; //menu object;
    GameObject ButtonObj; //used to create instance of a button;
    int menuLevel; //utility;
    Ally invoker; //the ally who executes an action;
    Menu previous; //submenu to destroy, in order to create a new one;
    string method; //action to perform after an ally selected;
    public GameObject spell; //spell animation object;
                   //----------------FIGHTERS HANDLIGN---------------------
    List<Fighter> usedFighters = new List<Fighter>(); //fighters, valid for next menu;

    //create object;
    public SubMenu(List<Fighter> fighters_, int menuLevel_, Ally invoker_, bool enemies_, Menu previous_, string method_)
    {
        // The stored level is one lower. A menuLevel_ of 1 gives no shift, and 3 gives 2 * -4.5 =
        // 9 units to the left.
        menuLevel = menuLevel_ - 1;
        invoker = invoker_;
        previous = previous_;
        method = method_;
        //below we decide is we have a list of enemies or allies;
        if (enemies_)
        {
            // Fighters from index 3 up are enemies and 0 to 2 are allies. Disabled enemies are
            // left out, while all three allies are always listed.
            for (int i = 3; i < fighters_.Count; i++)
            {
                if (!fighters_[i].disabled)
                {
                    usedFighters.Add(fighters_[i]);
                }
            }
        }
        else
        {
            // This needs fighters_ to hold at least three entries.
            for (int i = 0; i < 3; i++)
            {
                usedFighters.Add(fighters_[i]);
            }
        }
        createInstance();//creating instance of an object;
    }
    //creating instance of an object;
    private void createInstance()
    {
        // This flag is raised before the menu exists, so the invoker counts as in a menu from the
        // moment of construction.
        invoker.inMenu = true; //we are in menu now;
        BattleScripts = GameObject.FindGameObjectWithTag("GameController").GetComponent<Battle>(); //find battle script;
        MenuObj = GameObject.Instantiate(BattleScripts.Menu); //created an instance of a class;
        MenuObj.transform.SetParent(BattleScripts.Canvas.transform); //setting a parent;
        MenuObj.transform.position = (previous.MenuObj.transform.position + new Vector3(-4.5f * menuLevel, 0,0)); //move an object to a specified position;
        //we use number of fighters to create a correct number of prefabs;
        for (int i = 0; i < usedFighters.Count; ++i)
            {
            ButtonObj = GameObject.Instantiate(BattleScripts.Button); //reating a gameObject;
            ButtonObj.transform.SetParent(MenuObj.transform); //setting a parent;
            Buttons.Add(ButtonObj); //adding object to the list;
            // Button i belongs to usedFighters[i]; giveActions relies on this shared index.
            Buttons[i].GetComponentInChildren<TextMeshProUGUI>().text = usedFighters[i].returnName(); //setting a fighter name in the sufmenu;
        }
        giveActions(); //calling an action;
    }
    //below we give actions for up to 4 onject in the list;
    public void returnFighter0()
    {
        // The target must be set before the action is resolved, because executeAttack and
        // executeMagic read Buffer.selectedFighter.
        Buffer.selectedFighter = usedFighters[0]; //choosing a fighter from the list;
        Functions.stringFunctionToUnityAction(this, method).Invoke(); //creating and performing an action;
    }
    public void returnFighter1()
    {
        Buffer.selectedFighter = usedFighters[1];
        Functions.stringFunctionToUnityAction(this, method).Invoke();
    }
    public void returnFighter2()
    {
        Buffer.selectedFighter = usedFighters[2];
        Functions.stringFunctionToUnityAction(this, method).Invoke();
    }
    public void returnFighter3()
    {
        Buffer.selectedFighter = usedFighters[3];
        Functions.stringFunctionToUnityAction(this, method).Invoke();
    }
    public void giveActions() //setting actions for objects;
    {
        // Only the first four buttons get a listener, so any fifth listed fighter has a button
        // that does nothing.
        if (usedFighters.Count >= 1)
        {
            Buttons[0].GetComponent<Button>().onClick.AddListener(returnFighter0); //add any object to the menu (button);
        }
        if (usedFighters.Count >= 2)
        {
            Buttons[1].GetComponent<Button>().onClick.AddListener(returnFighter1);
        }
        if (usedFighters.Count >= 3)
        {
            Buttons[2].GetComponent<Button>().onClick.AddListener(returnFighter2);
        }
        if (usedFighters.Count >= 4)
        {
            Buttons[3].GetComponent<Button>().onClick.AddListener(returnFighter3);
        }
    }
    public void executeAttack() //executing attack action;
    {
        // The attack and the caption come first, then the turn ends, and only then is the submenu
        // removed.
        invoker.attack(Buffer.selectedFighter); //making an attack;
        previous.attack_menu = false; //returnig to the previous menu;
        invoker.showAction("Attack"); //showing an action;
        previous.endTurn(); //ending a turn;
        GameObject.Destroy(previous.attackSubmenu.MenuObj); //destroying submenu;
    }
    public void executeMagic() //executing magic action;
    {
        int dmg; //calculating damage;
        Color spellColor;
        // Buffer.selectedAbility must already hold the chosen spell when this runs.
        MagicAbility ability = Buffer.selectedAbility; //in ability we store selected spell we will use;
        previous.attack_menu = false;
        invoker.showAction(ability.panelText); //show which spell we will use;
        GameObject spell_; //used in handling spell animations;
        // Protective fire is recognised only by its panel text matching MAGIC.PF.
        if (ability.panelText == MAGIC.PF.panelText) //if we have "protective fire"
        {
            spell_ = null; //setting to null in order to avoid compiler warning;
            dmg = 0; //no damage is dealt;
            spellColor = Color.red;
            GameObject.Destroy(previous.attackSubmenu.MenuObj); //destroy submenu;
                                                                //aprropriate extra attack animation, based on "protective fire" user;
            switch (Buffer.selectedFighter.name) //animation, played above buffed ally who casted a spell;
            {
                // The target name must be mage, warrior or priest; these map to Players 0, 1 and 2
                // in that order.
                case "mage":
                    spell_ = (GameObject.Instantiate(spell, BattleScripts.Players[0].transform)); //adding a spell to the game;
                    // Each ally keeps at most one haste effect, so any earlier one is removed
                    // before the new effect from spells[12] is attached.
                    if (Constants.mageHaste != null)
                    {
                        GameObject.Destroy(Constants.mageHaste); //destroying "haste" magic;
                    }
                    Constants.mageHaste = GameObject.Instantiate(BattleScripts.spells[12], BattleScripts.Players[0].transform);
                    break;

                case "warrior":
                    spell_ = (GameObject.Instantiate(spell, BattleScripts.Players[1].transform));
                    if (Constants.warriorHaste != null)
                    {
                        GameObject.Destroy(Constants.warriorHaste);
                    }
                    Constants.warriorHaste = GameObject.Instantiate(BattleScripts.spells[12], BattleScripts.Players[1].transform);
                    break;

                case "priest":
                    spell_ = (GameObject.Instantiate(spell, BattleScripts.Players[2].transform));
                    if (Constants.priestHaste != null)
                    {
                        GameObject.Destroy(Constants.priestHaste);
                    }
                    Constants.priestHaste = GameObject.Instantiate(BattleScripts.spells[12], BattleScripts.Players[2].transform);
                    break;
            }
            ((Ally)Buffer.selectedFighter).hasteTurns = 2; //how much turns our "protective fire"will work;
            Buffer.selectedFighter.speed += 100;//increasing allie's speed;
            SpellDestroy script_ = spell_.GetComponent<SpellDestroy>(); //handling spell destroy after some time;
            script_.ScriptMenu = previous; //previous menu;
            script_.affected.Add(Buffer.selectedFighter); //adding an ally
            script_.damages.Add("Hasted"); //show which buff we used;
            script_.textColor = spellColor; //color of the flying damage;
            // Destruction is delayed by aliveTime so SpellDestroy can show the text for the
            // affected fighter first.
            GameObject.Destroy(spell_, spell_.GetComponent<SpellDestroy>().aliveTime); //destroying magic object after `aliveTime` time;
            GameObject.Destroy(previous.MenuObj); //destroying menu object;
        return; //the end of "protective fire;
        }
        if (ability.heal) //if we are using healing spell (revive and heal);
        {
            spellColor = Color.green;
            // For example, damage 20 with baseDMG 1.5 heals 30, and the result is capped at maxHP.
            dmg = (int)Math.Round(invoker.damage * ability.baseDMG); //how much we will heal;
            Buffer.selectedFighter.HP += dmg; //using recovering action;
            if (Buffer.selectedFighter.HP > Buffer.selectedFighter.maxHP) //if HP bigger then maximum;
            {
                Buffer.selectedFighter.HP = Buffer.selectedFighter.maxHP;
            }
            GameObject.Destroy(previous.attackSubmenu.MenuObj);
            spell_= null;
            // The heal effect plays over the target, using the same name-to-Players mapping as
            // haste.
            switch (Buffer.selectedFighter.name) //appropriate animation for each ally;
            {
                case "mage":
                    spell_ = (GameObject.Instantiate(spell, BattleScripts.Players[0].transform));
                    break;

                case "warrior":
                    spell_ = (GameObject.Instantiate(spell, BattleScripts.Players[1].transform));
                    break;

                case "priest":
                    spell_ = (GameObject.Instantiate(spell, BattleScripts.Players[2].transform));
                    break;
            }
            SpellDestroy script_ = spell_.GetComponent<SpellDestroy>(); //appropriate script to each ally;
            script_.ScriptMenu = previous;
            script_.affected.Add(Buffer.selectedFighter);//who was affected by abilities;
            script_.damages.Add(dmg.ToString()); //damage;
            script_.textColor = spellColor; //color of a flying text;
            GameObject.Destroy(spell_, spell_.GetComponent<SpellDestroy>().aliveTime);//destroy animation object;
            GameObject.Destroy(previous.MenuObj);//destroy menu;
            return; //end of healing spell;
        }
        spellColor = Color.white;// attacking magic;
        // A defending target has its defense scaled by extraDEF instead of baseDEF.
        if (Buffer.selectedFighter.isDefending)//if our target are defending
        {
            // For example, damage 20 * baseDMG 1.5 gives 30; defense 10 * extraDEF 0.5 gives 5, so
            // 25 is dealt.
            dmg = (int)Math.Round((int)Math.Round(invoker.damage * Buffer.selectedAbility.baseDMG) - Buffer.selectedFighter.defense * Buffer.selectedAbility.extraDEF);//damage calculation;
        }
        else
        {
            dmg = (int)Math.Round((int)Math.Round(invoker.damage * Buffer.selectedAbility.baseDMG) - Buffer.selectedFighter.defense * Buffer.selectedAbility.baseDEF);
        }
        dmg = Math.Max(dmg, 0); //a stronger defense blocks the whole hit;
        Buffer.selectedFighter.HP -= dmg; //deal damage to a target;
        GameObject.Destroy(previous.attackSubmenu.MenuObj);//destroy submenu;
        // Attack spells spawn on the invoker's battler, not over the target.
        spell_=GameObject.Instantiate(spell, invoker.battler.transform); //create spell;
        SpellDestroy script2_ = spell_.GetComponent<SpellDestroy>(); //getting spell destroy script;
        script2_.ScriptMenu = previous;
        script2_.affected.Add(Buffer.selectedFighter);//whose HP was affected;
        script2_.damages.Add(dmg.ToString());//damage;
        script2_.textColor = spellColor;//color of the flying text;
        GameObject.Destroy(spell_, spell_.GetComponent<SpellDestroy>().aliveTime); //destroy spell object;
        GameObject.Destroy(previous.MenuObj); //destroy menu objeCt;
    }
}
