/*
 * The start: runs one race with the taps given as arguments, each START-END in seconds of game
 * time while the screen is held (START- holds to the end), and prints how it ended.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        var taps = args.Select(arg => arg.Split('-')).Select(p => (Parse(p[0]), p[1] == "" ? float.MaxValue : Parse(p[1])));
        var race = new Race(taps.ToArray());
        race.Run();
        Console.WriteLine($"after {race.time:0.00} s");
        foreach (var rank in GameData.Instance.rankInfos)
        {
            Console.WriteLine($"rank: {rank.name} {rank.coin}");
        }
        Console.WriteLine($"curCoin {GameData.Instance.curCoin}, saved Coin {GameData.Instance.Coin}");
        Console.WriteLine($"progress {race.progress.value:0.00}");
        var camera = race.camera.transform;
        Console.WriteLine($"camera at {camera.position}, yaw {camera.rotation.eulerAngles.y:0.0}");
        Console.WriteLine($"kept coin yaw {race.keptCoin.transform.rotation.eulerAngles.y:0.0}");
    }

    static float Parse(string seconds) => float.Parse(seconds, CultureInfo.InvariantCulture);
}
