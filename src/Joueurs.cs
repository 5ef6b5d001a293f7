/*
 * Each ArriveeJoueurs call advances a private counter and shows the next arrival: its name in txt,
 * its sprite in fond and its clip on son. Steps 10 and 12 show the Fattente sprite with no clip,
 * and any call after step 12 loads nomScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Joueurs : MonoBehaviour
{
    public Text txt;
    public AudioClip adam, belle, cendrillon, elsa, feebleue, jafar, mulan, peter, raiponce, ursula;
    public Sprite Fadam, Fbelle, Fcendrillon, Felsa, Ffeebleue, Fjafar, Fmulan, Fpeter, Fraiponce, Fursula, Fattente;
    public AudioSource son;
    public string nomScene;
    public Image fond;

    /// <summary>
    /// Starts at 0 and is only ever raised, so the first call shows step 1; a new instance starts
    /// again at 0.
    /// </summary>
    private int niveau;
    // Use this for initialization
    void Start()
    {
	// Text shown before the first call.
	txt.text = "Arrivee des invités";
    }

    public void ArriveeJoueurs()
    {
        niveau++;
        switch (niveau)
        {
            case 1:
                // Stopping first cuts off a clip still playing from the previous step, so clips on
                // son do not overlap.
                son.Stop();
                txt.text = "Adam";
                son.PlayOneShot(adam);
                fond.sprite = Fadam;
                break;
            case 2:
                son.Stop();
                txt.text = "Ursula";
                son.PlayOneShot(ursula);
                fond.sprite = Fursula;
                break;
            case 3:
                son.Stop();
                txt.text = "Jafar";
                son.PlayOneShot(jafar);
                fond.sprite = Fjafar;
                break;
            case 4:
                son.Stop();
                txt.text = "Belle";
                son.PlayOneShot(belle);
                fond.sprite = Fbelle;
                break;
            case 5:
                son.Stop();
                txt.text = "Elsa";
                son.PlayOneShot(elsa);
                fond.sprite = Felsa;
                break;
            case 6:
                son.Stop();
                txt.text = "Mulan";
                son.PlayOneShot(mulan);
                fond.sprite = Fmulan;
                break;
            case 7:
                son.Stop();
                txt.text = "Raiponce";
                son.PlayOneShot(raiponce);
                fond.sprite = Fraiponce;
                break;
            case 8:
                son.Stop();
                txt.text = "Cendrillon";
                son.PlayOneShot(cendrillon);
                fond.sprite = Fcendrillon;
                break;
            case 9:
                son.Stop();
                txt.text = "La Fée Bleue";
                son.PlayOneShot(feebleue);
                fond.sprite = Ffeebleue;
                break;
            // Step 10 plays nothing; the Stop above only silences the previous clip.
            case 10:
                son.Stop();
                txt.text = "Veuillez patienter";
                fond.sprite = Fattente;
                break;
            case 11:
                son.Stop();
                txt.text = "Peter Pan";
                son.PlayOneShot(peter);
                fond.sprite = Fpeter;
                break;
            // Step 12 is silent too, so the 13th call falls to the default case.
            case 12:
                son.Stop();
                txt.text = "Démarrer";
                fond.sprite = Fattente;
                break;
            // Every call from the 13th on lands here and loads nomScene, which must be a scene in
            // the build.
            default:
                SceneManager.LoadScene(nomScene);
                break;
        }
    }
}
