/*
 * Static audio helpers that keep no state beyond the read-only extension table Load consults. They
 * cover amplitude/decibel conversion, linear range remapping, waveform drawing into a texture or
 * sprite, synchronous file loading and resampling. CreateHistogramSprite wraps
 * CreateHistogramTexture, and ScaleRangeDbToA passes its remapped value through DbtoA.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public static class AudioUtilities
{
    /// <summary>
    /// Keys include the leading dot, as Path.GetExtension returns it, and lookup is case-sensitive,
    /// so Load rejects ".MP3".
    /// </summary>
    private static readonly Dictionary<string, AudioType> SupportedFormats = new Dictionary<string, AudioType>() {
        { ".mp3", AudioType.MPEG},
        { ".ogg", AudioType.OGGVORBIS },
        { ".wav", AudioType.WAV}
    };

    public static string Bool2Text(bool val)
    {
        string outVal;
        if (val)
            outVal = "On";
        else
            outVal = "Off";

        return outVal;
    }

    /// <summary>
    /// 0.5 gives about -6.02 dB and 1 gives 0 dB; 0 gives negative infinity and negative input
    /// gives NaN.
    /// </summary>
    public static float AtoDb(float input)
    {
        return 20.0f * Mathf.Log10(input);
    }

    public static float DbtoA(float input)
    {
        return Mathf.Pow(10.0f, input / 20.0f);
    }

    /// <summary>
    /// There is no clamping, so values outside the old range land outside the new one: 25 in 0..100
    /// onto -1..1 gives 25*2/100 - 1 = -0.5. Equal OldMin and OldMax divide by zero.
    /// </summary>
    public static float ScaleRange(float value, float OldMin, float OldMax, float NewMin, float NewMax)
    {
        float OldValue = value;
        float OldRange = (OldMax - OldMin);
        float NewRange = (NewMax - NewMin);
        float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;

        return NewValue;

    }

    /// <summary>
    /// The remapped value is read as decibels: 50 in 0..100 onto -60..0 gives -30 dB, about 0.0316
    /// linear.
    /// </summary>
    public static float ScaleRangeDbToA(float value, float OldMin, float OldMax, float NewMin, float NewMax)
    {
        float OldValue = value;
        float OldRange = (OldMax - OldMin);
        float NewRange = (NewMax - NewMin);
        float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;

        return DbtoA(NewValue);
    }

    /// <summary>
    /// Each column keeps the highest positive and lowest negative sample that falls into it, and
    /// draws them as bars up and down from the middle row.
    /// </summary>
    public static Texture2D CreateHistogramTexture(AudioClip clip, Color32 color, Color32 background, int width = 512, int height = 32)
    {

        //-- Prepare data

        float[] data = new float[clip.samples * clip.channels];

        clip.GetData(data, 0);

        float[] samples = new float[width];
        float[] outsamples = new float[width];

        // This is columns per data entry: width 512 over 1,024,000 entries puts entry 2000 in
        // column 1.
        float samplesPerDataPoint = (float)width / (float)data.Length;

        //-- Search min and max of each column.

        if (clip.channels == 1)
        {
            // Only every tenth entry is read, and both peaks start at zero, so a column that gets
            // no sample stays flat.
            for (int i = 0; i < data.Length; i += 10)
            {
                float value = data[i];
                int position = (int)(i * samplesPerDataPoint);

                if (value > samples[position])
                    samples[position] = value;
                else if (value < outsamples[position])
                    outsamples[position] = value; //-- probably negative value
            }
        }
        else
        {
            // Steps twenty entries at a time and averages each adjacent pair as left and right.
            for (int i = 0; i < data.Length; i += 10 * 2)
            {
                float value = (data[i] + data[i + 1]) / 2;
                int position = (int)(i * samplesPerDataPoint);

                if (value > samples[position])
                    samples[position] = value;
                else if (value < outsamples[position])
                    outsamples[position] = value; //-- probably negative value
            }
        }
        //-- Create histogram data.
        Color32[] histogramData = new Color32[width * height];

        for (int x = 0; x < width; x++)
        {
            //-- Fill background color.
            for (int y = 0; y < height; y++)
            {
                histogramData[x + (y * width)] = background;
            }

            //-- Draw max and min samples.
            int max = (int)(samples[x] * height / 2);
            int min = (int)(outsamples[x] * height / 2);

            // With height 32, a peak of 0.5 colours rows 16 to 23 and a trough of -0.25 colours
            // rows 12 to 15; peaks within -1..1 keep the bars inside the texture.
            for (int j = 0; j < max; j++)
                histogramData[x + ((j + (height / 2)) * width)] = color;

            for (int j = min; j < 0; j++)
                histogramData[x + ((j + (height / 2)) * width)] = color;
        }

        //-- compose histogram texture and return.

        Texture2D result = new Texture2D(width, height);
        // Point filtering keeps the one-pixel bars sharp; Apply must follow SetPixels32 for the
        // pixels to show.
        result.filterMode = FilterMode.Point;
        result.SetPixels32(histogramData);
        result.Apply();

        return result;
    }

    public static Sprite CreateHistogramSprite(AudioClip clip, Color32 color, Color32 background, int width = 512, int height = 32)
    {

        Texture2D histogram = CreateHistogramTexture(clip, color, background, width, height);

        return Sprite.Create(histogram,
                                 new Rect(0, 0, histogram.width, histogram.height),
                                    new Vector2(0.5f, 0.5f),
                                        100, 0, SpriteMeshType.FullRect);

    }

    public static AudioClip Load(string path) {
         string extension = Path.GetExtension(path);
        if (extension == null || !SupportedFormats.ContainsKey(extension))
            throw new NotSupportedException("Unsupported format.");

        AudioType audioType = SupportedFormats[extension];

        using (var www = UnityWebRequestMultimedia.GetAudioClip("file://" + path, audioType)) {

            www.SendWebRequest();
            while(!www.isDone);
            if (www.error != null)
                throw new Exception(www.error);
            

            var audioClip = DownloadHandlerAudioClip.GetContent(www);

            if (audioClip == null)
                throw new Exception("Unable to load audio.");

            return audioClip;
        }
    }

    /// <summary>
    /// Returns the source unchanged when the rate already matches or it has other than one or two
    /// channels. Otherwise it builds a new clip named source.name + "_" + frequency that is
    /// frequency times the length in seconds long.
    /// </summary>
    public static AudioClip SetSampleRate(AudioClip source, int frequency)
    {
        if (source.frequency == frequency)
            return source;
        if (source.channels != 1 && source.channels != 2)
            return source;

        var data = new float[source.samples * source.channels];
        source.GetData(data, 0);
        int length = (int)(frequency * source.length);
        var sourceChannels = new List<float[]>();
        var destination = new List<float[]>();
        if (source.channels == 1)
        {
            sourceChannels.Add(data);
            destination.Add(new float[length]);
        }
        else
        {
            sourceChannels.Add(new float[source.samples]);
            sourceChannels.Add(new float[source.samples]);
            destination.Add(new float[length]);
            destination.Add(new float[length]);
            // Deinterleaves the stereo data: even entries go to left and odd entries to right, at
            // frame i / 2.
            for (int i = 0; i < data.Length; i++)
            {
                sourceChannels[i % 2][i / 2] = data[i];
            }
        }
        for (int c = 0; c < source.channels; c++)
        {
            var index = 0;
            var sum = 0f;
            var count = 0;
            var src = sourceChannels[c];
            var dst = destination[c];

            // Source sample i maps to slot floor(i / src.Length * dst.Length); samples sharing a
            // slot are averaged, and skipped slots repeat the previous value. 4 samples into 2
            // slots give avg(s0,s1), avg(s2,s3); 2 into 4 give s0, s0, s1, s1.
            for (int i = 0; i < src.Length; i++)
            {
                var wanted_index = (int)(((float)i / src.Length) * dst.Length);
                if (wanted_index == index)
                {
                    sum += src[i];
                    count++;
                }
                else
                {
                    dst[index] = sum / count;
                    while (++index < wanted_index) dst[index] = dst[index - 1];   // upsampling: hold across skipped slots
                    sum = src[i];
                    count = 1;
                }
            }
            while (index < dst.Length) dst[index++] = sum / count;
        }
        if (source.channels == 1)
        {
            data = destination[0];
        }
        else
        {
            data = new float[destination[0].Length + destination[1].Length];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = destination[i % 2][i / 2];
            }
        }
        AudioClip output = AudioClip.Create(source.name + "_" + frequency, length, source.channels, frequency, false);
        output.SetData(data, 0);
        return output;
    }
}
