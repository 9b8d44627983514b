using System;
using Host;
using UnityEngine;

// The start: dotnet run --project Host -- [--platform Android|IPhonePlayer|LinuxPlayer] [--data DIR]
// [--screen WxH] [--delete-data], then one command a line on standard input.
string data = GameRunner.DefaultDataPath;
RuntimePlatform platform = RuntimePlatform.Android;
int width = 720, height = 1280;
bool deleteData = false;
for (int i = 0; i < args.Length; i++)
{
    switch (args[i])
    {
        case "--platform": platform = Enum.Parse<RuntimePlatform>(args[++i]); break;
        case "--data": data = args[++i]; break;
        case "--screen":
            string[] size = args[++i].Split('x');
            width = int.Parse(size[0]);
            height = int.Parse(size[1]);
            break;
        case "--delete-data": deleteData = true; break;
        default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
    }
}

GameRunner runner = new GameRunner(data, platform, width, height, deleteData);
runner.Boot();
string line;
while (!runner.Ended && (line = Console.ReadLine()) != null)
    runner.Execute(line);
runner.Quit();
return 0;
