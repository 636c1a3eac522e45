using UnityEngine;

/// <summary>
/// Switched by ActivateEmitters with the held flashlight; its object's ParticleEmitter emits only
/// while this is enabled.
/// </summary>
[System.Serializable]
public class ElectronEmitterBehaviour : MonoBehaviour
{
	void OnEnable ()
	{
		particleEmitter.emit = true;
	}
	
	void OnDisable ()
	{
		particleEmitter.emit = false;
	}
}
