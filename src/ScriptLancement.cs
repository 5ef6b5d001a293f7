/*
 * Demarrer loads nomScene at once when either audio field is null or on a second press; otherwise
 * it plays musique, and Update loads the scene once it stops playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScriptLancement : MonoBehaviour {
    public AudioSource son;
    public AudioClip musique;
    public string nomScene;
    private bool boutonAppuye;
	public void Demarrer()
    {
        if (musique == null || son == null || boutonAppuye)
        {
            SceneManager.LoadScene(nomScene);
        }
        else if (!boutonAppuye)
        {
            son.PlayOneShot(musique);
            boutonAppuye = true;
        }
    }

    void Update() {
      if (son != null)
        {
            if (!son.isPlaying && boutonAppuye)
            {
                SceneManager.LoadScene(nomScene);
            }
        }
    }
}
