/*
 * When connected to Photon, spawns the player and cursor prefabs over the network at the same
 * point: a random X between minX and maxX, a Y of 0 and a Z of -10.
 */
using UnityEngine;
using Photon.Pun;

public class SpawnPlayers : MonoBehaviour
{
    public GameObject playerPrefab;
    public GameObject cursorPrefab;
    public float minX;
    public float minY;
    public float maxX;
    public float maxY;



    // Start is called before the first frame update
    void Start()
    {
        if (PhotonNetwork.IsConnected)
        {
            Vector3 RandomPos = new Vector3(Random.Range(minX, maxX), 0f, -10.0f);

            // PUN looks prefabs up by name, so both must sit in a Resources folder.
            PhotonNetwork.Instantiate(playerPrefab.name, RandomPos, Quaternion.identity, 0);
            PhotonNetwork.Instantiate(cursorPrefab.name, RandomPos, Quaternion.identity, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
