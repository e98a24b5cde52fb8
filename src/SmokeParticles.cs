/*
 * Links exhaust smoke to engine rpm on every physics step. As simulated rpm nears the engine
 * maximum, each particle system emits faster, darker, more opaque and more numerous particles.
 */
using UnityEngine;
using EVP;

public class SmokeParticles : MonoBehaviour {

    public ParticleSystem[] smoke_particles;
    public VehicleAudio vehicle_audio;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	    for(int i = 0; i < smoke_particles.Length; i++)
        {
            // At max rpm: speed 5, grey 0.27, alpha 0.73, rate 40. At zero rpm: speed 1, grey 0.6,
            // alpha 0.4, rate 0.
            smoke_particles[i].startSpeed = vehicle_audio.simulatedEngineRpm * 4 / vehicle_audio.engine.maxRpm + 1;
            float g = 0.6f - vehicle_audio.simulatedEngineRpm / (vehicle_audio.engine.maxRpm * 3);
            smoke_particles[i].startColor = new Color(g, g, g, 1 - g);
            var em = smoke_particles[i].emission;
            em.rate = new ParticleSystem.MinMaxCurve
            {
                constantMax = vehicle_audio.simulatedEngineRpm / vehicle_audio.engine.maxRpm * 40
            };
        }
	}
}
