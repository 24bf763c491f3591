/*
 * Stores a per-object integer keyId, which is zero unless set in the Inspector.
 */
using UnityEngine;

public class SpecialPassController : MonoBehaviour
{
    public int keyId = 0;
}
