using UnityEngine;

/// <summary>
/// A particle effect made by name, at the centre of the screen until placed. Once played it lasts
/// its start delay and a second; the title's fire burns until destroyed.
/// </summary>
public class EffectParticle : CustomObject {
	private ParticleSystem particle;

	public EffectParticle(string strName) {
		obj = new GameObject(strName);
		particle = obj.AddComponent<ParticleSystem>();
		particle.loop = strName == "fire";
		setPosition(GameManager.cx, GameManager.cy, Image2D.depth);
		hide();
	}

	public void play(bool bWithChildren) {
		show();
		particle.Play();
	}

	public bool isPlay() {
		return particle.isPlaying;
	}

	public void setStartDelay(float fDelay) {
		particle.startDelay = fDelay;
	}
}
