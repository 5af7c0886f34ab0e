using UnityEngine;
using Linefy;
[ExecuteInEditMode]
public class gpuLine : MonoBehaviour
{
    Polyline pl;
    public float width;
    public Color colormult;
    public Vector3[] positions;

    void Start()
    { //Set the length of the polyline to the line renderer's point count, no looping.
        positions = new Vector3[GetComponent<LineRenderer>().positionCount];
        pl = new Polyline(positions.Length, false,0, false,Color.white,width);
        
    }



    // Update is called once per frame
    void Update()
    {
        if (positions.Length != GetComponent<LineRenderer>().positionCount) Start();   // the line was resized
        GetComponent<LineRenderer>().GetPositions(positions);

        for (int i = 0; i < positions.Length; i++)
        {
            pl.SetPosition(i, positions[i]);
        }



        pl.Draw(Matrix4x4.identity);
    }
}
