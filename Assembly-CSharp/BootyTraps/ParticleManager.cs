/*
 * Plays pooled particle effects of two kinds, dust ripples and sparks, through static calls. Each
 * public method passes its pool key and prefab to PlayParticleSystem. That method takes a stopped
 * system from the key's list, or creates a new one under the manager, then places, scales and
 * starts it. The pools and the instance that holds the prefabs are static fields that Awake sets,
 * so Awake must run before any Play call.
 */
using System.Collections.Generic;

using UnityEngine;

namespace BootyTraps {
    public class ParticleManager : MonoBehaviour {
        private const string KEY_DUST_RIPPLE = "DUST_RIPPLE";
        private const string KEY_SPARKS = "SPARKS";

        /// <summary>
        /// This dictionary is static, so it outlives the scene. Awake gives each key a new, empty
        /// pool, so a manager loaded again does not reuse the old scene's destroyed systems.
        /// </summary>
        private static Dictionary<string, List<ParticleSystem>> particleSystems = new Dictionary<string, List<ParticleSystem>>();
        private static ParticleManager self;

        [SerializeField]
        private GameObject _dustRipplePrefab;
        [SerializeField]
        private GameObject _sparksPrefab;

        public static void PlayDustRipple(Vector3 position, Quaternion rotation, float scale, float startLifetime, float startSpeed) {
            PlayParticleSystem(KEY_DUST_RIPPLE, self._dustRipplePrefab, position, rotation, scale, startLifetime, startSpeed);
        }

        public static void PlaySparks(Vector3 position, Quaternion rotation, float scale, float startLifetime, float startSpeed) {
            PlayParticleSystem(KEY_SPARKS, self._sparksPrefab, position, rotation, scale, startLifetime, startSpeed);
        }

        private static void PlayParticleSystem(string key, GameObject prefab, Vector3 position, Quaternion rotation, float scale, float startLifetime, float startSpeed) {
            ParticleSystem particleSystem = GetParticleSystem(key, prefab);

            particleSystem.transform.position = position;
            particleSystem.transform.rotation = rotation;
            // Scale is uniform.
            particleSystem.transform.localScale = Vector3.one * scale;

            // MainModule is a struct handle, but setting its properties writes through to the
            // particle system, so changing this local copy still changes the system.
            ParticleSystem.MainModule module = particleSystem.main;
            module.startLifetime = startLifetime;
            module.startSpeed = startSpeed;

            particleSystem.Play();
        }

        private static ParticleSystem GetParticleSystem(string key, GameObject prefab) {
            // The indexer throws KeyNotFoundException for any key Awake did not add, so only the
            // two keys filled there can be used.
            List<ParticleSystem> particleSystems = ParticleManager.particleSystems[key];
            ParticleSystem particleSystem = null;

            // A system is free once isStopped is true, and the first free one is taken, so systems
            // are reused in list order and the list grows only while all are still playing. For
            // example, three sparks started in one frame make three systems, and a fourth call
            // after all have stopped reuses the first.
            for (int i = 0; i < particleSystems.Count; i++) {
                if (particleSystems[i].isStopped) {
                    particleSystem = particleSystems[i];
                    break;
                }
            }

            if (particleSystem == null) {
                // With worldPositionStays false the prefab's own transform counts as local to the
                // manager, until PlayParticleSystem sets the world position and rotation.
                particleSystem = Instantiate(prefab, self.transform, false).GetComponent<ParticleSystem>();
                particleSystems.Add(particleSystem);
            }

            return particleSystem;
        }

        void Awake () {
            self = this;

            particleSystems[KEY_DUST_RIPPLE] = new List<ParticleSystem>();
            particleSystems[KEY_SPARKS] = new List<ParticleSystem>();
        }
    }
}
