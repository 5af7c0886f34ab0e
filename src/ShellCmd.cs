/*
 * Converts an audio file with the SoX binary from streaming assets in two runs. A probe run reads
 * the channel count from SoX's info output. A second run writes a 44.1 kHz copy to a cache folder,
 * and stereo input is mixed down to mono on the way. The coroutine yields the output path once.
 * Callers read that path from Current, and they can read isStereo afterwards.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Diagnostics;

public class ShellCmd : MonoBehaviour
{
    /// <summary>
    /// One Process object serves both runs and every call, and each Start launches a fresh run with
    /// the current StartInfo.
    /// </summary>
    private Process p = new Process();

    private string arg1 = "/Users/exampleuser/Documents/DocumentsBackup/Backups/Backup_Mavericks_5-8-16/Audio_Files/01Kick.wav";
    private string arg2 = @"C:\Users\exampleuser\Downloads\AudioFiles-20171126T144523Z-001\AudioFiles\15Whirly.wav";
    private string arg3 = @"C:\Users\exampleuser\Downloads\AudioFiles-20171126T144523Z-001\AudioFiles\06OverHead.wav";
    private string arg4 = "--i " + @"C:\Users\exampleuser\Downloads\AudioFiles-20171126T144523Z-001\AudioFiles\06OverHead.wav";

    public int sampleRate;
    public bool isStereo;

    void Start()
    {
        // This only records Unity's output rate, and the conversion always uses 44100 whatever it
        // holds.
        sampleRate = AudioSettings.outputSampleRate;
    }

    void OnApplicationQuit()
    {
        p.Dispose();
    }

    private static string QuoteArg(string value)
    {
        // The value is wrapped in double quotes and inner quotes are backslash-escaped, so a"b
        // becomes "a\"b" and null becomes an empty quoted string.
        return "\"" + (value ?? "").Replace("\"", "\\\"") + "\"";
    }

    public IEnumerator ExecuteCommand(string filePath, int count)
    {

        string soxLocation = " ";
        string arguments = " ";
        string convertedPath = " ";
        string convertedRawPath = " "; //temp folder where the file will be stored
        string convertedWaveFileName = " "; //the name of the output wav file

        soxLocation = Application.streamingAssetsPath + "/SoxAudio/sox";

        convertedPath = Application.temporaryCachePath + "/converted";

        // take the count number and append it to the file name
        convertedWaveFileName = "/channel_"+ count.ToString() + ".wav";

        // --i makes SoX print file information instead of converting.
        arguments = "--i " + QuoteArg(filePath);

        UnityEngine.Debug.Log(arguments);

        if(!Directory.Exists(convertedPath))
        {
            Directory.CreateDirectory(convertedPath);
        }

        p.StartInfo.FileName = soxLocation;
        p.StartInfo.Arguments = arguments;
        p.StartInfo.UseShellExecute = false;
        p.StartInfo.RedirectStandardOutput = true;
        p.StartInfo.RedirectStandardError = true;
        p.StartInfo.CreateNoWindow = true;

        p.Start();

        // Reading both streams to the end blocks the calling frame until the probe finishes.
        string error_output = p.StandardError.ReadToEnd();
        string standard_out = p.StandardOutput.ReadToEnd();
        UnityEngine.Debug.Log("Output : " + standard_out);
        UnityEngine.Debug.Log("ER : " + error_output);

        string[] sample_output = standard_out.Split('\n');

        //extracts the channel count from the meta data
        int channels = int.Parse(sample_output[2].Substring(17));

        UnityEngine.Debug.Log("channel count : " + channels.ToString());

        // Only exactly two channels are mixed down, and mono or multichannel files take the else
        // path unchanged.
        if (channels == 2)
        {
            // -r 44100 resamples the output, and remix 1-2 sums channels 1 and 2 into one.
            arguments = QuoteArg(filePath) + " -r 44100 " + "\"" + convertedPath + convertedWaveFileName + "\" remix 1-2"; //This will mix a stereo track down to mono
            p.StartInfo.Arguments = arguments;
            isStereo = true;
            p.Start();
            // Waiting for exit means the file exists before its path is yielded.
            p.WaitForExit();
            UnityEngine.Debug.Log("St>Mono Track made   :    " + filePath);
        }
        else
        {
            arguments = QuoteArg(filePath) + " -r 44100 " + "\"" + convertedPath + convertedWaveFileName + "\""; // this is the convergence line for FiR filters and mono signals
            p.StartInfo.Arguments = arguments;
            isStereo = false;
            p.Start();
            p.WaitForExit();
            UnityEngine.Debug.Log("Mono Track made   :    " + filePath);
        }
      // The path is the coroutine's only yielded value.
      yield return convertedPath + convertedWaveFileName;
    }
}
