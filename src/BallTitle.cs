/*
 * Only in the Title scene, gives the object gravity 14, and whenever it sinks below y -30.5 snaps
 * it back to that line and relaunches it upward at a random 60 to 130, so it bounces forever.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BallTitle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
        if (SceneManager.GetActiveScene().name == "Title") {
            // Rigidbodyを取得できるか
            rg = GetComponent<Rigidbody2D>();
            rg.gravityScale = 14f;
        }

    }

    float boundLine = -30.5f;
    Rigidbody2D rg;

    // Update is called once per frame
    void Update () {
        if (SceneManager.GetActiveScene().name == "Title") {
            Vector3 pos = this.gameObject.transform.position;
            if (pos.y < boundLine) {
                this.gameObject.transform.position = new Vector3( pos.x, boundLine, pos.z);
                rg.velocity = new Vector2(0f, Random.Range(60f, 130f));
            }
        }
    }
}
