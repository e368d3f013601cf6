/*
 * Replays its AudioSource when a Train-tagged collider enters, with settings volume and
 * speed-based pitch.
 */
using UnityEngine;

public class TriggerSoundVstrechka : MonoBehaviour {

	public AudioSource Vstrechka;

	void Start()
	{
		Vstrechka = GetComponent<AudioSource>();
	}

	void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.tag == "Train")
		{
			Debug.Log("VZHHHHHHHHHHH");
			Vstrechka.volume = UserSettings.SoundVolume;
			// At speed 100 the pitch is 1 + 1.696 - 1.1, about 1.6.
			Vstrechka.pitch=1f+(TrainEngineRelease.Instance.speed*3.9f/230f-1.1f);
			Vstrechka.Stop();
			Vstrechka.Play();
		}
	}
	

	// Update is called once per frame
	void Update () {
		
	}
}
