// Stand-in for the vendor's web server: serves files from a folder (the launcher's version file,
// the update archive) and always refuses account checks, as a licence server's stand-in must.
// Not the vendor's server. Usage: dotnet run --project stubs/VendorServer -- PORT FOLDER
// Listens on 127.0.0.1:PORT only. GET /NAME serves FOLDER/NAME (the query is ignored, so
// /uc?export=download&id=... serves FOLDER/uc); other paths get 404. Each request is logged on
// one line. Ctrl+C or SIGTERM stops it.
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

public static class Program
{
    const string AccountCheck = "/wp-json/virtualstudio/v1/check";
    const string Refusal = "{\"Response_Code\":0,\"Message\":\"Account check refused: this is a stand-in licence server.\"}";

    public static int Main(string[] args)
    {
        if (args.Length != 2 || !int.TryParse(args[0], out int port) || !Directory.Exists(args[1]))
        {
            Console.Error.WriteLine("usage: VendorServer PORT FOLDER");
            return 2;
        }
        string folder = Path.GetFullPath(args[1]);
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();

        // Not cancelled: the process ends once the listener has stopped (GetContext may stay blocked).
        Action<PosixSignalContext> stop = ctx => listener.Stop();
        using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, stop);
        using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, stop);
        Console.WriteLine("Listening on http://127.0.0.1:" + port + "/, serving " + folder);

        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) when (!listener.IsListening) { break; }
            catch (HttpListenerException) { continue; }
            try { Answer(context, folder); }
            catch (Exception e) { Console.Error.WriteLine("error: " + e.Message); }
        }
        listener.Close();
        Console.WriteLine("Stopped");
        return 0;
    }

    static void Answer(HttpListenerContext context, string folder)
    {
        var request = context.Request;
        var response = context.Response;
        string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
        byte[] body;
        if ("/" + string.Join("/", path.Split('/', StringSplitOptions.RemoveEmptyEntries)) == AccountCheck)
        {
            body = Encoding.UTF8.GetBytes(Refusal);
            response.ContentType = "application/json";
        }
        else if (request.HttpMethod != "GET")
        {
            response.StatusCode = 405;
            body = Encoding.UTF8.GetBytes("Method not allowed");
        }
        else
        {
            string file = Path.GetFullPath(Path.Combine(folder, path.TrimStart('/')));
            if (file.StartsWith(folder + Path.DirectorySeparatorChar) && File.Exists(file))
            {
                body = File.ReadAllBytes(file);
                response.ContentType = "application/octet-stream";
            }
            else
            {
                response.StatusCode = 404;
                body = Encoding.UTF8.GetBytes("Not found");
            }
        }
        Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " " + response.StatusCode);
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }
}
