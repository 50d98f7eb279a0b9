/*
 * Builds and runs one ally's battle command panel: the constructor spawns three buttons (Attack,
 * Magic, Defend) on the battle canvas and wires each to a handler. Attack and single-target magic
 * open a SubMenu for choosing targets. Area magic is resolved at once in doMagic, which changes
 * HP, spawns a spell effect carrying the numbers to show and destroys the panel. Defend and the
 * first half of a combination end the turn through endTurn. State is shared through the Battle
 * component found by tag, the static Buffer, and the invoker's inMenu, combining, isDefending and
 * MenuIsOver flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Menu
{
    /// <summary>
    /// Battle component on the object tagged GameController; it supplies the prefabs, canvas,
    /// spells, sounds and turnChange used below.
    /// </summary>
    public Battle BattleScripts;
    public GameObject MenuObj;
    GameObject ButtonObj;
    /// <summary>
    /// Filled with exactly three buttons in createInstance: index 0 is Attack, 1 is Magic and 2 is
    /// Defend.
    /// </summary>
    List<GameObject> Buttons = new List<GameObject>();
    Ally invoker;
    List<Fighter> fighters;
    /// <summary>
    /// True while attackSubmenu's panel exists; every path that opens a new SubMenu destroys the
    /// old one first when this is set.
    /// </summary>
    public bool attack_menu;
    /// <summary>
    /// Used for both attack targets and single-target magic targets, so opening either one replaces
    /// the other.
    /// </summary>
    public SubMenu attackSubmenu;


    public Menu(List<Fighter> fighters_, Ally invoker_)
    {
        invoker = invoker_;
        fighters = fighters_;
        if (invoker.combining)
        {
            //THIS IS TO CANCEL COMBINING INPUT WHEN IT WENT BACK TO THE MENU
            invoker.combining = false;
            Buffer.combining = null;
        }
        createInstance();
    }
    private void createInstance()
    {
        invoker.inMenu = true;
        // The scene needs an object tagged GameController with a Battle component, or the
        // GetComponent call fails with a null reference.
        BattleScripts = GameObject.FindGameObjectWithTag("GameController").GetComponent<Battle>();
        MenuObj = GameObject.Instantiate(BattleScripts.Menu);
        MenuObj.transform.SetParent(BattleScripts.Canvas.transform);
        MenuObj.transform.position = Functions.coords2d(Coords.menu);
        for (int i = 0; i < 3; i++)
        {
            ButtonObj = GameObject.Instantiate(BattleScripts.Button);
            ButtonObj.transform.SetParent(MenuObj.transform);
            Buttons.Add(ButtonObj);
        }
        // Only the Magic button gets the Shiftable tag; Buffer.Shifting then decides in
        // magicButton whether it combines or casts.
        Buttons[1].tag = "Shiftable";
        Buttons[0].GetComponentInChildren<TextMeshProUGUI>().text = "Attack";
        Buttons[1].GetComponentInChildren<TextMeshProUGUI>().text = "Magic";
        Buttons[2].GetComponentInChildren<TextMeshProUGUI>().text = "Defend";
        Buttons[0].GetComponent<Button>().onClick.AddListener(attack);
        Buttons[1].GetComponent<Button>().onClick.AddListener(magicButton);
        Buttons[2].GetComponent<Button>().onClick.AddListener(defend);
    }
    /// <summary>
    /// Opens a target SubMenu over all fighters that calls back "executeAttack"; any earlier
    /// submenu is destroyed first, so one stays open afterwards.
    /// </summary>
    public void attack()
    {
        if (attack_menu)
        {
            Object.Destroy(attackSubmenu.MenuObj);
            attack_menu = false;
        }
        attack_menu = true;
        attackSubmenu = new SubMenu(fighters, 2, invoker, true, this, "executeAttack");
        BattleScripts.submenu = attackSubmenu.MenuObj;
    }
    /// <summary>
    /// The invoker's name selects a block of three entries in BattleScripts.spells and
    /// selectedElement 1 to 3 picks within it, so a warrior with element 2 casts spells[4]. Any
    /// other name or element value does nothing and leaves the panel open.
    /// </summary>
    public void magic()
    {
        switch (invoker.returnName())
        {
            case "mage":
                switch (BattleScripts.selectedElement)
                {
                    case 1:
                        doMagic(MAGIC.MF, BattleScripts.spells[0]);
                        break;
                    case 2:
                        doMagic(MAGIC.MW, BattleScripts.spells[1]);
                        break;
                    case 3:
                        doMagic(MAGIC.ME, BattleScripts.spells[2]);
                        break;
                }
                break;
            case "warrior":
                switch (BattleScripts.selectedElement)
                {
                    case 1:
                        doMagic(MAGIC.WF, BattleScripts.spells[3]);
                        break;
                    case 2:
                        doMagic(MAGIC.WW, BattleScripts.spells[4]);
                        break;
                    case 3:
                        doMagic(MAGIC.WE, BattleScripts.spells[5]);
                        break;
                }
                break;
            case "priest":
                switch (BattleScripts.selectedElement)
                {
                    case 1:
                        doMagic(MAGIC.PF, BattleScripts.spells[6]);
                        break;
                    case 2:
                        doMagic(MAGIC.PW, BattleScripts.spells[7]);
                        break;
                    case 3:
                        doMagic(MAGIC.PE, BattleScripts.spells[8]);
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// Setting isDefending makes later damage in doMagic subtract defense times extraDEF instead of
    /// baseDEF.
    /// </summary>
    public void defend()
    {
        BattleScripts.AudioFX.clip = BattleScripts.sounds.elementchange;
        BattleScripts.AudioFX.Play();
        if (attack_menu)
        {
            Object.Destroy(attackSubmenu.MenuObj);
            attack_menu = false;
        }
        invoker.isDefending = true;
        endTurn();
    }
    /// <summary>
    /// Destroys the panel if it still exists, marks the invoker's menu as finished and hands
    /// control to Battle.turnChange.
    /// </summary>
    public void endTurn()
    {
        if (MenuObj)
        {
            Object.Destroy(MenuObj);
        }
        invoker.MenuIsOver = true;
        BattleScripts.turnChange();
    }

    /// <summary>
    /// Picks recipients (living enemies when toEnemies, otherwise living allies), then resolves an
    /// area ability immediately, or for a single-target ability stores it and opens a target
    /// SubMenu.
    /// </summary>
    void doMagic(MagicAbility ability, GameObject spell)
    {
        bool area = ability.area;
        bool heal = ability.heal;
        bool toEnemies = ability.toEnemies;

        string panelText = ability.panelText;

        float baseDMG = ability.baseDMG;
        float baseDEF = ability.baseDEF;
        float extraDEF = ability.extraDEF;


        // values gets one number per recipient that passes the dead check, in recipient order, and
        // is later copied as strings into the spell's damages list in the same order as affected.
        List<Fighter> recepients = new List<Fighter>();
        List<int> values = new List<int>();

        Color textcolor;

        //SELECTING CHARACTERS THAT'LL BE DAMAGED BY THIS PLAYER'S MAGIC
        if (toEnemies)
        {
            foreach (Fighter fighter in fighters)
            {
                if (fighter is Enemy)
                {
                    if (!fighter.dead)
                    {
                        recepients.Add(fighter);
                    }
                }
            }
        }
        else
        {
            foreach (Fighter fighter in fighters)
            {
                if (fighter is Ally)
                {
                    if (!fighter.dead)
                    {
                        recepients.Add(fighter);
                    }
                }
            }
        }
        if (area)
        {
            // Matched by comparing panelText with MAGIC.PE's text; this branch changes no HP, sets
            // the static PRIEST_SHIELD flag and labels every recipient "Defending!" in amber.
            if (panelText == MAGIC.PE.panelText)
            {
                Constants.PRIEST_SHIELD = true;
                invoker.showAction(panelText);

                GameObject spellObj = GameObject.Instantiate(spell, invoker.battler.transform);

                SpellDestroy spellDestroyScript;
                spellDestroyScript = spellObj.GetComponent<SpellDestroy>();
                spellDestroyScript.ScriptMenu = this;

                foreach (Fighter fighter in recepients)
                {
                    spellDestroyScript.affected.Add(fighter);
                    spellDestroyScript.damages.Add("Defending!");
                }
                textcolor = new Color(1f, 0.75f, 0f, 1f);
                spellDestroyScript.textColor = textcolor;

                // The effect removes itself after its own aliveTime, while the panel is destroyed
                // right away.
                GameObject.Destroy(spellObj, spellObj.GetComponent<SpellDestroy>().aliveTime);
                GameObject.Destroy(MenuObj);

                return;
            }
            if (panelText == MAGIC.MnP.panelText)
            {

                textcolor = Color.green;
                for (int i = 0; i < recepients.Count; i++)
                {
                    Fighter recepient = recepients[i];
                    if (!recepient.dead)
                    {
                        // The heal is invoker.damage times baseDMG, rounded: damage 12 and baseDMG
                        // 1.5 give 18. It is recorded before HP is capped at maxHP, so the shown
                        // number can exceed the HP actually gained.
                        int value = (int)System.Math.Round(invoker.damage * baseDMG);
                        recepient.HP += value;
                        values.Add(value);

                        if (recepient.HP > recepient.maxHP)
                        {
                            recepient.HP = recepient.maxHP;
                        }
                    }
                }

                invoker.showAction(panelText);

                // This effect is placed 1.5 units below Players[0] instead of being parented to
                // the invoker, and its first three children are switched on below, so the prefab
                // needs at least three.
                GameObject spellObj = GameObject.Instantiate(spell, BattleScripts.Players[0].transform.position - new Vector3(0, 1.5f, 0), BattleScripts.Players[0].transform.rotation);

                SpellDestroy spellDestroyScript;
                spellDestroyScript = spellObj.GetComponent<SpellDestroy>();
                spellDestroyScript.ScriptMenu = this;

                foreach (Fighter fighter in recepients)
                {
                    spellDestroyScript.affected.Add(fighter);
                }
                foreach (int value in values)
                {
                    spellDestroyScript.damages.Add(value.ToString());
                }
                for (int i = 0; i < 3; i++)
                {
                    spellObj.transform.GetChild(i).gameObject.SetActive(true);
                }

                spellDestroyScript.textColor = textcolor;
                GameObject.Destroy(spellObj, spellObj.GetComponent<SpellDestroy>().aliveTime);
                GameObject.Destroy(MenuObj);

                return;
            }
            // A general area heal uses the same formula and maxHP cap as the branch above.
            if (heal)
            {

                textcolor = Color.green;
                for (int i = 0; i < recepients.Count; i++)
                {
                    Fighter recepient = recepients[i];
                    if (!recepient.dead)
                    {
                        int value = (int)System.Math.Round(invoker.damage * baseDMG);
                        recepient.HP += value;
                        values.Add(value);

                        if (recepient.HP > recepient.maxHP)
                        {
                            recepient.HP = recepient.maxHP;
                        }
                    }
                    invoker.showAction(panelText);
                }
            }
            else
            {
                textcolor = Color.white;
                for (int i = 0; i < recepients.Count; i++)
                {
                    Fighter recepient = recepients[i];
                    if (!recepient.dead)
                    {
                        int value;
                        // The attack part is rounded first, then defense times extraDEF (when
                        // defending) or baseDEF is subtracted and rounded again: damage 20,
                        // baseDMG 1.2, defense 10 and baseDEF 0.5 give 24 - 5 = 19; defending with
                        // extraDEF 1.0 gives 24 - 10 = 14.
                        if (recepient.isDefending)
                        {
                            value = (int)System.Math.Round((int)System.Math.Round(invoker.damage * baseDMG) - recepient.defense * extraDEF);
                        }
                        else
                        {
                            value = (int)System.Math.Round((int)System.Math.Round(invoker.damage * baseDMG) - recepient.defense * baseDEF);
                        }
                        // High defense would otherwise make the value negative and the subtraction
                        // below would heal the target.
                        value = System.Math.Max(value, 0);
                        recepient.HP -= value;
                        values.Add(value);
                    }

                    invoker.showAction(panelText);
                }
            }

            // The shared ending for ordinary area spells: the effect is parented to the invoker's
            // battler and receives the affected fighters, their numbers and the text colour.
            GameObject spellObject = GameObject.Instantiate(spell, invoker.battler.transform);

            SpellDestroy spellDestroy;
            spellDestroy = spellObject.GetComponent<SpellDestroy>();
            spellDestroy.ScriptMenu = this;
            foreach (Fighter fighter in recepients)
            {
                spellDestroy.affected.Add(fighter);
            }
            foreach (int value in values)
            {
                spellDestroy.damages.Add(value.ToString());
            }
            spellDestroy.textColor = textcolor;

            GameObject.Destroy(spellObject, spellObject.GetComponent<SpellDestroy>().aliveTime);
            GameObject.Destroy(MenuObj);
        }
        else
        {
            // The ability is left in Buffer.selectedAbility, and the SubMenu, built to call back
            // "executeMagic" with targets chosen by toEnemies, receives the spell prefab.
            Buffer.selectedAbility = ability;

            if (attack_menu)
            {
                Object.Destroy(attackSubmenu.MenuObj);
                attack_menu = false;
            }
            attack_menu = true;
            attackSubmenu = new SubMenu(fighters, 2, invoker, toEnemies, this, "executeMagic");
            BattleScripts.submenu = attackSubmenu.MenuObj;

            attackSubmenu.spell = spell;
        }
    }

    /// <summary>
    /// Closes any open target submenu, then Buffer.Shifting chooses between a combined spell and
    /// this class's own element spell.
    /// </summary>
    public void magicButton()
    {
        if (attack_menu)
        {
            Object.Destroy(attackSubmenu.MenuObj);
            attack_menu = false;
        }
        if (Buffer.Shifting)
            combination();
        else
            magic();
    }
    /// <summary>
    /// This works in two steps. The first ally to press Magic while shifting is stored in
    /// Buffer.combining and ends its turn. A later ally casts the combined spell for the pair, in
    /// either order, and the stored partner is cleared. A pair matching none of the three tests
    /// casts nothing but is still cleared.
    /// </summary>
    public void combination()
    {
        if (Buffer.combining != null)
        {
            Fighter combineTo = Buffer.combining;
            if ((combineTo is mage && invoker is warrior) || (combineTo is warrior && invoker is mage))
            {
                doMagic(MAGIC.MnW, BattleScripts.spells[9]);

            }
            else
            if ((combineTo is mage && invoker is priest) || (combineTo is priest && invoker is mage))
            {
                doMagic(MAGIC.MnP, BattleScripts.spells[10]);

            }
            else
            if ((combineTo is warrior && invoker is priest) || (combineTo is priest && invoker is warrior))
            {
                doMagic(MAGIC.WnP, BattleScripts.spells[11]);

            }

            // This runs right after doMagic returns, so the partner is cleared even when a target
            // SubMenu is still waiting for a choice.
            Buffer.combining.combining = false;
            Buffer.combining = null;
        }
        else
        {
            Buffer.combining = invoker;
            invoker.combining = true;
            endTurn();
        }

    }
}
