// Stand-in for the spreadsheet service that the game's remote settings come from: a small HTTP
// server on 127.0.0.1, port from the command line. GET /SPREADSHEET_ID/WORKSHEET?password=PASSWORD
// answers the worksheet's rows as a JSON array, from DATA_FOLDER/SPREADSHEET_ID.json:
// {"password": ..., "worksheets": {"NAME": [rows]}}. A wrong password answers 403, an unknown
// spreadsheet or worksheet 404.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public static class SheetService
{
    /// <summary>Usage: SheetService PORT [DATA_FOLDER]</summary>
    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data"));
        Console.WriteLine("Spreadsheet service on http://127.0.0.1:" + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port, string dataFolder)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
                Answer(await listener.GetContextAsync(), dataFolder);
        });
        return listener;
    }

    static void Answer(HttpListenerContext context, string dataFolder)
    {
        int status = 404;
        string body = "";
        var path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
        var file = Path.Combine(dataFolder, Path.GetFileName(Uri.UnescapeDataString(path[0])) + ".json");
        if (path.Length == 2 && File.Exists(file))
        {
            using var data = JsonDocument.Parse(File.ReadAllText(file));
            if (data.RootElement.GetProperty("password").GetString() != context.Request.QueryString["password"])
                status = 403;
            else if (data.RootElement.GetProperty("worksheets").TryGetProperty(Uri.UnescapeDataString(path[1]), out var rows))
            {
                status = 200;
                body = rows.GetRawText();
            }
        }
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
        context.Response.Close();
    }
}
