/*
 * Runs whole scenes through Programme.Main with scripted input lines and checks the lines that
 * Engine prints: their order, and the gap between the times stamped on two of them. Engine, the
 * scripts' static tables and Console are shared across the whole process, which is why the
 * assembly attribute turns parallel runs off. Jouer resets the script tables, captures the output
 * and feeds the input. EnOrdre asserts that pieces appear in order, and Temps reads the time at
 * the start of a line. Some tests load a scene a second time without Jouer, to see what outlasts a
 * fresh run.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TestsSpectacle
{
    // Each call is a new run: the marks and intros that the scripts keep for a run start empty.
    static string Jouer(string scene, params string[] lignes)
    {
        Intro.list.Clear();
        ((IDictionary)typeof(Score).GetField("tableauScore", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        // Output and input are swapped for this run; Main stops once the reader runs out of lines,
        // because ReadLine then returns null.
        StringWriter sortie = new StringWriter();
        Console.SetOut(sortie);
        Console.SetIn(new StringReader(string.Join("\n", lignes)));
        // The scene name becomes args[0] and replaces the default Lancement.
        Programme.Main(new[] { scene });
        return sortie.ToString();
    }

    static void EnOrdre(string sortie, params string[] morceaux)
    {
        // Each piece is escaped and the pieces are joined by [\s\S]*, so they must appear in the
        // given order, with anything, newlines included, between them.
        Assert.Matches(string.Join("[\\s\\S]*", morceaux.Select(Regex.Escape)), sortie);
    }

    static double Temps(string sortie, string morceau)
    {
        // Takes the first line that contains the piece. Engine pads the time to seven characters,
        // hence the Trim before reading the first field: "   5.04 Demarrer: plays musique" gives
        // 5.04.
        return double.Parse(sortie.Split('\n').First(l => l.Contains(morceau)).Trim().Split(' ')[0]);
    }

    [Fact]
    public void LancementJoueLaMusiquePuisLeDeuxiemeAppuiChargeArrivee()
    {
        string sortie = Jouer("Lancement", "Demarrer.Demarrer", "Demarrer.Demarrer");
        EnOrdre(sortie, "Demarrer: plays musique", "scene Arrivee loaded");
    }

    [Fact]
    public void FonduDeclencheLAnimationCacheLeBoutonEtJoueLeSon()
    {
        string sortie = Jouer("Lancement", "Fondu.Demarrer", "Fondu.Demarrer");
        // The second press fails because Find skips hidden objects.
        EnOrdre(sortie, "ImageFondu: trigger FonduActive", "Fondu: hidden", "Fondu: plays fondu", "no object 'Fondu' in this scene");
    }

    [Fact]
    public void InvitesAnnoncesDansLOrdrePuisRound1()
    {
        string sortie = Jouer("Arrivee", Enumerable.Repeat("Joueurs.ArriveeJoueurs", 13).ToArray());
        // Keeps only Nom texts, Joueurs sounds and Fond pictures, each cut after the first ": " so
        // that times and object names drop out.
        string vus = string.Join(" / ", sortie.Split('\n')
            .Where(l => l.Contains(" Nom: ") || l.Contains(" Joueurs: plays ") || l.Contains(" Fond: "))
            .Select(l => l.Substring(l.IndexOf(": ") + 2)));
        Assert.Equal("text \"Arrivee des invités\" / text \"Adam\" / plays adam / picture Fadam / text \"Ursula\" / plays ursula / picture Fursula"
            + " / text \"Jafar\" / plays jafar / picture Fjafar / text \"Belle\" / plays belle / picture Fbelle / text \"Elsa\" / plays elsa / picture Felsa"
            + " / text \"Mulan\" / plays mulan / picture Fmulan / text \"Raiponce\" / plays raiponce / picture Fraiponce"
            + " / text \"Cendrillon\" / plays cendrillon / picture Fcendrillon / text \"La Fée Bleue\" / plays feebleue / picture Ffeebleue"
            + " / text \"Veuillez patienter\" / picture Fattente / text \"Peter Pan\" / plays peter / picture Fpeter"
            + " / text \"Démarrer\" / picture Fattente", vus);
        EnOrdre(sortie, "Démarrer", "scene Round1 loaded");
    }

    [Fact]
    public void IntroJoueAuDebutDuRound()
    {
        Assert.Contains("Intro: plays introRound1", Jouer("Round1"));
    }

    [Fact]
    public void IntroNeJoueQuUneFoisParRound()
    {
        // The first run leaves its intro record filled. The reload below skips Jouer's reset, so
        // the intro must not play again; Run(1) is 50 frames.
        Jouer("Round1");
        StringWriter sortie = new StringWriter();
        Console.SetOut(sortie);
        SceneManager.LoadScene("Round1");
        Engine.Run(1);
        Assert.Contains("scene Round1 loaded", sortie.ToString());
        Assert.DoesNotContain("introRound1", sortie.ToString());
    }

    [Fact]
    public void MusiqueJoueEtSArrete()
    {
        string sortie = Jouer("Round1", "Musique.Play", "Musique.Stop");
        EnOrdre(sortie, "Musique: plays musiqueRound1", "Musique: stops musiqueRound1");
    }

    [Fact]
    public void NotesAfficheesEtGardeesDUnRoundALAutre()
    {
        // The second affichageValue runs after Suite.Demarrer has loaded Round2, where JafarBelle
        // logs option 0 and the averages shown change.
        string sortie = Jouer("Round1", "JafarBelle.value 8", "JafarElsa.value 6", "JafarMulan.value 7", "JafarRaiponce.value 5",
            "Score.affecterScoreJafar", "Score.augmenterScore mulan", "Score.diminuerScore elsa", "Score.affichageValue",
            "Suite.Demarrer", "Score.affichageValue");
        EnOrdre(sortie, "ScoreElsa0: text \"6\"", "ScoreElsa4: text \"6\"", "ScoreBelle4: text \"8\"", "ScoreMulan0: text \"8\"",
            "ScoreMulan4: text \"7\"", "ScoreBelle5: text \"7.4\"", "ScoreElsa5: text \"6\"", "ScoreMulan5: text \"6\"", "ScoreRaiponce5: text \"6\"",
            "scene Round2 loaded", "JafarBelle: option 0",
            "ScoreBelle5: text \"6.5\"", "ScoreElsa5: text \"6.2\"", "ScoreMulan5: text \"5.4\"", "ScoreRaiponce5: text \"5.3\"");
    }

    [Fact]
    public void RaiponcePerdDesPointsAuxRounds0Et1JusquASuivreLaMeilleure()
    {
        string sortie = Jouer("Round1", "JafarRaiponce.value 10", "Score.affecterScoreJafar", "Score.affichageValue");
        EnOrdre(sortie, "ScoreRaiponce0: text \"6\"", "ScoreRaiponce1: text \"5\"", "ScoreRaiponce2: text \"2\"", "ScoreRaiponce3: text \"4\"",
            "ScoreRaiponce4: text \"10\"", "ScoreBelle5: text \"5.8\"", "ScoreRaiponce5: text \"5.4\"");
    }

    [Fact]
    public void RaiponcePasseDevantAuRound2()
    {
        string sortie = Jouer("Round3", "Score.affichageValue");
        EnOrdre(sortie, "ScoreElsa0: text \"1\"", "ScoreBelle0: text \"3\"", "ScoreMulan0: text \"5\"", "ScoreRaiponce0: text \"9\"",
            "ScoreBelle5: text \"4.7\"", "ScoreElsa5: text \"4.9\"", "ScoreMulan5: text \"4\"", "ScoreRaiponce5: text \"5.3\"");
    }

    [Fact]
    public void AffichageBorneLesNotesEntre0Et10()
    {
        string sortie = Jouer("Round1", "Score.augmenterScore belle", "Score.augmenterScore belle", "Score.diminuerScore mulan",
            "Score.diminuerScore mulan", "Score.diminuerScore mulan", "Score.diminuerScore mulan", "Score.affichageValue");
        EnOrdre(sortie, "ScoreBelle3: text \"10\"", "ScoreMulan3: text \"0\"", "ScoreBelle5: text \"7.2\"", "ScoreMulan5: text \"0.8\"");
    }

    [Fact]
    public void VictoireALEgaliteRevientABelleEtGOscoreApres15s()
    {
        // wait 16 is 800 frames, which passes the 15 s checked below; the two Suite presses then
        // play musiqueFinale and load CourBelle.
        string sortie = Jouer("Final", "Score.determinerVictoire", "wait 16", "Suite.Demarrer", "Suite.Demarrer");
        EnOrdre(sortie, "MissRaiponce: hidden", "MissBelle: shown", "GOscore: shown", "Suite: plays musiqueFinale", "scene CourBelle loaded");
        Assert.DoesNotContain("MissElsa: shown", sortie);
        // One frame is 0.02 s, so the range allows up to two frames of lag.
        Assert.InRange(Temps(sortie, "GOscore: shown") - Temps(sortie, "MissBelle: shown"), 15, 15.05);
    }

    [Fact]
    public void VictoireALaMeilleureMoyenne()
    {
        // The first Suite press loads Final, where determinerVictoire and the remaining presses
        // run.
        string sortie = Jouer("Round5", "Score.augmenterScore elsa", "Suite.Demarrer", "Score.determinerVictoire", "Suite.Demarrer", "Suite.Demarrer");
        EnOrdre(sortie, "MissRaiponce: hidden", "MissElsa: shown", "scene CourElsa loaded");
        Assert.DoesNotContain("MissBelle: shown", sortie);
    }

    [Fact]
    public void CouronnementMontreHadesPuisLeFondSombre()
    {
        // After the press frame, the two waits plus the frame that Main adds after each line come
        // to 3903 frames, or 78.06 s, which covers both the 60 s and 17 s steps checked below.
        string sortie = Jouer("CourRaiponce", "Couronnement.Play", "wait 59", "wait 19");
        EnOrdre(sortie, "Couronnement: plays couronnement", "Bouton: hidden", "Hades: shown", "Hades: hidden", "Fond: hidden", "Sombre: shown");
        Assert.InRange(Temps(sortie, "Hades: shown") - Temps(sortie, "plays couronnement"), 60, 60.05);
        Assert.InRange(Temps(sortie, "Sombre: shown") - Temps(sortie, "Hades: shown"), 17, 17.05);
    }

    [Fact]
    public void ScriptLancementChargeSansMusiqueOuALaFinDeLaMusique()
    {
        // Round4's Suite has no music, so the load follows the press directly.
        Assert.Contains("scene Round5 loaded", Jouer("Round4", "Suite.Demarrer"));
        // wait 6 outlasts the 5 s musique clip, and Arrivee loads after that clip.
        string sortie = Jouer("Lancement", "Demarrer.Demarrer", "wait 6");
        Assert.InRange(Temps(sortie, "scene Arrivee loaded") - Temps(sortie, "Demarrer: plays musique"), 5, 5.05);
    }

    [Fact]
    public void SceneHorsDesBuildSettingsLaisseLaSceneEnPlace()
    {
        Jouer("Lancement");
        StringWriter sortie = new StringWriter();
        Console.SetOut(sortie);
        // Only names registered by Programme can be queued; this one is logged, and the frame
        // leaves the objects in place.
        SceneManager.LoadScene("Coulisses");
        Engine.Frame();
        Assert.Contains("Scene 'Coulisses' couldn't be loaded because it has not been added to the build settings", sortie.ToString());
        // Find still sees Demarrer, so Lancement's objects survived.
        Assert.NotNull(GameObject.Find("Demarrer"));
    }
}
