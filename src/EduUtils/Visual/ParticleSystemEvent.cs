/*
 * Base for components that report when their particles are done: subclasses call
 * raiseParticleSystemDone, which passes this component to listeners.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Visual
{
    public class ParticleSystemEvent : MonoBehaviour
    {
        public event UnityAction<ParticleSystemEvent> ParticleSystemDone;

        protected void raiseParticleSystemDone()
        {
            if (ParticleSystemDone != null)
                ParticleSystemDone(this);
        }
    }
}
