// Stand-in for UnityEngine.ParticleSystem: no particles, only the emission switch.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool emissionEnabled = true;

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        // A handle onto its system, as in Unity: a copy of the struct still writes through.
        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }
        }
    }
}
