// Stand-in for the lzip zip plug-in. Not that plug-in: decompress_File hands on to .NET's
// System.IO.Compression zip extraction.
using System;
using System.IO.Compression;

#pragma warning disable CS8981 // the scripts call it by this name
public static class lzip
{
    /// <summary>Extracts every entry of the zip file into the folder, overwriting files already
    /// there. Returns 1 on success; on failure logs the error and returns -1.</summary>
    public static int decompress_File(string zipArchive, string outPath)
    {
        try
        {
            ZipFile.ExtractToDirectory(zipArchive, outPath, true);
            return 1;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("lzip: " + e.Message);
            return -1;
        }
    }
}
