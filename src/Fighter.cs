using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Base of heroes and enemies. Battle calls TurnBase on every frame of this fighter's turn, and
/// Turn does the fighter's own part until it sets turnIsOver.
/// </summary>
public class Fighter
{
    public float speed;
    public int HP;
    public int maxHP;
    public int damage;
    public int defense;

    public string name;
    public int number = 1;

    public bool dead = false;
    public bool disabled = false;
    public bool isDefending = false;

    public bool waited = false;
    public float timer = 0;
    public bool turnIsOver = false;

    public GameObject battler;
    public Battle BattleScripts;

    private GameObject damageCounter;
    private GameObject canvas;
    private GameObject actionShower;

    public Fighter(float speed_, int maxHP_, int damage_, int defense_)
    {
        speed = speed_;
        maxHP = maxHP_;
        HP = maxHP_;
        damage = damage_;
        defense = defense_;
    }

    public void createInstance(Vector3 position, GameObject prefab, GameObject damageCounter_, GameObject canvas_, GameObject actionShower_, Battle battle)
    {
        battler = GameObject.Instantiate(prefab, position, Quaternion.identity);
        damageCounter = damageCounter_;
        canvas = canvas_;
        actionShower = actionShower_;
        BattleScripts = battle;
    }

    public void TurnBase(List<Fighter> fighters)
    {
        // A disabled fighter passes its turn at once.
        if (!disabled)
        {
            Turn(fighters);
        }
        else
        {
            turnIsOver = true;
        }

        if (turnIsOver)
        {
            turnIsOver = false;
            waited = false;
            Constants.actualTurn++;
        }
    }

    public virtual void Turn(List<Fighter> fighters) { }

    public virtual void waitForNextTurn(float seconds)
    {
        timer += Time.deltaTime;

        if (timer >= seconds)
        {
            timer = 0;
            turnIsOver = true;
        }
    }

    /// <summary>
    /// A defending target uses defense ×1.5, rounded. Results below 0 become 0.
    /// </summary>
    public virtual void attack(Fighter other)
    {
        int total;

        if (other.isDefending)
        {
            total = damage - (int) Math.Round(other.defense * 1.5f);
        }
        else
        {
            total = damage - other.defense;
        }

        if (total < 0)
        {
            total = 0;
        }

        other.HP -= total;

        other.popText(total.ToString(), Color.white);
        other.checkDead();
    }

    /// <summary>
    /// death runs once, when HP first falls to 0 or below. A dead fighter healed above 0 is
    /// enabled again and its sprite shown.
    /// </summary>
    public void checkDead()
    {
        if (HP <= 0)
        {
            if (!dead)
            {
                dead = true;
                disabled = true;
                death();
            }
        }
        else if (dead)
        {
            dead = false;
            disabled = false;
            battler.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
        }
    }

    /// <summary>
    /// A dead enemy's sprite stays, darkened.
    /// </summary>
    public virtual void death()
    {
        battler.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(0.3f, 0.3f, 0.3f, 1);
    }

    public virtual string returnName()
    {
        return name;
    }

    public void popText(string text, Color color)
    {
        GameObject popped = GameObject.Instantiate(damageCounter, battler.transform.position + new Vector3(0, 1, 0), Quaternion.identity);
        popped.transform.SetParent(canvas.transform);

        TextMeshProUGUI shown = popped.GetComponent<DamageText>().text;
        shown.text = text;
        shown.color = color;
    }

    public void showAction(string text)
    {
        GameObject shower = GameObject.Instantiate(actionShower, canvas.transform);
        shower.GetComponent<actionShowerSc>().text.text = text;
    }
}
