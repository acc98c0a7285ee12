using UnityEngine;

public class SoundManager : Singleton<SoundManager> {
    [SerializeField]
    private AudioClip suction_clip;

    private AudioSource audio_source;

    // Use this for initialization
    void Start () {
        audio_source = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void PlaySuctionSound() {
        print ("play sound");
        audio_source.PlayOneShot(suction_clip);
    }
}
