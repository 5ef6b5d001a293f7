/*
 * Play and Stop act on this GameObject's AudioSource, looked up on each call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Musique : MonoBehaviour {
	public AudioClip son;
    public void Play() {
		GetComponent<AudioSource>().PlayOneShot(son);
		}
    public void Stop() {
		GetComponent<AudioSource>().Stop();
		}
}
