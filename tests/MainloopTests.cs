// Tests of the three jobs: frames on the player's clock, without sleeping.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MainloopTests
{
    const string Header = "<color=grey>One Hour Game Jam DEV CHAT</color>\n------------------------------------------";
    const string System = "\n<color=yellow>SYSTEM:</color> ";

    /// <summary>
    /// Read anew on each use, so after LoadScene it names the new Mainloop.
    /// </summary>
    static Mainloop Scene => (Mainloop)SceneManager.Behaviours[0];

    // Runs 1/64 s frames for the given seconds, or until the text ends with the given line.
    static string Run(float seconds, string end = null, params KeyCode[] held)
    {
        // Checks the end line before each frame, so no frame runs if the text already ends with
        // it; otherwise it runs seconds × 64 frames, rounded up, so 1/64 s gives exactly one
        // frame.
        for (var i = 0; i < seconds * 64 && !(end != null && Scene.Text.text.EndsWith(end)); i++)
        {
            // Input keeps the previous frame's keys, so a key held across frames counts as pressed
            // only on the first.
            Player.Frame(1 / 64f, held);
        }
        return Scene.Text.text;
    }

    [Fact]
    public void ChatIsTypedThenBanAndClear()
    {
        Program.Load();
        // One frame already shows the header.
        Assert.Equal(Header, Run(1 / 64f));
        var spam = "<color=maroon>SpamGoblin:</color> 123 Chatspam 123 Chatspam 123 Chatspam 123 Chatspam 123 Chatspam";
        Assert.EndsWith(spam, Run(60, spam));
        var text = Run(60, "banned.");
        Assert.StartsWith(Header + System + "Welcome", text);
        Assert.EndsWith("<color=maroon>MossyMug:</color> I hope its gonna be a really interesting one." + System + "User \"SpamGoblin\" has been banned.", text);
        Assert.DoesNotContain("Chatspam", text);
        text = Run(60, "detected: ");
        Assert.StartsWith(Header + "\n<color=lime>Pixel Forge:</color> You gotta be kidding", text);
        Assert.EndsWith(System + "Disgust detected: ", text);
        // The header holds one newline, so five pieces leave three lines below it.
        Assert.Equal(5, text.Split('\n').Length);
    }

    [Fact]
    public void HeldSpaceFillsDisgustThenJamEnds()
    {
        Program.Load();
        var prompt = Run(60, "detected: ");
        // With no key held for a second, the text does not grow.
        Assert.Equal(prompt, Run(1));
        var bars = prompt + new string('|', 15);
        Assert.Equal(bars, Run(5, null, KeyCode.Space));
        // After Space is let go, the bars stay as they are.
        Assert.Equal(bars, Run(2));
        Assert.Equal(bars + new string('|', 15) + System + "Maximum disgust threshold reached." + System + "Jam is terminated. Reason: \"lame theme\""
            + System + "See you next week, jammers.", Run(60, "jammers.", KeyCode.Space));
    }

    [Fact]
    public void EscapeRestartsChat()
    {
        Program.Load();
        Run(2);
        var old = Scene;
        Player.Frame(1 / 64f, KeyCode.Escape);
        // Read after the Escape frame from the old behaviour.
        var typed = old.Text.text;
        var restarted = Scene;
        Assert.NotSame(old, restarted);
        // Escape held on is no new press.
        Player.Frame(1 / 64f, KeyCode.Escape);
        Assert.Same(restarted, Scene);
        Assert.StartsWith(Header + System + "Welcome to the one hour game jam chat!", Run(3));
        // Player.Frame steps only SceneManager.Behaviours, so the replaced scene's text stays as
        // it was.
        Assert.Equal(typed, old.Text.text);
    }
}
