// The start: the host's part that the engine plays around the scripts. It registers the show's scenes
// (the build settings), builds each scene's objects with their scripts and fields as the scene holds
// them, with named blank placeholders for sounds and pictures, runs the engine stand-in's frames and
// takes the operator's button presses from standard input, one a line.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Programme
{
    /// <summary>
    /// Four names used three ways: as suffixes of the Cour scene keys, of the field names that
    /// Round and Final fill by reflection, and of the object names those scenes create.
    /// </summary>
    static readonly string[] misses = { "Belle", "Elsa", "Mulan", "Raiponce" };

    public static void Main(string[] args)
    {
        // Each scene is a builder that Engine runs when it loads that scene. LoadScene accepts
        // only names registered here, so registration must come before the first load.
        Engine.buildSettings["Lancement"] = Lancement;
        Engine.buildSettings["Arrivee"] = Arrivee;
        for (int numRound = 0; numRound < 5; numRound++)
        {
            // A copy for each pass. Without it, every lambda would capture the one loop variable
            // and see 5; with it, scene Round3 builds Round(2).
            int round = numRound;
            Engine.buildSettings["Round" + (round + 1)] = () => Round(round);
        }
        Engine.buildSettings["Final"] = Final;
        // All four crowning scenes share one builder, so which miss won shows only in the scene
        // name.
        foreach (string miss in misses)
            Engine.buildSettings["Cour" + miss] = Cour;

        // LoadScene only queues the name. The first frame loads the scene at its end, and the
        // second runs Start on the scene's scripts, so both frames must run before any press is
        // read.
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Lancement");
        Engine.Frame();
        Engine.Frame();
        string ligne;
        while ((ligne = Console.ReadLine()) != null)
        {
            // Splits into at most two parts, so an argument may itself contain spaces. "wait 16"
            // runs 16 simulated seconds; any other line is a press.
            string[] mots = ligne.Trim().Split(' ', 2);
            if (mots[0] == "wait")
                Engine.Run(float.Parse(mots[1]));
            else
                Engine.Frame(() => Appuyer(mots[0], mots.Length > 1 ? mots[1] : null));
            // An extra frame, so that a scene loaded at the end of the previous frame gets its
            // Start calls before the next line is read.
            Engine.Frame();
        }
    }

    /// <summary>
    /// Parses "Objet.Methode argument". "Score.augmenterScore mulan" calls augmenterScore("mulan")
    /// on the first script of the first active object named Score, and "JafarBelle.value 8" sets
    /// that Dropdown to 8. Without a dot, the method name is empty and only the error is printed.
    /// </summary>
    static void Appuyer(string appel, string argument)
    {
        string[] noms = appel.Split('.', 2);
        string methode = noms.Length > 1 ? noms[1] : "";
        GameObject objet = GameObject.Find(noms[0]);
        if (objet == null)
        {
            Console.WriteLine("no object '" + noms[0] + "' in this scene");
            return;
        }
        Dropdown liste = objet.GetComponent<Dropdown>();
        // Only the first MonoBehaviour on the object is searched, and only for public methods. A
        // parameterless method gets no argument; otherwise the argument is passed as a string, or
        // as null if the line had none.
        MonoBehaviour script = objet.GetComponent<MonoBehaviour>();
        MethodInfo action = script?.GetType().GetMethod(methode);
        // "value" is tried first, so a Dropdown needs no script. A missing or non-numeric argument
        // makes int.Parse throw, and the surrounding frame logs the exception.
        if (methode == "value" && liste != null)
            liste.value = int.Parse(argument);
        else if (action == null)
            Console.WriteLine(noms[0] + " has no method '" + methode + "'");
        else
            action.Invoke(script, action.GetParameters().Length == 0 ? null : new object[] { argument });
    }

    /// <summary>
    /// Clip lengths are seconds on Engine's clock: once the 5 s of musique have passed, the audio
    /// source no longer counts as playing.
    /// </summary>
    static void Lancement()
    {
        GameObject demarrer = new GameObject("Demarrer");
        ScriptLancement lancement = demarrer.AddComponent<ScriptLancement>();
        lancement.son = demarrer.AddComponent<AudioSource>();
        lancement.musique = new AudioClip("musique", 5);
        lancement.nomScene = "Arrivee";

        GameObject fondu = new GameObject("Fondu");
        Trigger trigger = fondu.AddComponent<Trigger>();
        trigger.imageFondu = new GameObject("ImageFondu");
        trigger.imageFondu.AddComponent<Animator>();
        // The button that the Trigger is given is its own object, Fondu.
        trigger.bouton = fondu;
        trigger.clip = new AudioClip("fondu", 2);
        trigger.source = fondu.AddComponent<AudioSource>();
    }

    static void Arrivee()
    {
        GameObject objet = new GameObject("Joueurs");
        Joueurs joueurs = objet.AddComponent<Joueurs>();
        joueurs.txt = new GameObject("Nom").AddComponent<Text>();
        joueurs.fond = new GameObject("Fond").AddComponent<Image>();
        joueurs.son = objet.AddComponent<AudioSource>();
        // Each guest fills two public fields of Joueurs: one named after the guest, which takes a
        // 3 s clip, and one with an F prefix, which takes a sprite.
        foreach (string invite in "adam belle cendrillon elsa feebleue jafar mulan peter raiponce ursula".Split(' '))
        {
            Remplir(joueurs, invite, new AudioClip(invite, 3));
            Remplir(joueurs, "F" + invite, new Sprite("F" + invite));
        }
        joueurs.Fattente = new Sprite("Fattente");
        joueurs.nomScene = "Round1";
    }

    /// <summary>
    /// numRound is zero-based: scene Round1 builds Round(0), while clip names use numRound + 1 and
    /// the next scene uses numRound + 2.
    /// </summary>
    static void Round(int numRound)
    {
        GameObject objet = new GameObject("Intro");
        Intro intro = objet.AddComponent<Intro>();
        intro.son = new AudioClip("introRound" + (numRound + 1), 4);
        intro.source = objet.AddComponent<AudioSource>();
        intro.numRound = numRound;

        Score score = new GameObject("Score").AddComponent<Score>();
        score.numRound = numRound;
        foreach (string miss in misses)
        {
            // Six texts for each miss, with suffixes 0 to 5, plus one Dropdown whose field is
            // score{miss}Jafar but whose object is Jafar{miss}.
            for (int i = 0; i <= 5; i++)
                Remplir(score, "txtScore" + miss + i, new GameObject("Score" + miss + i).AddComponent<Text>());
            Remplir(score, "score" + miss + "Jafar", new GameObject("Jafar" + miss).AddComponent<Dropdown>());
        }

        GameObject musique = new GameObject("Musique");
        musique.AddComponent<Musique>().son = new AudioClip("musiqueRound" + (numRound + 1), 30);
        musique.AddComponent<AudioSource>();

        // Round(0) to Round(3) lead to Round2 to Round5, and Round(4) leads to Final; son and
        // musique stay unset on this ScriptLancement.
        new GameObject("Suite").AddComponent<ScriptLancement>().nomScene = numRound < 4 ? "Round" + (numRound + 2) : "Final";
    }

    static void Final()
    {
        Score score = new GameObject("Score").AddComponent<Score>();
        // Final reuses the index of the last round, 4.
        score.numRound = 4;
        foreach (string miss in misses)
            Remplir(score, "miss" + miss, new GameObject("Miss" + miss));
        score.suite = new GameObject("Suite");
        ScriptLancement suite = score.suite.AddComponent<ScriptLancement>();
        suite.son = score.suite.AddComponent<AudioSource>();
        suite.musique = new AudioClip("musiqueFinale", 5);
        score.GOscore = new GameObject("GOscore");
        // GOscore starts hidden, as Hades and Sombre do in Cour.
        score.GOscore.SetActive(false);
    }

    static void Cour()
    {
        GameObject objet = new GameObject("Couronnement");
        Couronnement couronnement = objet.AddComponent<Couronnement>();
        // A 90 s clip on the simulated clock.
        couronnement.son = new AudioClip("couronnement", 90);
        couronnement.source = objet.AddComponent<AudioSource>();
        couronnement.bouton = new GameObject("Bouton");
        couronnement.fond = new GameObject("Fond");
        couronnement.hades = new GameObject("Hades");
        couronnement.hades.SetActive(false);
        couronnement.sombre = new GameObject("Sombre");
        couronnement.sombre.SetActive(false);
    }

    /// <summary>
    /// The field must be a public instance field of the script's own type, with a matching value
    /// type. Otherwise GetField returns null or SetValue throws, and nothing catches the exception
    /// while a scene is loading.
    /// </summary>
    static void Remplir(object script, string champ, object valeur)
    {
        script.GetType().GetField(champ).SetValue(script, valeur);
    }
}
