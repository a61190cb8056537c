using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The example program, which does the engine host's part. It builds the level as scene 1, then
/// reads lines until input ends or the game quits. "[N] key key ..." holds those keys (a, d, w,
/// space, c, b) for N frames, an empty line runs one frame with no key, "restart" and "quit" press
/// the death menu's buttons, and "#" starts a comment. After each line it prints the state, read from the game's objects.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.RegisterScene(1, Level.Build);
        SceneManager.LoadScene(1);
        Print();
        string line;
        while (!Application.quitCalled && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (line.TrimStart().StartsWith('#')) continue;
            if (words.FirstOrDefault() is "restart" or "quit")
            {
                var menu = UnityEngine.Object.FindObjectOfType<DeathMenu>();
                if (!Host.Live().Contains(menu.deathMenu)) Console.WriteLine("the death menu is closed");
                else if (words[0] == "restart") menu.Restart();
                else menu.Quit();
            }
            else
            {
                int frames = words.Length > 0 && int.TryParse(words[0], out int n) ? n : 1;
                Input.Hold(words.SkipWhile(word => char.IsDigit(word[0])).ToArray());
                for (int i = 0; i < frames; i++) Host.Frame();
            }
            Print();
        }
    }

    static void Print()
    {
        T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
        var player = Find<Player>();
        Console.WriteLine($"t {Time.time:0.00}  " + (player
            ? $"hero {(Vector2)player.transform.position} health {player.health} money {player.money} potions {player.lifePotion} facing {(player.playerMovement.isFacingRight ? "right" : "left")}"
            : "hero gone"));

        var health = Find<Health>();
        var bar = Find<BoomReloadProgress>()?.slider;
        Console.WriteLine($"  hud: coins \"{Find<CoinDisplay>().text?.text}\", full hearts {health.hearts.Count(h => h.enabled && h.sprite == health.fullHeart)}, " +
            $"boom display {(bar != null ? "on" : "off")}, reload {bar?.value ?? 0:0.00}/{bar?.maxValue ?? 0}, " +
            $"death menu {(Host.Live().Contains(Find<DeathMenu>().deathMenu) ? "open" : "closed")}");

        var foes = Host.Live().Select(go => (go.GetComponent<Enemy>()?.health ?? go.GetComponent<BlueEnemy>()?.health
            ?? go.GetComponent<RedEnemy>()?.health ?? go.GetComponent<PurpleEnemy>()?.health ?? go.GetComponent<Boss>()?.life)
            is float h ? $"{go.name} {(Vector2)go.transform.position} {h}" : null);
        Console.WriteLine("  foes: " + string.Join(", ", foes.Where(foe => foe != null)));

        var clones = Host.Live().Where(go => go.name.EndsWith("(Clone)")).GroupBy(go => go.name).Select(g => $"{g.Key} x{g.Count()}");
        Console.WriteLine("  clones: " + string.Join(", ", clones));
    }
}
