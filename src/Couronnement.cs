/*
 * Play plays the clip once, hides bouton and starts sortMort, which shows hades after 60 seconds,
 * then 17 seconds later (77 in all) hides hades and fond and shows sombre.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Couronnement : MonoBehaviour {
	public AudioClip son;
	public AudioSource source;
	public GameObject bouton;
	public GameObject hades;
	public GameObject fond;
	public GameObject sombre;

	public void Play() {
		source.PlayOneShot(son);
		bouton.SetActive(false);
		StartCoroutine(sortMort());
	}
	
	IEnumerator sortMort(){
		yield return new WaitForSeconds(60);
		hades.SetActive(true);
		yield return new WaitForSeconds(17);
		hades.SetActive(false);
		fond.SetActive(false);
		sombre.SetActive(true);
		}
}
