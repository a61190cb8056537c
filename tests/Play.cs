using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the level as the example program does and plays it: keys held for a number of frames.
/// </summary>
static class Play
{
    internal static Player Load()
    {
        Host.RegisterScene(1, Level.Build);
        SceneManager.LoadScene(1);
        // Half a second, so the first tap of a run is not taken for a double tap.
        Run(30);
        return Find<Player>();
    }

    internal static void Run(int frames, params string[] keys)
    {
        Input.Hold(keys);
        for (int i = 0; i < frames; i++) Host.Frame();
    }

    // Runs frames with no key until done holds, at most the given count.
    internal static bool RunUntil(System.Func<bool> done, int frames = 600)
    {
        for (int i = 0; i < frames && !done(); i++) Run(1);
        return done();
    }

    internal static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    internal static int Clones(string name) => Host.Live().Count(go => go.name == name + "(Clone)");

    internal static void Place(Component c, float x, float y) => c.transform.position = new Vector3(x, y);
}
