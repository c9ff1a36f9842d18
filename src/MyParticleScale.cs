/*
 * Scales the ParticleSystem on this object once at Start by multiplying its start size, speed and
 * rotation. The factor is the scale field when it is not 1, otherwise the parent's x scale, or
 * this object's own x scale when no parent is set.
 */
using UnityEngine;

public class MyParticleScale : MonoBehaviour {
	[Tooltip("子にして使う場合はここに親をセットしないとUIで使う時スケール設定できない")]
	public Transform parent;
	[Tooltip("直接倍率指定（サブエミッターで利用するときなど用）")]
	public float scale = 1f;

	void Start () {
		if(scale!=1f)
		{
			ScaleParticle(gameObject.GetComponent<ParticleSystem>(),scale);
		}
		else if(parent==null)
		{
			ScaleParticle(gameObject.GetComponent<ParticleSystem>(),transform.localScale.x);
		}
		else
		{
			ScaleParticle(gameObject.GetComponent<ParticleSystem>(),parent.localScale.x);
		}
	}

	// Update is called once per frame
	void Update () {
	}
		
	/// <summary>
	/// Multiplies in place, so calling it again compounds the factor; for example, two calls with 2
	/// give four times the original start size.
	/// </summary>
	public void ScaleParticle(ParticleSystem particle,float scale)
	{
		particle.startSize *= scale;
		particle.startSpeed *= scale;
		particle.startRotation *= scale;
	}
}
