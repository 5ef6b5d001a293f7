using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Intro : MonoBehaviour {
	public AudioClip son;
	public AudioSource source;
	public int numRound;
	/// <summary>
	/// Static, so it survives scene loads and each round's intro plays only once per run.
	/// </summary>
	public static List<int> list = new List<int>();
	// Use this for initialization
	void Start () {
            if (!list.Contains(numRound)) {
                list.Add(numRound);
                source.PlayOneShot(son);
            }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
