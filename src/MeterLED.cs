/*
 * Fills a meter image with a decaying peak of one sample from a node's stream, and empties it
 * while the node is unpowered.
 */
using UnityEngine;
using UnityEngine.UI;
using IOspace2;

public class MeterLED : MonoBehaviour
{
    public Image meter;
    public IOnode node;
    public bool isRightSignal;
    float MAX_inputGain;
    float MAX_inputGain2;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (node.isPowered)
        {
            int i = 0;
            MAX_inputGain *= 0.95f;
            if (isRightSignal)
            {
                i = 1;
            }
            // Peak hold: a peak of 0.8 decays to 0.76, so a new sample of 0.5 leaves it at 0.76,
            // while a sample of 0.9 replaces it.
            MAX_inputGain = MAX_inputGain > Mathf.Abs(node.bufferStream[i]) ? MAX_inputGain : Mathf.Abs(node.bufferStream[i]);
            meter.fillAmount = MAX_inputGain;
        }
        else meter.fillAmount = 0;
    }
}
