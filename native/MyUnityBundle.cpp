// The studio's native audio routines, called by the scripts through DllImport("MyUnityBundle").
extern "C" {

// a[i] += b[i]
void AddArrays(float* a, const float* b, int length)
{
    for (int i = 0; i < length; i++)
        a[i] += b[i];
}

// Each frame f of dest gets src[offset + f] in every channel's slot.
void FillAudio(float* dest, const float* src, int length, int channels, int offset)
{
    for (int f = 0; f * channels < length; f++)
        for (int c = 0; c < channels && f * channels + c < length; c++)
            dest[f * channels + c] = src[offset + f];
}

// buffer[i] *= gain
void ProcessBuffer_Gain(float* buffer, int length, float gain)
{
    for (int i = 0; i < length; i++)
        buffer[i] *= gain;
}

// dest[i] += buffer[i] * gain
void ProcessBuffer_AuxSend(const float* buffer, float* dest, int length, float gain)
{
    for (int i = 0; i < length; i++)
        dest[i] += buffer[i] * gain;
}

}
