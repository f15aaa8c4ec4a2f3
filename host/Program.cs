// The start: registers the scenes and prefabs, opens the launch scene and plays the commands read from standard input.
using System;
using UnityEngine;

public static class Program {
    public static void Main() {
        Scenes.RegisterAll();
        Engine.LoadScene("LaunchScene");
        new Player().Run(Console.In);
    }
}
