/*
 * Lock for a linked pair of TeletransportadorLocal teleporters. A locked one blocks itself and its
 * target on start, and unlocking either end, by key or directly, unblocks both.
 */
using UnityEngine;
using System.Xml.Serialization;
using DarkTonic.MasterAudio;

public class LockController : MonoBehaviour
{
    public RandallCharItems key;
    public bool locked;

    void Start()
    {
        if (GetComponent<TeletransportadorLocal>() != null && locked)
        {
            GetComponent<TeletransportadorLocal>().bloquear();
            GetComponent<TeletransportadorLocal>().target.bloquear();
        }
    }

    public bool unlockKey()
    {
        bool result = false;

        if (RandallGame.Instance.CharData.HasItem(key))
        {
            unlock();
            result = true;
        }

        return result;
    }

    public bool unlock(bool comingFromTarget = false)
    {
        locked = false;

        GetComponent<TeletransportadorLocal>().desbloquear(comingFromTarget);
        if (!comingFromTarget)
        {
            // The target is called with comingFromTarget true, so it unblocks itself without
            // calling back; the target must carry its own LockController.
            GetComponent<TeletransportadorLocal>().target.GetComponent<LockController>().unlock(true);
        }

        return true;
    }
}
