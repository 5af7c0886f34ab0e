/*
 * The kind of node a control drives. A control sends its ModuleType with each value, and a node's
 * CheckType turns it away unless it matches the node's own ModuleType. One member per node class
 * whose controls the studio wires.
 */
namespace IOspace2
{
    public enum IOnodeModuleType
    {
        Fader,
        EQ,
        FaderPanBus,
        StereoReturn,
        CompGate,
        Compressor,
        Reverb2,
        Chorus,
        AudioDelay,
        GroupAudioClass
    }
}
