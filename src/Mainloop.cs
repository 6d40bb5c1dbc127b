/*
 * Plays a scripted chat transcript in a UI Text by typing each message one character at a time,
 * then waits for the player to hold space until a disgust bar fills, and prints closing lines.
 * Start launches one coroutine, GameLoop, which runs the whole sequence in order by yielding on
 * WriteLine and on unscaled-time waits. WriteLine, DeleteLastLine and the bar loop all edit the
 * shared Text.text. Update, separately, reloads the scene on Escape, which restarts the sequence.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mainloop : MonoBehaviour
{
    public Text Text;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(GameLoop());
    }

    /// <summary>
    /// Writes a colored name prefix and then one character every 0.025 s of unscaled time, so a
    /// 20-character line takes about 0.5 s. Callers yield on it, so GameLoop waits until the line
    /// is fully typed. SYSTEM is yellow, "Pixel Forge" is lime and any other name is maroon.
    /// </summary>
    System.Collections.IEnumerator WriteLine(string line, string username = "SYSTEM")
    {
        var color = "maroon";
        if(username == "SYSTEM") {
            color = "yellow";
        }
        if (username == "Pixel Forge")
        {
            color = "lime";
        }
        Text.text += "\n<color=" + color + ">"+username+":</color> ";
        for (var i = 0; i < line.Length; i++)
        {
            Text.text += line.Substring(i, 1);
            yield return new WaitForSecondsRealtime(0.025f);
        }
    }

    /// <summary>
    /// Drops everything from the last '\n' onward and rejoins the other lines. Because WriteLine
    /// starts each message with '\n', this removes the newest message along with its name prefix.
    /// </summary>
    void DeleteLastLine()
    {
        var lines = Text.text.Split('\n');
        string kept = string.Empty;
        for(var i = 0; i < lines.Length - 1; i++)
        {
            if (i != 0)
            {
                kept += "\n";
            }
            kept += lines[i];
        }
        Text.text = kept;
    }

    System.Collections.IEnumerator GameLoop()
    {
        Text.text = "<color=grey>One Hour Game Jam DEV CHAT</color>\n------------------------------------------";
        yield return new WaitForSecondsRealtime(1);
        yield return WriteLine("Welcome to the one hour game jam chat!");
        yield return new WaitForSecondsRealtime(1);
        yield return WriteLine("The totally original theme will be announced shortly!");
        yield return new WaitForSecondsRealtime(2);
        yield return WriteLine("Awww yeah, #GameJamHype!!!!", "Pixel Forge");
        yield return new WaitForSecondsRealtime(2);
        yield return WriteLine("I hope its gonna be a really interesting one.", "MossyMug");
        yield return WriteLine("123 Chatspam 123 Chatspam 123 Chatspam 123 Chatspam 123 Chatspam", "SpamGoblin");
        // Runs only after the spam line has finished typing, so the whole spam message is removed
        // before the ban notice appears.
        DeleteLastLine();
        yield return WriteLine("User \"SpamGoblin\" has been banned.");
        yield return new WaitForSecondsRealtime(1);
        yield return WriteLine("Good friggin riddance.", "MossyMug");
        yield return new WaitForSecondsRealtime(2);
        yield return WriteLine("Thank you for waiting, the jam will start now!");
        yield return new WaitForSecondsRealtime(2);
        yield return WriteLine("Awesome, I can't wait for the theme!", "Pixel Forge");
        yield return new WaitForSecondsRealtime(2);
        yield return WriteLine("The theme is:");
        yield return new WaitForSecondsRealtime(1);
        yield return WriteLine("ONE ROOM");
        yield return new WaitForSecondsRealtime(2);
        yield return WriteLine("...", "MossyMug");
        yield return new WaitForSecondsRealtime(3);
        Text.text = "<color=grey>One Hour Game Jam DEV CHAT</color>\n------------------------------------------";
        yield return WriteLine("You gotta be kidding, thats probably the shittiest theme ever.", "Pixel Forge");
        yield return new WaitForSecondsRealtime(1);
        yield return WriteLine("If you dislike the theme hold down the space bar to express your disgust.");
        yield return new WaitForSecondsRealtime(1);
        yield return WriteLine("Disgust detected: ");


        // Holding space raises disgust by 0.1 per second of scaled frame time, so it fills in
        // about 10 s. Clamp01 stops it at exactly 1, which lets the Approximately check end the
        // loop.
        float disgust = 0;
        int lastbar = 0;
        while (!Mathf.Approximately(disgust, 1))
        {
            if (Input.GetKey(KeyCode.Space))
            {
                disgust = Mathf.Clamp01(disgust + Time.deltaTime * 0.1f);
            }

            // Maps disgust to between 0 and 30 bars, for example 0.5 gives 15. lastbar counts the
            // bars already appended, so each bar is written once, on the "Disgust detected:" line.
            var bars = Mathf.RoundToInt(disgust * 30);
            while (lastbar < bars)
            {
                lastbar++;
                Text.text += "|";
            }
            // Waits one frame so that Input and Time.deltaTime update before the next check.
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSecondsRealtime(1);
        yield return WriteLine("Maximum disgust threshold reached.");
        yield return WriteLine("Jam is terminated. Reason: \"lame theme\"");
        yield return WriteLine("See you next week, jammers.");
        yield return null;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Reloading the active scene restarts the chat from the beginning.
            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        }
    }
}
