// Starts the token configuration service's stand-in (see TokenConfigServer.cs).
// Arguments: [prefix, default http://127.0.0.1:5080/] [JSON file, default token-configurations.json beside the program]
using System;
using System.IO;
using System.Threading;
using TokenConfigService;

string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
string filePath = args.Length > 1 ? Path.GetFullPath(args[1]) : Path.Combine(AppContext.BaseDirectory, "token-configurations.json");
using var server = new TokenConfigServer(prefix, filePath);
server.Start();
Console.WriteLine($"Token configuration service stand-in on {prefix}, serving {filePath}");
Thread.Sleep(Timeout.Infinite);
