/*
 * ResolutionObject copies its inspector width and height into res once, in Awake, so later changes
 * to those fields don't reach res. It also logs every resolution the screen reports.
 */
using UnityEngine;

public struct ResolutionStruct
{
    public int width;
    public int height;
}
public class ResolutionObject : MonoBehaviour
{
    public ResolutionStruct res;
    public int width;
    public int height;

    void Awake()
    {
        res.width = width;
        res.height = height;
        Resolution[] resol = Screen.resolutions;
        foreach(Resolution reso in resol)
        {
            print(reso.width+"x"+reso.height);
        }
    }
}
