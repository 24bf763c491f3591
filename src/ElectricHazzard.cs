/*
 * Shows or hides an electric hazard by switching its sprite, the inherited mainCollider and its
 * particle system together, and keeps the inherited isHidden flag in step.
 */
using UnityEngine;

public class ElectricHazzard : ShowHideHazzard {
    public SpriteRenderer electricityRenderer;
    public ParticleSystem electricityParticleSystem;

    public override void ShowHazzard() {
        isHidden = false;
        electricityRenderer.enabled = true;
        mainCollider.enabled = true;
        electricityParticleSystem.Play();
    }

    public override void HideHazzard() {
        isHidden = true;
        electricityRenderer.enabled = false;
        mainCollider.enabled = false;
        electricityParticleSystem.Stop();
    }
}
