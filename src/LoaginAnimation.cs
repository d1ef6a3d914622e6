/*
 * Shows the attached sprite and spins it only while Main.NowLoading is "EXEC", hiding it
 * otherwise; Awake sets the flag to "NONE" first.
 */
using UnityEngine;

public class LoaginAnimation : MonoBehaviour
{
    float RotTime = 0;
    float RotSpeed = 0.05f;

    void Awake()
    {
     Main.NowLoading = "NONE";   
    }

    void Start()
    {
        GetComponent<SpriteRenderer>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Main.NowLoading == "EXEC")
        {
            GetComponent<SpriteRenderer>().enabled = true;
            RotTime += Time.deltaTime;
            // Time left over past the 0.05 s threshold is dropped, so at 60 fps a -30 degree step
            // lands every fourth frame (about 0.067 s).
            if (RotTime > RotSpeed)
            {
                transform.Rotate(new Vector3(0, 0, -30));
                RotTime = 0;
            }
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }
}
