// Plays mode 1 or 2 in the console: `dotnet run --project example -- 1` (or `-- 2`), then one command a line.
Scene.Load(args.Length > 0 && args[0] == "2" ? 2 : 1);
Scene.Print();
string line;
while ((line = System.Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.Length > 0)
    {
        System.Console.WriteLine("> " + line);
        Scene.Do(line);
        Scene.Print();
    }
}
