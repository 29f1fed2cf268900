/*
 * Loads four sound clips at Start and gives each its own child AudioSource, so playSFX(n) plays
 * clip n on its own source. Slot 0 has no clip or source and is ignored, so other calls must use 1
 * to 4.
 */
using UnityEngine;

public class SFX : MonoBehaviour
{

	static AudioClip []sounds= new AudioClip[5]; //0:'None', 1:'BORREGA2', 2:'BORREGA3', 3:'OUCH', 4:'WHISTLE'
	static AudioSource[] player = new AudioSource[5];

	// Use this for initialization
	void Start ()
	{
		sounds[0]= null;
		sounds[1]=(AudioClip)Resources.Load ("BORREGA2");
		sounds[2]=(AudioClip)Resources.Load ("BORREGA3");
		sounds[3]=(AudioClip)Resources.Load ("OUCH");
		sounds[4]=(AudioClip)Resources.Load ("WHISTLE");
        
		for(int i=1;i<5;++i)
		{
			GameObject gb=new GameObject("Player");
			gb.transform.parent=gameObject.transform;
			player[i]=(AudioSource)gb.AddComponent("AudioSource");
			player[i].playOnAwake=false;
			player[i].clip = sounds[i];
			player[i].volume=1.0f; //set volume
		}
		
	}

	public static void playSFX(int n)
	{
		if(n != 0)
			player[n].Play();
	}
}
