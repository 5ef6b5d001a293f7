/*
 * Demarrer fires the FonduActive trigger on imageFondu's Animator, hides bouton, plays clip once
 * and logs when clip is set.
 */
using UnityEngine;

public class Trigger : MonoBehaviour {
  public GameObject imageFondu;
  public GameObject bouton;
  public AudioClip clip;
  public AudioSource source;
	public void Demarrer () {
        imageFondu.GetComponent<Animator>().SetTrigger("FonduActive");
        bouton.SetActive(false);
        source.PlayOneShot(clip);
        if (clip != null)
        {
            Debug.Log("b");
        }
        }
}
