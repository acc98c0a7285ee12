using UnityEngine;
using UnityEngine.UI;

public class ScorePart : MonoBehaviour {
    [SerializeField]
    private float speed = 25;
    [SerializeField]
    private float life_time = 2;

	// Use this for initialization
	void Start () {
        Destroy(gameObject, life_time);
    }
	
	// Update is called once per frame
	void Update () {
        transform.position += Vector3.up * speed * Time.deltaTime;
    }

    public void SetText(string _score) {
        GetComponent<Text>().text = _score;
    }
}
