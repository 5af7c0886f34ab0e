// Stand-in for Unity's built-in audio effect filters. Not Unity: they hold the settings the scripts
// set and pass the audio through unchanged (the engine's effects are not rebuilt).
namespace UnityEngine
{
    public sealed class AudioReverbFilter : Behaviour
    {
        public float room { get; set; } = -1000f;
        public float decayTime { get; set; } = 1f;
    }

    public sealed class AudioEchoFilter : Behaviour
    {
        public float delay { get; set; } = 500f;
        public float decayRatio { get; set; } = 0.5f;
    }

    public sealed class AudioChorusFilter : Behaviour
    {
        public float delay { get; set; } = 40f;
        public float rate { get; set; } = 0.8f;
        public float depth { get; set; } = 0.03f;
    }
}
