// Stand-in for Unity's ParticleSystem: the emission switch and rate the code sets, no particles.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [Obsolete("enableEmission property is deprecated. Use emission.enabled instead.")]
        public bool enableEmission { get; set; } = true;

        [Obsolete("emissionRate property is deprecated. Use emission.rateOverTime instead.")]
        public float emissionRate { get; set; } = 10f;
    }
}
