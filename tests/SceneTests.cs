/*
 * Checks the main scene in two ways. One runs the built example as a child process, with
 * command-line arguments and piped standard input, and checks its exit code and output. The other
 * builds MainScene in this process and drives Engine.Frame, the Input stub and the UI events by
 * hand. Engine and Input state is static, but each MainScene constructor reloads the scene, which
 * clears the objects, the held keys and the axes. That keeps the keys one test holds out of the
 * next.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main scene as the example builds it, run by the real scripts.
/// </summary>
public class SceneTests
{
    /// <summary>
    /// Runs Example.dll from the test's output folder. Closing standard input lets the example's
    /// reader thread reach end of input, so the example returns 0 after that frame unless
    /// Application.Quit set a code first. Output is read to the end before WaitForExit, so a full
    /// pipe cannot stall the child.
    /// </summary>
    static (int code, string output) Run(string arguments, string input = "")
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll") + " " + arguments)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using var process = Process.Start(start);
        process.StandardInput.Write(input);
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return (process.ExitCode, output);
    }

    /// <summary>
    /// Clears PlayerData so values from an earlier test do not carry in. One frame runs the
    /// scripts' Start before the alias is typed. A negative mood clicks no mood button.
    /// </summary>
    static MainScene Lobby(string alias, int mood)
    {
        PlayerData.alias = null;
        PlayerData.color = -1;
        var scene = new MainScene();
        Engine.Frame();
        scene.alias.text = alias;
        if (mood >= 0) scene.moods.GetChild(mood).GetComponent<Button>().onClick.Invoke();
        return scene;
    }

    [Fact]
    public void CommandLineStartsAServerReadingArgumentsLowerCased()
    {
        var (code, output) = Run("-Mode SERVER -Host 127.0.0.1 -Port abc");
        Assert.Equal(0, code);
        Assert.Contains("[NetworkCommandLine] Start, Error parsing port, reverting to default", output);
        Assert.Contains("[NetworkCommandLine] Start, starting server", output);
        Assert.Contains("[GameManager] Start, 127.0.0.1:65001", output);
    }

    [Fact]
    public void CommandLineHostChatsWithItsAliasAndSkipsEmptyLines()
    {
        // One input line padded with spaces and holding markup, then an empty line. Exactly one
        // "[Bob]" line is expected, trimmed and with its '<' wrapped in noparse tags.
        var (code, output) = Run("-mode host -alias Bob -color 255", "  hi <b> \n\n");
        Assert.Equal(0, code);
        Assert.Equal(new[] { "[Bob] hi <noparse><</noparse>b>" }, output.Split('\n').Where(l => l.StartsWith("[Bob]")));
    }

    [Fact]
    public void CommandLineHostWithoutAliasQuitsWithCode1()
    {
        // Program returns Application.exitCode as the process exit code, so this expects Quit(1)
        // without an alias.
        Assert.Equal(1, Run("-mode host -color 255").code);
    }

    [Fact]
    public void LobbyListsServersAndEnablesBeginWithAliasAndMood()
    {
        var scene = Lobby("ann", -1);
        Assert.True(scene.lobby.activeSelf);
        Assert.Equal(new[] { "Main", "Backup" }, scene.servers.options.Select(o => o.text));
        Assert.False(scene.begin.interactable);
        scene.moods.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.True(scene.begin.interactable);
        // Begin was enabled by a three-letter alias and a mood. Dropping to two letters is
        // expected to disable it again.
        scene.alias.text = "an";
        Assert.False(scene.begin.interactable);
    }

    [Fact]
    public void BeginConnectsAsAClientToTheChosenServerAndHidesTheLobby()
    {
        var scene = Lobby("amy", 1);
        scene.servers.value = 1;
        scene.begin.onClick.Invoke();

        var network = NetworkManager.Singleton;
        var connection = network.GetComponent<UnityTransport>().ConnectionData;
        Assert.True(network.IsClient && !network.IsServer);
        Assert.Equal("127.0.0.1", connection.Address);
        Assert.Equal(65002, connection.Port);
        Assert.False(scene.lobby.activeSelf);
    }

    [Fact]
    public void BeginWithCtrlAltHostsAnAvatarWithTheAliasAndMood()
    {
        var scene = Lobby("a<b", 2);
        // Holding Ctrl and Alt when Begin is clicked is expected to host rather than join as a
        // client.
        Input.SetKey(KeyCode.LeftControl, true);
        Input.SetKey(KeyCode.LeftAlt, true);
        scene.begin.onClick.Invoke();

        Assert.True(NetworkManager.Singleton.IsHost);
        Assert.Equal("a<noparse><</noparse>b", scene.nameTag.text);
        var mesh = scene.player.transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>();
        Assert.Equal(HelpersToClassify.ColorToInt(scene.moods.GetChild(2).GetComponent<Image>().color),
            HelpersToClassify.ColorToInt(mesh.material.GetColor("_Color")));
    }

    [Fact]
    public void OwnerMovesTurnsAndWavesUntilTheChatIsSelected()
    {
        PlayerData.alias = "bob";
        PlayerData.color = 255;
        var scene = new MainScene();
        Engine.Frame();
        NetworkManager.Singleton.StartHost();
        Transform player = scene.player.transform;
        var animator = scene.player.GetComponent<Animator>();

        Time.deltaTime = 0.01f;
        Input.SetAxis("Vertical", 1);
        Engine.Frame();
        // At 0.01 s a frame, a z of 0.02 means a forward speed of 2 units a second. The camera is
        // expected 3 above and 3 behind, at z = 0.02 − 3 = −2.98.
        Assert.Equal(0.02, player.position.z, 0.0001);
        Assert.Equal(4, animator.GetFloat("vy"), 0.01);
        Vector3 camera = Camera.main.transform.position;
        Assert.Equal((0, 3, -2.98), (camera.x, camera.y, Math.Round(camera.z, 4)));

        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 1);
        Time.deltaTime = 0.5f;
        Engine.Frame();
        // Half a second of Horizontal 1 is expected to turn the player 90 degrees, so its forward
        // (0, 0, 1) points along +X.
        Assert.Equal(1, (player.rotation * new Vector3(0, 0, 1)).x, 0.0001);
        Input.SetAxis("Horizontal", 0);

        // Debug.Log writes to Console, so the log is captured here. G is held after the last
        // EndFrame, so GetKeyDown(G) is true for this frame.
        var stdout = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        Input.SetKey(KeyCode.G, true);
        Engine.Frame();
        Console.SetOut(stdout);
        Assert.True(animator.GetBool("wave"));
        Assert.Contains("[PlayerNetwork] WaveServerRpc", log.ToString());

        scene.chatbox.onSubmit.Invoke("hi");
        Input.SetAxis("Vertical", 1);
        Engine.Frame();
        // The player now faces +X, so a forward step would change x. x staying 0 shows the move
        // was held back after the chat submit.
        Assert.Equal(0, player.position.x, 0.0001);
    }
}
