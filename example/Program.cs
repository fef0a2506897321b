// The library's example: "pii FILE" prints the file's JSON with the PIIFIELDS fields removed;
// "tokens" lists the token configurations read from TokenConfigServiceURL.
using System;
using System.IO;
using Telverel.VUE.API.Security;

if (args.Length == 2 && args[0] == "pii")
{
    Console.WriteLine(PIIFieldHandler.RemovePII(File.ReadAllText(args[1])));
}
else if (args.Length == 1 && args[0] == "tokens")
{
    var configs = TokenConfigurationHelper.TokenConfigList;
    if (configs == null)
        Console.WriteLine("No token configurations: the service did not answer 200.");
    else
        foreach (var config in configs)
            Console.WriteLine($"{config.SourceApplication}: Issuer={config.Issuer}, Audience={config.Audience}, ExpiryTime={config.ExpiryTime}");
}
else
{
    Console.Error.WriteLine("Usage: pii FILE | tokens");
    return 1;
}
return 0;
