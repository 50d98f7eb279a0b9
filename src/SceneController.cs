/*
 * Runs the story events between battles: a choice button calls one of the displayContinue
 * handlers, which hides the event screen, shows the result panel and continue button, writes the
 * outcome text and changes shared static state in Constants (the three party members' HP,
 * ABSORBED, NEXT_EVENT and FINALBATTLE). Each numbered handler names the next event in NEXT_EVENT,
 * and displayContinueFinal reads the ABSORBED total that the earlier choices built up to pick one
 * of two endings. The remaining methods load scenes: events additively, battles after filling
 * Constants.Enemies, and the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using System.Collections.Generic;

public class SceneController : MonoBehaviour
{
    public GameObject continueButton;
    public GameObject eventResult;
    public GameObject eventScreen;
    public GameObject resultText;

    // Start is called before the first frame update
    private void Start()
    {
        // Initial layout: only the choice screen is visible until a handler swaps it for the
        // result panel and continue button.
        eventScreen.SetActive(true);
        eventResult.SetActive(false);
        continueButton.SetActive(false);


    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void openEvent(string eventName)
    {
        // Additive mode keeps the current scene loaded and adds the event scene on top, unlike the
        // single-mode loads in the other methods.
        SceneManager.LoadScene(eventName, LoadSceneMode.Additive);
    }

    public void openBattle(string enemyString)
    {
        List<string> enemies = Functions.separateText(enemyString, '&');

        // More than four entries aborts silently: Constants.Enemies keeps its previous contents
        // and no scene loads. Four or fewer, including none, goes ahead.
        if (enemies.Count > 4)
        {
            return;
        }

        // Cleared first so names from an earlier battle are not carried into this one.
        Constants.Enemies.Clear();
        foreach (string element in enemies)
        {
            Constants.Enemies.Add(element);
        }


        // Single mode unloads every loaded scene, so the enemy list reaches the battle only
        // through the static Constants.Enemies filled above.
        SceneManager.LoadScene("Battle");

    }
    /// <summary>
    /// Expects 0, 1 or 2; any other value still swaps the panels and sets NEXT_EVENT but leaves the
    /// result text as it was.
    /// </summary>
    public void displayContinue1(int buttonNumber)
    {
        eventScreen.SetActive(false);
        eventResult.SetActive(true);
        continueButton.SetActive(true);

        Constants.NEXT_EVENT = "Event2";

        switch (buttonNumber)
        {
            case 0:
                resultText.GetComponent<TextMeshProUGUI>().text =
                "Lonfor reaches out to the poor deer and casts a healing spell, stabilizing the animal and sedating it. " +
                "After a while, it's health state improves significantly, but the Rediu suggest to stay, just in case something happens. " +
                "Half an hour passes, when suddenly the corruption from the trees starts reaching out to the animal, waking up a pair of ancient forest guardians...";

                break;
            case 1:
                resultText.GetComponent<TextMeshProUGUI>().text =
                "Roeche takes out his sword and gently stabs the poor animal in its heart to end its suffering. " +
                "After ending the deer's life, the heroes proceed to bury the body as a sing of respect towards the forest spirits. " +
                "The corruption of the deer, in an effort to transfer itself to another being, awakens a pair of ancient forest guardians...";

                break;
            case 2:

                // The only choice in this event that changes state: it heals and adds 1 to
                // ABSORBED.
                eventHeal();
                Constants.ABSORBED += 1;
                resultText.GetComponent<TextMeshProUGUI>().text =
                "Roeche takes out his sword and gently stabs the poor animal in its heart to end its suffering. " +
                "After ending the deer's life, the heroes proceed to gather some wood to make a small bonfire and finnaly have dinner. " +
                "Casting a small fire spell, Rediu lits the bonfire, while Roeche prepares the deer before cooking, but the corruption makes itself " +
                "impossible to eliminate from the body. A pair of ancient forest guardians awaken in that moment, and they do not like what they see...";

                break;
            default:
                break;

        }


    }

    public void displayContinue2(int buttonNumber)
    {
        eventScreen.SetActive(false);
        eventResult.SetActive(true);
        continueButton.SetActive(true);

        Constants.NEXT_EVENT = "Event3";

        switch (buttonNumber)
        {
            case 0:
                resultText.GetComponent<TextMeshProUGUI>().text =
                "Lonfor makes a small will-o'-wisp appear with a spell and commands it to find the way out. " +
                "Eventually, the wisp returns, and guides the party through the forest. Little do they know about what is lurking in the shadows...";

                break;
            case 1:
                // Adds 2, the only ABSORBED gain among the second event's choices.
                Constants.ABSORBED += 2;
                resultText.GetComponent<TextMeshProUGUI>().text =
                "Rediu gets angry after walking in circles for so long, and casts a fireball onto the old tree. " +
                "The corruption senses the weakness within the party members, and swiftly takes the chance to give them some of its power, " +
                "corrupting them a little bit more and attracting a shadowy figure...";

                break;
            case 2:
                // Each member loses 10% of current HP, rounded by Math.Round: 80 HP loses 8 to 72,
                // 150 loses 15 to 135. Since the loss is a share of current HP, non-negative HP
                // stays non-negative, and at 4 HP or less the rounded loss is 0.
                Constants.ACTUALHP_MAGE -= (int)System.Math.Round(Constants.ACTUALHP_MAGE*0.10);
                Constants.ACTUALHP_WARRIOR -= (int)System.Math.Round(Constants.ACTUALHP_WARRIOR * 0.10);
                Constants.ACTUALHP_PRIEST -= (int)System.Math.Round(Constants.ACTUALHP_PRIEST * 0.10);
                resultText.GetComponent<TextMeshProUGUI>().text =
                "You turn back and trace your way back to where you came from, only to end up in the same tree again. " +
                "This time, though, there is something different in the shadow the tree is casting...";

                break;
            default:
                break;

        }


    }

    public void displayContinue3(int buttonNumber)
    {
        eventScreen.SetActive(false);
        eventResult.SetActive(true);
        continueButton.SetActive(true);


        // Set whichever button was pressed; this is the only handler that raises FINALBATTLE.
        Constants.NEXT_EVENT = "TBC";
        Constants.FINALBATTLE = true;


        switch (buttonNumber)
        {
            case 0:
                // Adds 3, the largest single ABSORBED gain in the event chain.
                Constants.ABSORBED += 3;
                resultText.GetComponent<TextMeshProUGUI>().text =
                "Rediu and Lonfor join in a small ritual to absorb the environmental magic of the area. Surprisingly, " +
                "the dark magic surrounds them as they are starting the ritual, like if it was already prepared to be taken. " +
                "Once the ritual is completed, the party feels stronger, and their eyes start taking a purpleish color.";

                break;
            case 1:
                // Same heal as the first event's option 2, but with no ABSORBED gain.
                eventHeal();

                resultText.GetComponent<TextMeshProUGUI>().text =
                "Lonfor channels a purifying spell and casts it onto the floor, forming a circle with his hands. " +
                "Suddenly, a blue glow starts emerging in the corrupted grass. The magical glow extends until it completes the circle Lonfor drew, " +
                "forming a safe and pure area in the ground, protecting the party from the corruption outside of it.";

                break;
            case 2:
                // Same 10%-of-current-HP loss as in displayContinue2.
                Constants.ACTUALHP_MAGE -= (int)System.Math.Round(Constants.ACTUALHP_MAGE * 0.10);
                Constants.ACTUALHP_WARRIOR -= (int)System.Math.Round(Constants.ACTUALHP_WARRIOR * 0.10);
                Constants.ACTUALHP_PRIEST -= (int)System.Math.Round(Constants.ACTUALHP_PRIEST * 0.10);
                resultText.GetComponent<TextMeshProUGUI>().text =
                "Rediu and Lonfor join in a small ritual to purify and absorb the environmental magic of the area. " +
                "Unfortunately, the power of the magic around them is too strong and the ritual ends up failing in an arcane explosion which reached the party.";


                break;
            default:
                break;

        }


    }
    public void displayContinueFinal()
    {
        eventScreen.SetActive(false);
        eventResult.SetActive(true);
        continueButton.SetActive(true);


        // Strictly greater than 5. Through these handlers alone, taking option 2, then 1, then 0
        // in the three events gives 1 + 2 + 3 = 6 and the first ending; skipping any one of those
        // gains leaves at most 5 and the second ending.
        if (Constants.ABSORBED > 5)
        {
            resultText.GetComponent<TextMeshProUGUI>().text =
            "Rediu, Roeche and Lonfor circle the Nexus of Magic and begin chanting a spell, combining their magical power. " +
            "The surrounding corruption starts to enter the Nexus, and the environment seems lighter. But something feels off. " +
            "The three of them suddenly collapse into the floor, and the Nexus starts claiming them too. The price os power, in this case, is death.";
        }
        else
        {
            resultText.GetComponent<TextMeshProUGUI>().text =
            "Rediu, Roeche and Lonfor circle the Nexus of Magic and begin chanting a spell, combining their magical power. " +
            "The surrounding corruption starts to enter the Nexus, and the environment seems lighter. Their spell grows stronger while " +
            " it progresses, ending in a bright blue Nexus free of corruption. You've done it, you purified the Nexus and saved the world.";

        }

    }

    /// <summary>
    /// Adds a fixed 10% of each member's cap (8, 15 and 9 from 80, 150 and 90), then clamps to
    /// those caps, so a mage at 75 goes to 83 and is cut back to 80. The caps are literals here,
    /// not read from Constants.
    /// </summary>
    public void eventHeal()
    {

        Constants.ACTUALHP_MAGE += (int)System.Math.Round(80*0.1);
        Constants.ACTUALHP_WARRIOR += (int)System.Math.Round(150*0.1);
        Constants.ACTUALHP_PRIEST += (int)System.Math.Round(90*0.1);

        if (Constants.ACTUALHP_MAGE > 80)
        {
            Constants.ACTUALHP_MAGE = 80;
        }
        if (Constants.ACTUALHP_WARRIOR > 150)
        {
            Constants.ACTUALHP_WARRIOR = 150;
        }
        if (Constants.ACTUALHP_PRIEST > 90)
        {
            Constants.ACTUALHP_PRIEST = 90;
        }
    }

    public void LoadMainMenu()
    {
        // Single-mode load, so any event scenes loaded additively are unloaded as well.
        SceneManager.LoadScene("MainMenu");
    }
}
