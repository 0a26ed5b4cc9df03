/*
 * Starts the host, then runs each input line as a command until input ends.
 */
using System;

Host.Start();
string line;
while ((line = Console.ReadLine()) != null)
{
    if (Console.IsInputRedirected)
        Console.WriteLine("> " + line);
    try
    {
        Host.Run(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("Error: " + e.Message);
    }
}
