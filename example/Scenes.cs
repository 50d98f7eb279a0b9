/*
 * Builds each scene in code when its name is loaded: Register maps each scene name to a builder,
 * and each builder creates the objects and fills the game scripts' fields and button listeners.
 * The three story events share EventScreen and differ only in text, choice handler and the enemy
 * list their Continue button passes to openBattle. Objects handed to Engine.Prefab leave the
 * scene's object list and serve as templates that the scripts copy with Instantiate. Because
 * AddComponent sends Awake at once, a script's Awake runs before the fields below it are set;
 * Start, run on the next frame, sees them filled.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code: the objects the scene holds and the fields its scripts read, as the
/// scene's inspector would set them. Sprites and sounds are blank placeholders with names.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("MainMenu", MainMenu);
        // The lambda receives the clicked choice index 0, 1 or 2; the last argument is the enemy
        // list, "&"-joined, that this event's Continue button passes to openBattle.
        SceneManager.Register("Begin", () => EventScene("The Wounded Deer",
            "Deep in the corrupted forest, Rediu, Roeche and Lonfor find a deer lying in the grass, its wounds black with corruption.",
            new[] { "Heal the deer", "End its suffering", "Hunt it for dinner" }, (c, n) => c.displayContinue1(n), "ent&ent"));
        SceneManager.Register("Event2", () => EventScene("The Old Tree",
            "After hours of walking, the party keeps coming back to the same old tree.",
            new[] { "Summon a wisp", "Burn the tree", "Turn back" }, (c, n) => c.displayContinue2(n), "spirit"));
        SceneManager.Register("Event3", () => EventScene("The Ritual",
            "Dark magic gathers thick around the party. They could draw on it, or cleanse the ground.",
            new[] { "Absorb the magic", "Purify the ground", "Purify and absorb" }, (c, n) => c.displayContinue3(n), "FinalBoss"));
        SceneManager.Register("TBC", Ending);
        SceneManager.Register("Battle", Battle);
        SceneManager.Register("Map", Map);
    }

    /// <summary>
    /// The parent is tested with the implicit bool, so a destroyed parent counts as none; new
    /// objects sit at the origin and SetParent keeps that world position.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject obj = new GameObject(name);
        if (parent)
        {
            obj.transform.SetParent(parent.transform);
        }
        return obj;
    }

    static TextMeshProUGUI Text(string name, string text, GameObject parent = null)
    {
        TextMeshProUGUI shown = Obj(name, parent).AddComponent<TextMeshProUGUI>();
        shown.text = text;
        return shown;
    }

    /// <summary>
    /// The label is a child text named "Label", which Host.Label reads back; a null call leaves the
    /// button without a listener, as for the battle's Button template.
    /// </summary>
    static GameObject Btn(string label, UnityAction call, GameObject parent = null)
    {
        Button button = Obj(label, parent).AddComponent<Button>();
        Text("Label", label, button.gameObject);
        if (call != null)
        {
            button.onClick.AddListener(call);
        }
        return button.gameObject;
    }

    /// <summary>
    /// Both components share one object; the volumeManager's Awake runs before source and SFX are
    /// assigned here.
    /// </summary>
    static AudioSource Source(string name, bool sfx)
    {
        GameObject obj = Obj(name);
        volumeManager manager = obj.AddComponent<volumeManager>();
        manager.SFX = sfx;
        manager.source = obj.AddComponent<AudioSource>();
        return manager.source;
    }

    static void MainMenu()
    {
        GameObject menu = Obj("Menu");
        // MenuAnimator is an Animator on the menu object itself.
        MenuControllerScript controller = menu.AddComponent<MenuControllerScript>();
        controller.MenuAnimator = menu.AddComponent<Animator>();
        Text("Hint", "Press Space", menu);
        // Listeners are the controller's own methods, so a click calls them directly.
        Btn("Start", controller.StartGame, menu);
        Btn("Credits", controller.CreditsStart, menu);
        Btn("Exit", controller.ExitGame, menu);

        volumeChanger changer = Obj("Settings").AddComponent<volumeChanger>();
        // The sliders are named SFX and BGM, the names the host's slide command looks up; they sit
        // under Settings, so deactivating it hides both.
        changer.SFXslider = Obj("SFX", changer.gameObject).AddComponent<Slider>();
        changer.BGMslider = Obj("BGM", changer.gameObject).AddComponent<Slider>();
        Source("Music", false);
        Source("Sound", true);
        // AdjustTimeScale is added to the text's own object, not to Settings.
        Text("Time Scale", "Time Scale : 1").gameObject.AddComponent<AdjustTimeScale>();
    }

    static void PauseMenu()
    {
        // Added by every event scene and the map, as a root beside the event screen, so it stays
        // active while the screen's objects are hidden.
        GameObject pause = Obj("Pause Menu");
        PauseMenuController controller = pause.AddComponent<PauseMenuController>();
        pause.AddComponent<Animator>();
        Btn("Main Menu", controller.LoadMainMenu, pause);
        Btn("Credits", controller.LoadCredits, pause);
    }

    /// <summary>
    /// An event screen with its story and three choices, and a result with a continue button that
    /// opens the battle the result tells of.
    /// </summary>
    static GameObject EventScreen(string title, string story, string[] choices, Action<SceneController, int> choose, string enemies)
    {
        GameObject root = Obj("Event");
        SceneController controller = root.AddComponent<SceneController>();
        // eventScreen holds the title, story and choices; eventResult holds the result text;
        // Continue is a child of root, under neither, so showing or hiding one of them leaves it
        // alone.
        controller.eventScreen = Obj("Event Screen", root);
        EventScript script = controller.eventScreen.AddComponent<EventScript>();
        script.Title = Text("Title", title, controller.eventScreen);
        script.Event = Text("Story", story, controller.eventScreen);
        for (int i = 0; i < choices.Length; i++)
        {
            // choice copies i so each listener keeps its own index; the loop variable is shared,
            // so capturing i directly would give every button 3 by click time.
            int choice = i;
            Btn(choices[i], () => choose(controller, choice), controller.eventScreen);
        }
        controller.eventResult = Obj("Event Result", root);
        // resultText starts empty, so Screen lists nothing for it until the result is written.
        controller.resultText = Text("Result", "", controller.eventResult).gameObject;
        // The enemy string, such as "ent&ent" for the deer, is captured as given.
        controller.continueButton = Btn("Continue", () => controller.openBattle(enemies), root);
        return root;
    }

    static void EventScene(string title, string story, string[] choices, Action<SceneController, int> choose, string enemies)
    {
        EventScreen(title, story, choices, choose, enemies);
        PauseMenu();
    }

    static void Ending()
    {
        // The ending has one choice and its Continue returns to the main menu instead of opening a
        // battle; unlike the event scenes it has no EventScript and no pause menu.
        GameObject root = Obj("Ending");
        SceneController controller = root.AddComponent<SceneController>();
        controller.eventScreen = Obj("Event Screen", root);
        Text("Title", "The Nexus of Magic", controller.eventScreen);
        Btn("Approach the Nexus", controller.displayContinueFinal, controller.eventScreen);
        controller.eventResult = Obj("Event Result", root);
        controller.resultText = Text("Result", "", controller.eventResult).gameObject;
        controller.continueButton = Btn("Continue", controller.LoadMainMenu, root);
    }

    static void Map()
    {
        GameObject map = Obj("Map");
        RandomTile tiles = map.AddComponent<RandomTile>();
        // Four tiles with an Image and a Button but no label, so the screen shows them as [Tile 1]
        // to [Tile 4], with the image colour when it is not white.
        for (int i = 1; i <= 4; i++)
        {
            GameObject tile = Obj("Tile " + i, map);
            tile.AddComponent<Image>();
            tile.AddComponent<Button>();
            tiles.Tiles.Add(tile);
        }
        // The deer event screen is built in this scene and then made a prefab together with its
        // SceneController, so it leaves the object list and shows nothing unless it is copied.
        tiles.EventScreen = Engine.Prefab(EventScreen("The Wounded Deer", "A deer lies in the grass, its wounds black with corruption.",
            new[] { "Heal the deer", "End its suffering", "Hunt it for dinner" }, (c, n) => c.displayContinue1(n), "ent&ent"));
        map.AddComponent<DebugAccess>();

        SceneController controller = map.AddComponent<SceneController>();
        controller.eventScreen = map;
        // The chained assignment makes eventResult and continueButton the same object, a root
        // outside the map.
        controller.eventResult = controller.continueButton = Obj("Event Result");
        Btn("Enter the forest", () => controller.openEvent("Begin"), map);
        PauseMenu();
    }

    /// <summary>
    /// A spell that ends through SpellsScript.EndParticle when its clip is over, with the sound
    /// SpellDestroy plays.
    /// </summary>
    static GameObject Spell(string name, AudioClip sound, GameObject parent = null)
    {
        // aliveTime is set to 2, while the clip's EndParticle event comes at 0.5 s.
        GameObject spell = Obj(name, parent);
        SpellDestroy destroy = spell.AddComponent<SpellDestroy>();
        destroy.aliveTime = 2;
        destroy.sound = sound;
        Effect(spell, "EndParticle");
        return spell;
    }

    static void Effect(GameObject obj, string end)
    {
        obj.AddComponent<SpellsScript>();
        // The clip is named after the object, lasts 0.5 s and holds one event at its end calling
        // the given method.
        obj.AddComponent<Animation>().clip = new AnimationClip { name = obj.name, length = 0.5f, events = new[] { new AnimationEvent { time = 0.5f, functionName = end } } };
    }

    static void Battle()
    {
        GameObject controller = Obj("Game Controller");
        // The tag Host.Screen looks up to show the selected element.
        controller.tag = "GameController";
        Battle battle = controller.AddComponent<Battle>();
        Sounds sounds = controller.AddComponent<Sounds>();
        // Every public field Sounds declares itself gets a blank clip named after the field, so
        // sounds.fire and the rest used below are not null.
        foreach (FieldInfo field in typeof(Sounds).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            field.SetValue(sounds, new AudioClip { name = field.Name });
        }
        battle.list = controller.AddComponent<FighterList>();
        foreach (string name in new[] { "mage", "warrior", "priest", "slime", "skeleton", "ent", "spirit", "FinalBoss" })
        {
            GameObject fighter = new GameObject(name);
            // Child 0 of each fighter carries the sprite, as FighterList requires; the names are
            // the ones FighterList.find matches, e.g. "ent".
            Obj("Sprite", fighter).AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
            battle.list.fighters.Add(Engine.Prefab(fighter));
        }

        battle.Canvas = Obj("Canvas");
        battle.TurnsText = Text("Turns", "").gameObject;
        battle.arrow = Obj("Arrow");
        battle.turnArrow = Obj("Turn Arrow");
        battle.HPMage = Text("Mage HP", "").gameObject;
        battle.HPWarrior = Text("Warrior HP", "").gameObject;
        battle.HPPriest = Text("Priest HP", "").gameObject;
        battle.Menu = Engine.Prefab(Obj("Menu"));
        battle.Button = Engine.Prefab(Btn("Button", null));
        GameObject counter = Obj("Damage");
        // Clone points references inside the copied hierarchy at the copy, so each copy's
        // DamageText.text is that copy's own text, which Fighter.popText fills.
        counter.AddComponent<DamageText>().text = counter.AddComponent<TextMeshProUGUI>();
        battle.damageCounter = Engine.Prefab(counter);
        GameObject shower = Obj("Action");
        shower.AddComponent<actionShowerSc>().text = shower.AddComponent<TextMeshProUGUI>();
        battle.actionShower = Engine.Prefab(shower);

        battle.GameOverText = Text("Game Over", "Game Over").gameObject;
        // The button is a child of GameOverText, so it is shown only while that text is active.
        Btn("Return to menu", battle.returnToMenu, battle.GameOverText);
        battle.Absorb = Obj("Absorb");
        battle.AbsorbText = Text("Absorb Text", "The enemies' magic lingers. Absorb it, or purify it?", battle.Absorb).gameObject;
        battle.AbsorbButton = Btn("Absorb", battle.absorb, battle.Absorb);
        battle.PurifyButton = Btn("Purify", battle.purify, battle.Absorb);

        battle.MagicSelector = Obj("Magic Selector");
        // The renderer starts without a sprite; Host.Screen reads its sprite's name once the
        // battle script sets one.
        battle.MagicSelector.AddComponent<SpriteRenderer>();
        battle.FireSprite = new Sprite { name = "Fire" };
        battle.WaterSprite = new Sprite { name = "Water" };
        battle.EarthSprite = new Sprite { name = "Earth" };
        battle.combiningText = Text("Combining", "Combining:").gameObject;
        battle.BlackBG = Obj("Black Background");
        battle.AudioFX = Source("Audio FX", true);
        battle.ElementFX = Source("Element FX", true);
        battle.BackGroundMusic = Source("Music", false);

        battle.placerObj = Engine.Prefab(Obj("Placer"));
        // One Player marker per ally position, in allyCoords order: (-6, 3), (-7, 0), (-6, -3).
        foreach (Coordinates c in Coords.allyCoords)
        {
            GameObject player = Obj("Player");
            player.transform.position = new Vector3(c.x, c.y, c.z);
            battle.Players.Add(player);
        }

        // Spells 0 to 8 by class and element as Menu indexes them, then MnW, MnP, WnP and the haste mark.
        AudioClip[] spellSounds = { sounds.fire, sounds.ice, sounds.rockImpact, sounds.fireMatches, sounds.ice2, sounds.rockImpact,
            sounds.Ability, sounds.healMaybe, sounds.maybeUseful, sounds.explosion, sounds.healMaybe, sounds.purifymaybe };
        // Entry i of spellSounds goes with spellNames[i], so both arrays keep the same length and
        // order; e.g. index 9, MnW, gets explosion.
        string[] spellNames = { "MF", "MW", "ME", "WF", "WW", "WE", "PF", "PW", "PE", "MnW", "MnP", "WnP" };
        for (int i = 0; i < spellNames.Length; i++)
        {
            battle.spells.Add(Spell(spellNames[i], spellSounds[i]));
        }

        // Fireball is a child of MF, index 0; its Explosion event at 0.3 s comes before MF's own
        // EndParticle at 0.5 s.
        GameObject fireball = Obj("Fireball", battle.spells[0]);
        FireballController fire = fireball.AddComponent<FireballController>();
        fire.FireExplosion = Obj("Explosion");
        Effect(fire.FireExplosion, "EndParticle");
        // Explosion is not a child of any spell, so it is made a prefab on its own.
        Engine.Prefab(fire.FireExplosion);
        fireball.AddComponent<Animation>().clip = new AnimationClip { name = "Fireball", length = 0.3f, events = new[] { new AnimationEvent { time = 0.3f, functionName = "Explosion" } } };

        // Indexes 3 to 5 are WF, WW and WE; each gets three inactive slash children, 0.1 s apart.
        for (int i = 3; i < 6; i++)
        {
            SwiftAttack swift = battle.spells[i].AddComponent<SwiftAttack>();
            swift.waitTime = 0.1f;
            swift.NumberOfAttacks = 3;
            for (int j = 0; j < swift.NumberOfAttacks; j++)
            {
                GameObject slash = Obj("Slash", battle.spells[i]);
                slash.AddComponent<Animation>().clip = new AnimationClip { name = "Slash", length = 0.1f };
                slash.SetActive(false);
                swift.SwiftAttacks.Add(slash);
            }
        }

        // Index 7 is PW; index 10 below is MnP, with three inactive Rain children.
        battle.spells[7].AddComponent<SpawnEffect1>();
        Obj("Particles", battle.spells[7]).AddComponent<ParticleSystem>();
        for (int i = 0; i < 3; i++)
        {
            Obj("Rain", battle.spells[10]).SetActive(false);
        }
        // Haste, index 12, is added after the loop, so it has no SpellDestroy, sound or clip.
        battle.spells.Add(Obj("Haste"));
        // Runs last, so the children added above (Fireball, slashes, particles, Rain) leave the
        // scene with their spell.
        battle.spells.ForEach(spell => Engine.Prefab(spell));
    }
}
