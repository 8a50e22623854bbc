/*
 * Feeds each input line to the built scene and prints its status until input ends or a scene is
 * requested.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine.SceneManagement;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
GameScene scene = GameScene.Build(args.Contains("legacy"));
for (string line = Console.ReadLine(); line != null && SceneManager.requestedScene < 0; line = Console.ReadLine())
{
    Console.WriteLine(scene.Play(line));
}
