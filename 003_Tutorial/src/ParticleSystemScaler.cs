/*
 * Scales the particle system's start size by the object's world x scale once at start.
 */
using UnityEngine;

public class ParticleSystemScaler : MonoBehaviour 
{
		void Start () 
		{
			ParticleSystem ps = GetComponent<ParticleSystem>();
			if (ps!=null)
			{
				var main = ps.main;
				main.startSizeMultiplier = main.startSizeMultiplier*transform.lossyScale.x;
			}
		}
}
