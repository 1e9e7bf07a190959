using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Raises ParticleSystemDone once all particle systems under it have finished, then destroys
    /// its object.
    /// </summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        void Update()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
                if (system.IsAlive())
                    return;
            raiseParticleSystemDone();
            Destroy(gameObject);
        }
    }
}
