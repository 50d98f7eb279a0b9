/*
 * Runs one battle scene. Start builds the three heroes at fixed indexes 0 mage, 1 warrior, 2
 * priest, followed by the enemies named in Constants.Enemies, places them, and sorts a turn order
 * by speed. Every frame Update fades the allies' colour when Constants.PRIEST_SHIELD changes,
 * refreshes HP and combining labels, handles debug keys, element cycling and the shift-coloured
 * button, and either advances the current turn through Turn or runs the end sequence. After a win
 * the player picks absorb or purify, and exitBattle then writes hero HP back to Constants and
 * loads Constants.NEXT_EVENT.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using TMPro;

public class Battle : MonoBehaviour
{
    public List<GameObject> Players = new List<GameObject>();
    /// <summary>
    /// Fighters sorted by descending speed, rebuilt by displayTurns; Constants.actualTurn indexes
    /// into this list.
    /// </summary>
    private List<Fighter> orderedFighters = new List<Fighter>();

    private List<Fighter> fighters;
    private List<string> fighterStr;
    private List<string> enemyStr;  
    private int enemyCnt;  

    /// <summary>
    /// One placer per fighter, sized enemyCnt + 3 in initValues; displayTurns reorders it in step
    /// with the speed sort.
    /// </summary>
    private GameObject[] placers;

    public GameObject placerObj;

    public GameObject Canvas;
    public FighterList list;
    
    public GameObject TurnsText;

    public GameObject arrow;
    public GameObject turnArrow;

    public GameObject HPMage;
    public GameObject HPWarrior;
    public GameObject HPPriest;

    public GameObject Menu;
    public GameObject Button;

    public GameObject damageCounter;
    public GameObject actionShower;

    public GameObject GameOverText;
    public GameObject Absorb;
    public GameObject AbsorbButton;
    public GameObject PurifyButton;
    public GameObject AbsorbText;

    public GameObject MagicSelector;

    public int selectedElement = 1; //1 fire, 2 water, 3 earth
    public Sprite FireSprite, WaterSprite, EarthSprite;

    /// <summary>
    /// Number of enemies not disabled, recounted at the start of each Turn call.
    /// </summary>
    private int alive;

    private bool end;
    private bool lost;

    private bool exitingBattle;

    /// <summary>
    /// Counts the 2 s pause after the last enemy falls; it is reset to 0 then, so exitBattle's own
    /// timing starts from zero.
    /// </summary>
    private float endTimer;

    private float shieldTimer;
    private bool toShield;
    private bool shieldTransition;

    public GameObject combiningText;

    public GameObject BlackBG;

    public List<GameObject> spells = new List<GameObject>();

    public AudioSource AudioFX;
    public AudioSource ElementFX;
    public AudioSource BackGroundMusic;
    public Sounds sounds;

    /// <summary>
    /// PRIEST_SHIELD as seen on the previous frame, used to detect when it switches on or off.
    /// </summary>
    private bool shieldLastFrame;

    public GameObject submenu;

    private void Start()
    {
        initValues();
        // prepareBattle relies on the lists and placer array that initValues creates.
        prepareBattle();

        MagicSelector.GetComponent<SpriteRenderer>().sprite = FireSprite;
    }

    private void Update(){
        if(shieldLastFrame != Constants.PRIEST_SHIELD){
            if(Constants.PRIEST_SHIELD){
                toShield = true;
                shieldTransition = true;
            }else{
                toShield = false;
                shieldTransition = true;
            }
        }

        if(shieldTransition){
            Color to;

            // The difference is (0, 0.25, 1, 0). Moving by difference * deltaTime / 2 for 2 s adds
            // up to one whole difference, taking white to gold (1, 0.75, 0) or back; the colour is
            // then snapped to the exact target.
            Color difference = new Color(1, 1, 1, 1) - new Color(1, 0.75f, 0, 1);

            if(toShield){
                to = new Color(1, 0.75f, 0, 1);
            }else{
                to = new Color(1, 1, 1, 1);
            }

            shieldTimer += Time.deltaTime;
            foreach(Fighter f in fighters){
                if(f is Ally && !f.dead){
                    if(toShield){
                        f.battler.transform.GetChild(0).GetComponent<SpriteRenderer>().color -= difference * Time.deltaTime / 2;
                    }else{
                        f.battler.transform.GetChild(0).GetComponent<SpriteRenderer>().color += difference * Time.deltaTime / 2;
                    }
                }
            }


            if(shieldTimer >= 2){
                foreach(Fighter f in fighters){
                    if(f is Ally && !f.dead){
                        f.battler.transform.GetChild(0).GetComponent<SpriteRenderer>().color = to;
                    }
                }

                shieldTransition = false;
                shieldTimer = 0;
            }
        }

        //debug key to restore health
        if(Input.GetKeyDown(KeyCode.F)){
            debugHeal();
        }

        if(Input.GetKeyDown(KeyCode.G)){
            debug1HP();
        }

        if(Input.GetKeyDown(KeyCode.H)){
            debugOthers1HP();
        }

        // HP labels are refreshed every frame, even after the battle has ended.
        displayHP();

        if(Buffer.combining != null){
            combiningText.GetComponent<TextMeshProUGUI>().text = "Combining:\n" + Buffer.combining.returnName();
        }else{
            combiningText.GetComponent<TextMeshProUGUI>().text = "Combining:";
        }

        if(!end){
            // The shield state is only tracked while the battle runs, so changes after the end
            // start no colour transition.
            shieldLastFrame = Constants.PRIEST_SHIELD;

            Turn();
        }else{
            BackGroundMusic.Stop();
            
            // endBattle repeats every frame until absorb or purify sets exitingBattle, after which
            // exitBattle takes over.
            if(!exitingBattle){
                endBattle();
            }else{
                exitBattle();
            }
        }

        changeElement();

        // Only the first object tagged Shiftable is recoloured: while left shift is held it turns
        // a darker blue and Buffer.Shifting is true, otherwise its normal colours return and the
        // flag is false.
        if(GameObject.FindWithTag("Shiftable")){
            ColorBlock colors;

            if(Input.GetKey(KeyCode.LeftShift))
            {
                colors = GameObject.FindGameObjectWithTag("Shiftable").GetComponent<Button>().colors;
                colors.normalColor = new Color(0.2f, 0.2f, 0.5f, 1);
                colors.highlightedColor = new Color(0.3f, 0.3f, 0.6f, 1);
                colors.pressedColor = new Color(0.4f, 0.4f, 0.7f, 1);
                GameObject.FindGameObjectWithTag("Shiftable").GetComponent<Button>().colors = colors;
                Buffer.Shifting = true;
            }else{
                colors = GameObject.FindGameObjectWithTag("Shiftable").GetComponent<Button>().colors;
                colors.normalColor = new Color(0.14f, 0.270f, 0.56f, 1);
                colors.highlightedColor = new Color(0.17f, 0.46f, 0.85f, 1);
                colors.pressedColor = new Color(0.32f, 0.55f, 0.87f, 1);
                GameObject.FindGameObjectWithTag("Shiftable").GetComponent<Button>().colors = colors;
                Buffer.Shifting = false;
            }
        }
    }

    private void Turn() {
        alive = 0;
        for(int i = 0; i < orderedFighters.Count; i++){
            if(orderedFighters[i] is Enemy && !orderedFighters[i].disabled){
                alive++;
            }
        }

        if(alive > 0) {
            // A full hero wipe sets the end flags, but the current fighter still gets this frame's
            // turn; Update switches to the end sequence on the next frame.
            if(fighters[0].dead && fighters[1].dead && fighters[2].dead){
                end = true;
                lost = true;
            }

            // Once the index passes the last fighter, a round is over: haste counters drop by one
            // and the order is re-sorted, so speed changes from haste or death take effect only
            // between rounds.
            if(Constants.actualTurn > orderedFighters.Count - 1){
                Constants.actualTurn = 0;
                foreach(Fighter f in fighters){
                    if(f is Ally){
                        ((Ally) f).hasteTurns--;
                    }
                }
                displayTurns();
            }else{
                if(!orderedFighters[Constants.actualTurn].disabled){
                    // The turn arrow steps 0.6 down per slot to line up with the turns list, so
                    // index 2 sits at y 4.8.
                    turnArrow.transform.position = new Vector3(-12, 6 - Constants.actualTurn*0.6f, -1);
                    arrow.transform.position = orderedFighters[Constants.actualTurn].battler.transform.position + new Vector3(0, 2.5f, -1);
                }

                // TurnBase is called for disabled fighters too; only the arrows are skipped for
                // them.
                orderedFighters[Constants.actualTurn].TurnBase(fighters);
            }

        }else{
            endTimer += Time.deltaTime;
            
            // With no enemy left, the win is declared after 2 s, so the last hit can play out
            // first.
            if(endTimer > 2){
                endTimer = 0;
                
                end = true;
                lost = false;
            }
        }  
    }

    private void changeElement(){
        if(Input.GetKeyDown(KeyCode.Space)){
            // Cycling the element closes any open submenu first.
            if(submenu != null){
                Destroy(submenu);
            }
            if(!end){
                ElementFX.clip = sounds.elementchangecut;
                ElementFX.Play();
            }
            
            selectedElement++;

            // Cycles 1, 2, 3 and back to 1.
            if(selectedElement == 4){
                selectedElement = 1;
            }

            switch(selectedElement){
                case 1:
                    MagicSelector.GetComponent<SpriteRenderer>().sprite = FireSprite;
                    break;
                case 2:
                    MagicSelector.GetComponent<SpriteRenderer>().sprite = WaterSprite;
                    break;
                case 3:
                    MagicSelector.GetComponent<SpriteRenderer>().sprite = EarthSprite;
                    break;
            }
        }
    }

    private void prepareBattle(){
        setPlacers();
        setFighterTypes();

        for(int i = 0; i < fighters.Count; i++){
            fighters[i].createInstance(placers[i].transform.position, list.find(fighterStr[i]), damageCounter, Canvas, actionShower, this);
            fighters[i].name = fighterStr[i];
            fighters[i].checkDead();

            // Each later fighter of the same type gets this one's speed plus 0.1 and its number
            // plus one. With three slimes at speed s, the second ends at s + 0.1 and the third at
            // s + 0.2, so later duplicates act first and never tie.
            for(int j = i+1; j < fighters.Count; j++){
                if(fighters[i].GetType() == fighters[j].GetType()){
                    fighters[j].speed = fighters[i].speed + 0.1f;
                    fighters[j].number = fighters[i].number + 1;
                }
            }
        }

        // Applies the absorbed-enemy bonuses to the heroes before the first turn order is shown.
        for(int i = 0; i < 3; i++){
            ((Ally) fighters[i]).updateStats();
        }

        displayTurns();

        // The first turn goes to the fastest fighter, index 0 of orderedFighters.
        Constants.actualTurn = 0; 
    }

    private void displayTurns(){
        string display = "turns list:";
        int swaps;

        KeyValuePair<int, float>[] keyValuePair = new KeyValuePair<int, float>[fighters.Count];

        for(int i = 0; i < fighters.Count; i++){
            keyValuePair[i] = new KeyValuePair<int, float>(i, fighters[i].speed);
        }

        // Bubble sort on speed, highest first. Items swap only when strictly slower, so equal
        // speeds keep list order and heroes stay ahead of enemies with the same speed.
        do{
            swaps = 0;
            for(int i = 0; i < keyValuePair.Length-1; i++){
                if(keyValuePair[i].Value < keyValuePair[i+1].Value){
                    Functions.swap(ref keyValuePair[i], ref keyValuePair[(i+1)]);
                    Functions.swap(ref placers[i], ref placers[(i+1)]);
                    swaps++;
                }
            }
        }while(swaps > 0);
        
        for(int i = 0; i < fighters.Count; i++){
            if(!fighters[keyValuePair[i].Key].disabled){
                display += "\n" + fighters[keyValuePair[i].Key].returnName();            
            }else{
                // A disabled fighter leaves an empty line, keeping every name on the row the turn
                // arrow points at.
                display += "\n";
            }
        }

        TurnsText.GetComponent<TextMeshProUGUI>().text = display;

        orderedFighters.Clear();

        foreach(KeyValuePair<int, float> x in keyValuePair){
            orderedFighters.Add(fighters[x.Key]);
        }
    }

    /// <summary>
    /// The hero order must match fighterStr in initValues and the indexes used by displayHP and
    /// exitBattle. An enemy name that matches no case adds no fighter.
    /// </summary>
    private void setFighterTypes(){
        fighters.Add(new mage());
        fighters.Add(new warrior());
        fighters.Add(new priest()); 

        for(int i = 0; i < enemyCnt; i++){
            switch(enemyStr[i]){
                case "skeleton":
                    fighters.Add(new skeleton()); 
                    break;
                case "slime":
                    fighters.Add(new slime());
                    break;
                case "ent":
                    fighters.Add(new ent());
                    break;
                case "spirit":
                    fighters.Add(new spirit());
                    break;
                case "FinalBoss":
                    fighters.Add(new FinalBoss());
                    break;
            }
        }
    }

    private void setPlacers(){
        GameObject placer;

        for(int i = 0; i < 3; i++){
            placer = Instantiate(placerObj);
            placer.transform.position = new Vector3(Coords.allyCoords[i].x, Coords.allyCoords[i].y, Coords.allyCoords[i].z);
            placers[i] = placer;
        }

        for(int i = 0; i < enemyCnt; i++){
            // The layout is chosen by the total enemy count, so each count from 1 to 4 has its own
            // set of positions; any other count places no enemy.
            switch(enemyCnt){
                case 1:
                    placer = Instantiate(placerObj);
                    placer.transform.position = new Vector3(Coords.EnemyCoords1.x, Coords.EnemyCoords1.y, Coords.EnemyCoords1.z);
                    placers[3+i] = placer;
                    break;
                case 2:
                    placer = Instantiate(placerObj);
                    placer.transform.position = new Vector3(Coords.EnemyCoords2[i].x, Coords.EnemyCoords2[i].y, Coords.EnemyCoords2[i].z);
                    placers[3+i] = placer;
                    break;
                case 3:
                    placer = Instantiate(placerObj);
                    placer.transform.position = new Vector3(Coords.EnemyCoords3[i].x, Coords.EnemyCoords3[i].y, Coords.EnemyCoords3[i].z);
                    placers[3+i] = placer;
                    break;
                case 4:
                    placer = Instantiate(placerObj);
                    placer.transform.position = new Vector3(Coords.EnemyCoords4[i].x, Coords.EnemyCoords4[i].y, Coords.EnemyCoords4[i].z);
                    placers[3+i] = placer;
                    break;
            }
        }
    }

    public void turnChange(){
        foreach(Fighter f in fighters){
            f.checkDead();
        }
    }

    private void initValues(){
        GameOverText.SetActive(false);
        Absorb.SetActive(false);
        AbsorbButton.SetActive(false);
        PurifyButton.SetActive(false);
        AbsorbText.SetActive(false);
        BlackBG.SetActive(false);

        sounds = GetComponent<Sounds>();

        if(Constants.FINALBATTLE){
            BackGroundMusic.clip = sounds.battle3;
        }else{
            BackGroundMusic.clip = sounds.battle1;
        }
        BackGroundMusic.Play();

        // enemyStr refers to the same list object as Constants.Enemies, not a copy.
        enemyStr = Constants.Enemies; 
        enemyCnt = enemyStr.Count;  

        fighters = new List<Fighter>();
        fighterStr = new List<string>();

        // Names are added in the same order as setFighterTypes creates fighters, so fighterStr[i]
        // names fighters[i] and selects its prefab.
        fighterStr.Add("mage");
        fighterStr.Add("warrior");
        fighterStr.Add("priest");

        foreach(string s in enemyStr){
            fighterStr.Add(s);
        }

        placers = new GameObject[enemyCnt + 3];
    }

    private void endBattle(){
        TurnsText.SetActive(false);
        arrow.SetActive(false);
        turnArrow.SetActive(false);
        BlackBG.SetActive(true);
        MagicSelector.SetActive(false);
        combiningText.SetActive(false);

        HPMage.SetActive(false);
        HPWarrior.SetActive(false);
        HPPriest.SetActive(false);

        // Each living battler and each dead hero's battler is destroyed; battlers of dead enemies
        // are not.
        foreach(Fighter f in fighters){
            if(!f.dead){
                Destroy(f.battler);
            }else{
                if(f is Ally && f.dead){
                    Destroy(f.battler);
                }
            }
        }

        if(lost){
            GameOverText.SetActive(true);
        }else{
            Absorb.SetActive(true);
            AbsorbButton.SetActive(true);
            PurifyButton.SetActive(true);
            AbsorbText.SetActive(true);
        }
    }

    public void absorb(){
        AudioFX.clip = sounds.menuHorror;
        AudioFX.Play();

        AbsorbButton.SetActive(false);
        PurifyButton.SetActive(false);

        // Each absorbed enemy raises every hero's growth in updateStats by 3 maxHP, 2 defense and
        // 3 damage in later battles.
        Constants.ABSORBED += enemyCnt;

        string n;

        if(enemyCnt == 1){
            n = " enemy";
        }else{
            n = " enemies";
        }

        AbsorbText.GetComponent<TextMeshProUGUI>().text = "You embraced the magic\nof " + enemyCnt.ToString() + n + "\n\n\n";
        AbsorbText.GetComponent<TextMeshProUGUI>().color = Color.red;
        // This switches Update from endBattle to exitBattle.
        exitingBattle = true;
    }

    public void purify(){
        AudioFX.clip = sounds.purifymaybe;
        AudioFX.Play();

        AbsorbButton.SetActive(false);
        PurifyButton.SetActive(false);

        string n;

        if(enemyCnt == 1){
            n = " enemy";
        }else{
            n = " enemies";
        }

        AbsorbText.GetComponent<TextMeshProUGUI>().text = "You purified the magic\nof " + enemyCnt.ToString() + n + "\n\n\n";
        AbsorbText.GetComponent<TextMeshProUGUI>().color = new Color(0.2f, 0.8f, 0.9f);
        exitingBattle = true;
    }

    private void exitBattle(){
        endTimer += Time.deltaTime;

        // After 1 s the text darkens by 0.5 per second in each channel; the three-argument Color
        // also sets alpha to 1.
        if(endTimer >= 1){
            Color tC = AbsorbText.GetComponent<TextMeshProUGUI>().color;
            tC = new Color(tC.r - 0.5f * Time.deltaTime, tC.g - 0.5f * Time.deltaTime, tC.b - 0.5f * Time.deltaTime);
            AbsorbText.GetComponent<TextMeshProUGUI>().color = tC;
        }

        if(endTimer >= 4){
            for(int i = 0; i < 3; i++){
                // A fallen hero leaves with 1 HP, so it does not start the next battle at 0.
                if(fighters[i].HP == 0){
                    fighters[i].HP = 1;
                }
            }

            Constants.ACTUALHP_MAGE = fighters[0].HP;
            Constants.ACTUALHP_WARRIOR = fighters[1].HP;
            Constants.ACTUALHP_PRIEST = fighters[2].HP;

            // Clears any combining selection so it does not carry into the next scene.
            Buffer.combining = null;

            SceneManager.LoadScene(Constants.NEXT_EVENT);
        }
    }

    /// <summary>
    /// The casts rely on indexes 0, 1 and 2 holding the mage, warrior and priest.
    /// </summary>
    private void displayHP(){
        ((Ally) fighters[0]).showHP(HPMage);
        ((Ally) fighters[1]).showHP(HPWarrior);
        ((Ally) fighters[2]).showHP(HPPriest);
    }

    /// <summary>
    /// Restores full HP and clears the dead and disabled flags on all three heroes; the sprite
    /// colour set by death is left unchanged.
    /// </summary>
    public void debugHeal(){
        fighters[0].HP = fighters[0].maxHP;
        fighters[0].disabled = false;
        fighters[0].dead = false;

        fighters[1].HP = fighters[1].maxHP;
        fighters[1].disabled = false;
        fighters[1].dead = false;

        fighters[2].HP = fighters[2].maxHP;
        fighters[2].disabled = false;
        fighters[2].dead = false;
    }

    public void debug1HP(){
        fighters[0].HP = 1;
        
        fighters[1].HP = 1;

        fighters[2].HP = 1;
    }

    /// <summary>
    /// Every enemy is set to 1 HP, leaving the heroes unchanged.
    /// </summary>
    public void debugOthers1HP(){
        for(int i = 3; i < fighters.Count; i++){
            fighters[i].HP = 1;
        }
    }

    public void returnToMenu(){
        SceneManager.LoadScene("MainMenu");
    }
}
