/*
 * Holds one shared score table for four candidates, five rounds and five slots per round, and
 * drives a round's score screen from it. Start fills any missing candidate with fixed values and
 * copies the current round's slot 4 into the dropdowns; affecterScoreJafar writes the dropdown
 * choices back into slot 4. affichageValue averages every round up to numRound, nudges the current
 * round's slots in rounds 0 to 2 until set gaps hold, then shows the round's slots and the running
 * averages. determinerVictoire picks the highest total, shows its marker, points suite at the
 * matching scene and reveals GOscore 15 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    /// <summary>
    /// Activated by wait15s 15 seconds after determinerVictoire; it may be left unassigned.
    /// </summary>
    public GameObject GOscore;
    /// <summary>
    /// Zero-based round used as the key into each candidate's rounds; only 0 to 4 exist in
    /// tableauScore, so any other value makes the lookups throw KeyNotFoundException.
    /// </summary>
    public int numRound;

    /// <summary>
    /// Each group of Text fields shares a suffix: suffix 0 to 4 show slots 0 to 4 of the current
    /// round for each candidate, and suffix 5 shows the running average.
    /// </summary>
    public Text txtScoreElsa0;
    public Text txtScoreMulan0;
    public Text txtScoreRaiponce0;
    public Text txtScoreBelle0;

    public Text txtScoreElsa1;
    public Text txtScoreMulan1;
    public Text txtScoreRaiponce1;
    public Text txtScoreBelle1;

    public Text txtScoreElsa2;
    public Text txtScoreMulan2;
    public Text txtScoreRaiponce2;
    public Text txtScoreBelle2;

    public Text txtScoreElsa3;
    public Text txtScoreMulan3;
    public Text txtScoreRaiponce3;
    public Text txtScoreBelle3;

    public Text txtScoreElsa4;
    public Text txtScoreMulan4;
    public Text txtScoreRaiponce4;
    public Text txtScoreBelle4;

    public Text txtScoreElsa5;
    public Text txtScoreMulan5;
    public Text txtScoreRaiponce5;
    public Text txtScoreBelle5;

    /// <summary>
    /// Their selected option index is stored as slot 4 of the current round, read in Start and
    /// written back by affecterScoreJafar.
    /// </summary>
    public Dropdown scoreBelleJafar;
    public Dropdown scoreElsaJafar;
    public Dropdown scoreMulanJafar;
    public Dropdown scoreRaiponceJafar;

    /// <summary>
    /// Winner markers; determinerVictoire hides all four, then shows the winner's.
    /// </summary>
    public GameObject missBelle;
    public GameObject missElsa;
    public GameObject missMulan;
    public GameObject missRaiponce;

    /// <summary>
    /// Must carry a ScriptLancement component; determinerVictoire sets its nomScene to the winner's
    /// scene.
    /// </summary>
    public GameObject suite;

    /// <summary>
    /// Static, so the table outlives this component and is shared by every Score instance and scene
    /// load: changes made in one round are seen in the next. Keys are candidate name, then round 0
    /// to 4, then slot 0 to 4.
    /// </summary>
    private static Dictionary<string, Dictionary<int, Dictionary<int, int>>> tableauScore = new Dictionary<string, Dictionary<int, Dictionary<int, int>>>();

    // Use this for initialization
    void Start()
    {
        // Each candidate is filled only when absent, so values changed earlier survive a new
        // Start. Slot 4 of every round starts at 0.
        if (!tableauScore.ContainsKey("elsa"))
        {
            tableauScore.Add("elsa", new Dictionary<int, Dictionary<int, int>>());
            tableauScore["elsa"].Add(0, new Dictionary<int, int>()); //init elsa round 1
            tableauScore["elsa"][0].Add(0, 7);
            tableauScore["elsa"][0].Add(1, 5);
            tableauScore["elsa"][0].Add(2, 9);
            tableauScore["elsa"][0].Add(3, 7);
            tableauScore["elsa"][0].Add(4, 0);
            tableauScore["elsa"].Add(1, new Dictionary<int, int>());
            tableauScore["elsa"][1].Add(0, 8); //init elsa round 2
            tableauScore["elsa"][1].Add(1, 9);
            tableauScore["elsa"][1].Add(2, 7);
            tableauScore["elsa"][1].Add(3, 8);
            tableauScore["elsa"][1].Add(4, 0);
            tableauScore["elsa"].Add(2, new Dictionary<int, int>());
            tableauScore["elsa"][2].Add(0, 3); //init elsa round 3
            tableauScore["elsa"][2].Add(1, 5);
            tableauScore["elsa"][2].Add(2, 6);
            tableauScore["elsa"][2].Add(3, 7);
            tableauScore["elsa"][2].Add(4, 0);
            tableauScore["elsa"].Add(3, new Dictionary<int, int>());
            tableauScore["elsa"][3].Add(0, 8); //init elsa round 4
            tableauScore["elsa"][3].Add(1, 4);
            tableauScore["elsa"][3].Add(2, 7);
            tableauScore["elsa"][3].Add(3, 5);
            tableauScore["elsa"][3].Add(4, 0);    
	    tableauScore["elsa"].Add(4, new Dictionary<int, int>());
            tableauScore["elsa"][4].Add(0, 6); //init elsa round 5
            tableauScore["elsa"][4].Add(1, 9);
            tableauScore["elsa"][4].Add(2, 10);
            tableauScore["elsa"][4].Add(3, 5);
            tableauScore["elsa"][4].Add(4, 0); 
        }
        if (!tableauScore.ContainsKey("belle"))
        {
            tableauScore.Add("belle", new Dictionary<int, Dictionary<int, int>>());
            tableauScore["belle"].Add(0, new Dictionary<int, int>()); //init belle round 1
            tableauScore["belle"][0].Add(0, 5);
            tableauScore["belle"][0].Add(1, 7);
            tableauScore["belle"][0].Add(2, 8);
            tableauScore["belle"][0].Add(3, 9);
            tableauScore["belle"][0].Add(4, 0);
            tableauScore["belle"].Add(1, new Dictionary<int, int>());
            tableauScore["belle"][1].Add(0, 8); //init belle round 2
            tableauScore["belle"][1].Add(1, 7);
            tableauScore["belle"][1].Add(2, 8);
            tableauScore["belle"][1].Add(3, 5);
            tableauScore["belle"][1].Add(4, 0);
            tableauScore["belle"].Add(2, new Dictionary<int, int>());
            tableauScore["belle"][2].Add(0, 5); //init belle round 3
            tableauScore["belle"][2].Add(1, 4);
            tableauScore["belle"][2].Add(2, 9);
            tableauScore["belle"][2].Add(3, 4);
	    tableauScore["belle"][2].Add(4, 0);
            tableauScore["belle"].Add(3, new Dictionary<int, int>());
            tableauScore["belle"][3].Add(0, 7); //init belle round 4
            tableauScore["belle"][3].Add(1, 8);
            tableauScore["belle"][3].Add(2, 6);
            tableauScore["belle"][3].Add(3, 5);
	    tableauScore["belle"][3].Add(4, 0);
            tableauScore["belle"].Add(4, new Dictionary<int, int>());
            tableauScore["belle"][4].Add(0, 9); //init belle round 5
            tableauScore["belle"][4].Add(1, 6);
            tableauScore["belle"][4].Add(2, 8);
            tableauScore["belle"][4].Add(3, 7);
            tableauScore["belle"][4].Add(4, 0);
        }
        if (!tableauScore.ContainsKey("mulan"))
        {
            tableauScore.Add("mulan", new Dictionary<int, Dictionary<int, int>>());
            tableauScore["mulan"].Add(0, new Dictionary<int, int>()); //init mulan round 1
            tableauScore["mulan"][0].Add(0, 7);
            tableauScore["mulan"][0].Add(1, 4);
            tableauScore["mulan"][0].Add(2, 5);
            tableauScore["mulan"][0].Add(3, 3);
            tableauScore["mulan"][0].Add(4, 0);
            tableauScore["mulan"].Add(1, new Dictionary<int, int>());
            tableauScore["mulan"][1].Add(0, 4); //init mulan round 2
            tableauScore["mulan"][1].Add(1, 6);
            tableauScore["mulan"][1].Add(2, 8);
            tableauScore["mulan"][1].Add(3, 6);
            tableauScore["mulan"][1].Add(4, 0);
            tableauScore["mulan"].Add(2, new Dictionary<int, int>());
            tableauScore["mulan"][2].Add(0, 7); //init mulan round 3
            tableauScore["mulan"][2].Add(1, 6);
            tableauScore["mulan"][2].Add(2, 5);
            tableauScore["mulan"][2].Add(3, 7);
            tableauScore["mulan"][2].Add(4, 0);
            tableauScore["mulan"].Add(3, new Dictionary<int, int>());
            tableauScore["mulan"][3].Add(0, 5); //init mulan round 4
            tableauScore["mulan"][3].Add(1, 6);
            tableauScore["mulan"][3].Add(2, 7);
            tableauScore["mulan"][3].Add(3, 8);
	    tableauScore["mulan"][3].Add(4, 0);
            tableauScore["mulan"].Add(4, new Dictionary<int, int>());
            tableauScore["mulan"][4].Add(0, 8); //init mulan round 5
            tableauScore["mulan"][4].Add(1, 7);
            tableauScore["mulan"][4].Add(2, 5);
            tableauScore["mulan"][4].Add(3, 3);
            tableauScore["mulan"][4].Add(4, 0);
        }
        if (!tableauScore.ContainsKey("raiponce"))
        {
            tableauScore.Add("raiponce", new Dictionary<int, Dictionary<int, int>>());
            tableauScore["raiponce"].Add(0, new Dictionary<int, int>()); //init raiponce round 1
            tableauScore["raiponce"][0].Add(0, 8);
            tableauScore["raiponce"][0].Add(1, 7);
            tableauScore["raiponce"][0].Add(2, 4);
            tableauScore["raiponce"][0].Add(3, 6);
	    tableauScore["raiponce"][0].Add(4, 0);
            tableauScore["raiponce"].Add(1, new Dictionary<int, int>());
            tableauScore["raiponce"][1].Add(0, 6); //init raiponce round 2
            tableauScore["raiponce"][1].Add(1, 6);
            tableauScore["raiponce"][1].Add(2, 5);
            tableauScore["raiponce"][1].Add(3, 6);
            tableauScore["raiponce"][1].Add(4, 0);
            tableauScore["raiponce"].Add(2, new Dictionary<int, int>());
            tableauScore["raiponce"][2].Add(0, 7); //init raiponce round 3
            tableauScore["raiponce"][2].Add(1, 7);
            tableauScore["raiponce"][2].Add(2, 4);
            tableauScore["raiponce"][2].Add(3, 6);
	    tableauScore["raiponce"][2].Add(4, 0);
            tableauScore["raiponce"].Add(3, new Dictionary<int, int>());
            tableauScore["raiponce"][3].Add(0, 7); //init raiponce round 4
            tableauScore["raiponce"][3].Add(1, 5);
            tableauScore["raiponce"][3].Add(2, 2);
            tableauScore["raiponce"][3].Add(3, 5);
	    tableauScore["raiponce"][3].Add(4, 0);
            tableauScore["raiponce"].Add(4, new Dictionary<int, int>());
            tableauScore["raiponce"][4].Add(0, 8); //init raiponce round 5
            tableauScore["raiponce"][4].Add(1, 4);
            tableauScore["raiponce"][4].Add(2, 7);
            tableauScore["raiponce"][4].Add(3, 5);
            tableauScore["raiponce"][4].Add(4, 0);
        }
        // Only scoreBelleJafar is checked, so a scene that assigns it must assign the other three
        // dropdowns too. Setting value selects the option at that index.
        if (scoreBelleJafar != null) {
            scoreBelleJafar.value = tableauScore["belle"][numRound][4];
            scoreElsaJafar.value = tableauScore["elsa"][numRound][4];
            scoreMulanJafar.value = tableauScore["mulan"][numRound][4];
            scoreRaiponceJafar.value = tableauScore["raiponce"][numRound][4];
        }
    }

    /// <summary>
    /// Clamps a slot value to 0..10 before showing it, so a stored 12 shows "10" and a stored -1
    /// shows "0"; the table itself is not changed.
    /// </summary>
    private string aff(int val) {
        if (val > 10) val = 10;
        if (val < 0) val = 0;
        return string.Empty + val;
    }

    /// <summary>
    /// Clamps an average to 0..10 and rounds it to one decimal: 79/15 = 5.2667 becomes
    /// Mathf.Round(52.667) / 10 = 5.3.
    /// </summary>
    private string affMoyenne(float val) {
        if (val > 10) val = 10;
        if (val < 0) val = 0;
        val = Mathf.Round(val*10)/10;
        return string.Empty + val;
    }

    public void affichageValue()
    {
        float scoreBelle = 0;
        float scoreElsa = 0;
        float scoreMulan = 0;
        float scoreRaiponce = 0;
        // All slots from round 0 through numRound count, each clamped to 0..10 here, and each
        // total is then divided by 5 per round counted, giving a mean per slot.
        for (int i = 0; i <= numRound; i++) {
            for (int j = 0; j < 5; j++) {
                scoreBelle += Mathf.Max(0,Mathf.Min(10, tableauScore["belle"][i][j]));
                scoreElsa += Mathf.Max(0, Mathf.Min(10, tableauScore["elsa"][i][j]));
                scoreMulan += Mathf.Max(0, Mathf.Min(10, tableauScore["mulan"][i][j]));
                scoreRaiponce += Mathf.Max(0, Mathf.Min(10, tableauScore["raiponce"][i][j]));
            }
        }
        // With numRound 0 and slot 4 still 0, belle's round is 5+7+8+9+0 = 29, so 29 / 5 = 5.8;
        // elsa gets 5.6, mulan 3.8 and raiponce 5.0.
        scoreBelle /= 5 * (numRound + 1);
        scoreElsa /= 5 * (numRound + 1);
        scoreMulan /= 5 * (numRound + 1);
        scoreRaiponce /= 5 * (numRound + 1);

        // In rounds 0 and 1, raiponce's current-round slots 0 to 3 drop by one per pass until her
        // average is at least 0.2 below the best of the other three. With the round-0 values
        // above, 5.0 + 0.2 is not above 5.8, so nothing changes.
        if (numRound == 0 || numRound == 1) {
            while (scoreRaiponce + 0.2 > Mathf.Max(scoreBelle, scoreElsa, scoreMulan)) { //while pour toujours pouvoir avoir un flou artistique
                diminuerScore("raiponce");
                scoreBelle = 0;
                scoreElsa = 0;
                scoreMulan = 0;
                scoreRaiponce = 0;
                for (int i = 0; i <= numRound; i++) {
                    for (int j = 0; j < 5; j++) {
                        // The sums inside the loop cap each slot at 10 but keep values below 0 as
                        // they are.
                        scoreBelle += Mathf.Min(10, tableauScore["belle"][i][j]);
                        scoreElsa += Mathf.Min(10, tableauScore["elsa"][i][j]);
                        scoreMulan += Mathf.Min(10, tableauScore["mulan"][i][j]);
                        scoreRaiponce += Mathf.Min(10, tableauScore["raiponce"][i][j]);
                    }
                }
                scoreBelle /= 5 * (numRound + 1);
                scoreElsa /= 5 * (numRound + 1);
                scoreMulan /= 5 * (numRound + 1);
                scoreRaiponce /= 5 * (numRound + 1);
            }
        }
        // In round 2 the direction flips: each pass lowers the other three candidates' round-2
        // slots 0 to 3 by one and raises raiponce's, moving each total by 4, until her average is
        // at least 0.1 above the best. With slot 4 still 0 the averages start at belle 79/15, elsa
        // 81/15, mulan 68/15, raiponce 72/15; after two passes raiponce is 80/15 = 5.33 and elsa
        // 73/15 = 4.87, so the loop stops.
        if (numRound == 2) {
            while (scoreRaiponce-0.1 < Mathf.Max(scoreBelle, scoreElsa, scoreMulan)) { //while pour toujours pouvoir avoir un flou artistique
                diminuerScore("belle");
                diminuerScore("elsa");
                diminuerScore("mulan");
                augmenterScore("raiponce");
                scoreBelle = 0;
                scoreElsa = 0;
                scoreMulan = 0;
                scoreRaiponce = 0;
                for (int i = 0; i <= numRound; i++) {
                    for (int j = 0; j < 5; j++) {
                        scoreBelle += Mathf.Min(10, tableauScore["belle"][i][j]);
                        scoreElsa += Mathf.Min(10, tableauScore["elsa"][i][j]);
                        scoreMulan += Mathf.Min(10, tableauScore["mulan"][i][j]);
                        scoreRaiponce += Mathf.Min(10, tableauScore["raiponce"][i][j]);
                    }
                }
                scoreBelle /= 5 * (numRound + 1);
                scoreElsa /= 5 * (numRound + 1);
                scoreMulan /= 5 * (numRound + 1);
                scoreRaiponce /= 5 * (numRound + 1);
            }
        }
        // Only the current round's slots are shown, after any adjustment above; the stored values
        // stay unclamped.
        txtScoreElsa0.text = aff(tableauScore["elsa"][numRound][0]);
        txtScoreElsa1.text = aff(tableauScore["elsa"][numRound][1]);
        txtScoreElsa2.text = aff(tableauScore["elsa"][numRound][2]);
        txtScoreElsa3.text = aff(tableauScore["elsa"][numRound][3]);
        txtScoreElsa4.text = aff(tableauScore["elsa"][numRound][4]);
        txtScoreBelle0.text = aff(tableauScore["belle"][numRound][0]);
        txtScoreBelle1.text = aff(tableauScore["belle"][numRound][1]);
        txtScoreBelle2.text = aff(tableauScore["belle"][numRound][2]);
        txtScoreBelle3.text = aff(tableauScore["belle"][numRound][3]);
        txtScoreBelle4.text = aff(tableauScore["belle"][numRound][4]);
        txtScoreMulan0.text = aff(tableauScore["mulan"][numRound][0]);
        txtScoreMulan1.text = aff(tableauScore["mulan"][numRound][1]);
        txtScoreMulan2.text = aff(tableauScore["mulan"][numRound][2]);
        txtScoreMulan3.text = aff(tableauScore["mulan"][numRound][3]);
        txtScoreMulan4.text = aff(tableauScore["mulan"][numRound][4]);
        txtScoreRaiponce0.text = aff(tableauScore["raiponce"][numRound][0]);
        txtScoreRaiponce1.text = aff(tableauScore["raiponce"][numRound][1]);
        txtScoreRaiponce2.text = aff(tableauScore["raiponce"][numRound][2]);
        txtScoreRaiponce3.text = aff(tableauScore["raiponce"][numRound][3]);
        txtScoreRaiponce4.text = aff(tableauScore["raiponce"][numRound][4]);
        // The averages come from the last computation, so they include every round up to numRound.
        txtScoreBelle5.text = affMoyenne(scoreBelle);
        txtScoreElsa5.text = affMoyenne(scoreElsa);
        txtScoreMulan5.text = affMoyenne(scoreMulan);
        txtScoreRaiponce5.text = affMoyenne(scoreRaiponce);


    }

    /// <summary>
    /// Adds one to slots 0 to 3 of the current round; slot 4, set from the dropdowns, is left alone
    /// and no upper bound is applied.
    /// </summary>
    public void augmenterScore(string nomCandidate)
    {
        tableauScore[nomCandidate][numRound][0]++;
        tableauScore[nomCandidate][numRound][1]++;
        tableauScore[nomCandidate][numRound][2]++;
        tableauScore[nomCandidate][numRound][3]++;

    }

    /// <summary>
    /// Subtracts one from slots 0 to 3 of the current round; values may go below 0, and aff clamps
    /// them when shown.
    /// </summary>
    public void diminuerScore(string nomCandidate)
    {
        tableauScore[nomCandidate][numRound][0]--;
        tableauScore[nomCandidate][numRound][1]--;
        tableauScore[nomCandidate][numRound][2]--;
        tableauScore[nomCandidate][numRound][3]--;

    }
    /// <summary>
    /// Stores each dropdown's selected option index as slot 4 of the current round, so the choice
    /// counts in later averages and survives scene changes through the static table.
    /// </summary>
    public void affecterScoreJafar()
    {
        tableauScore["belle"][numRound][4] = scoreBelleJafar.value;
        tableauScore["elsa"][numRound][4] = scoreElsaJafar.value;
        tableauScore["mulan"][numRound][4] = scoreMulanJafar.value;
        tableauScore["raiponce"][numRound][4] = scoreRaiponceJafar.value;
    }

    public void determinerVictoire()
    {
        missBelle.SetActive(false);
        missElsa.SetActive(false);
        missMulan.SetActive(false);
        missRaiponce.SetActive(false);
        float scoreBelle = 0;
        float scoreElsa = 0;
        float scoreMulan = 0;
        float scoreRaiponce = 0;
        // Sums the slots of all five rounds, each capped at 10, for every candidate.
        for (int i = 0; i <= 4; i++)
            for (int j = 0; j < 5; j++) {
                scoreBelle += Mathf.Min(10, tableauScore["belle"][i][j]);
                scoreElsa += Mathf.Min(10, tableauScore["elsa"][i][j]);
                scoreMulan += Mathf.Min(10, tableauScore["mulan"][i][j]);
                scoreRaiponce += Mathf.Min(10, tableauScore["raiponce"][i][j]);
            }
        // The divisor 5 * (numRound + 1) is the same for all four, so it scales the values but
        // does not change which one is highest.
        scoreBelle /= 5 * (numRound + 1);
        scoreElsa /= 5 * (numRound + 1);
        scoreMulan /= 5 * (numRound + 1);
        scoreRaiponce /= 5 * (numRound + 1);

        float max = Mathf.Max(scoreBelle,scoreElsa,scoreMulan,scoreRaiponce);
        // Ties go to the first match in the order belle, elsa, mulan; raiponce wins only when none
        // of them equals the maximum. The equality tests hold because Mathf.Max returns one of its
        // inputs unchanged.
        if (scoreBelle == max)
        {
            missBelle.SetActive(true);
            // ScriptLancement.Demarrer and Update load this scene name.
            suite.GetComponent<ScriptLancement>().nomScene = "CourBelle";
        }
        else if (scoreElsa == max)
        {
            missElsa.SetActive(true);
            suite.GetComponent<ScriptLancement>().nomScene = "CourElsa";
        }
        else if (scoreMulan == max)
        {
            missMulan.SetActive(true);
            suite.GetComponent<ScriptLancement>().nomScene = "CourMulan";
        }
        else
        {
            missRaiponce.SetActive(true);
            suite.GetComponent<ScriptLancement>().nomScene = "CourRaiponce";
        }

        // The result stays on screen 15 seconds before GOscore appears.
        StartCoroutine(wait15s());
    }

    IEnumerator wait15s()
    {
        yield return new WaitForSeconds(15);
        // When GOscore is unassigned, the coroutine just ends.
        if (GOscore != null)
            GOscore.SetActive(true);
    }
}
