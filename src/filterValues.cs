/*
 * A copy of EQ4band's per-band coefficients, gains and drives, held in its cFilter.
 */
public struct filterValues
{
    public float freq_HF, freq_HM, freq_LM, freq_LF;
    public float damp_HF, damp_HM, damp_LM, damp_LF;
    public float AdditiveGain_HF, AdditiveGain_HM, AdditiveGain_LM, AdditiveGain_LF;
    public float Drive_HF, Drive_HM, Drive_LM, Drive_LF;
}
