using UnityEngine;

public class RingGenerator : MonoBehaviour
{

    public Transform ringGen;               // Gameobject of ring spawn point.
    public Transform birdGen;                // Gameobject of bird spawn point.
    public GameObject ringPrefab;           // Ring prefab.
    public GameObject birdPrefab;           // Bird prefab.
    public Camera mainCam;


    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Ring"))
        {
            Instantiate(ringPrefab, ringGen.position, ringGen.rotation);
        }
        if (Input.GetButtonDown("Bird"))
        {
            Instantiate(birdPrefab, birdGen.position, birdGen.rotation);
        }
    }
}
