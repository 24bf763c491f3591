/*
 * While activated, reports its block's landing when it enters an object named as floor or wall, a
 * "Chunk" object, or another falling block that has already landed. onGround exposes the landed
 * state to other triggers through IsFallingBlock.
 */
using UnityEngine;

public class FallingBlockTrigger : MonoBehaviour {
    public Hazzard fallingBlock;

    private bool isFalling;
    private bool onGround;

    public void Activate() {
        onGround = false;
        isFalling = true;
    }

    public void Deactivate() {
        onGround = true;
        isFalling = false;
    }

    private void OnTriggerEnter(Collider other) {
        if (isFalling) {
            string otherName = other.gameObject.name;
            if (otherName.Equals("Piso") || otherName.Equals("Pared") || otherName.Equals("ParedPlataforma")
                || IsFallingBlock(other) || IsChunk(otherName)) {
                fallingBlock.EnteredTrigger();
            }
        }
    }

    private bool IsChunk(string otherName) {
        // Requires at least six characters but compares only the first five; "Chunk" alone gives
        // false, "Chunk1" gives true.
        if (otherName.Length < 6) {
            return false;
        }
        return otherName.Substring(0, 5).Equals("Chunk");
    }

    private bool IsFallingBlock(Collider other) {
        // The other block's first child must hold a FallingBlockTrigger; only landed blocks count,
        // so two blocks that are both still falling do not stop each other.
        return other.gameObject.tag.Equals("FallingBlock")
            && other.gameObject.transform.GetChild(0).GetComponent<FallingBlockTrigger>().onGround;
    }
}
